/*
 * Lets callers await a modal window: ShowDialog is queued on the window's dispatcher, and its
 * result completes the returned task.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
namespace AsyncShowDialog
{
	public static class AsyncWindowExtension
	{
		public static Task<bool?> ShowDialogAsync(this Window self)
		{
			if (self == null)
			{
				throw new ArgumentNullException("self");
			}
			TaskCompletionSource<bool?> completion = new TaskCompletionSource<bool?>();
			self.Dispatcher.BeginInvoke(new Action(delegate
			{
				completion.SetResult(self.ShowDialog());
			}), new object[0]);
			return completion.Task;
		}
	}
}
