using AT.Lib;
using System.Collections.Generic;
using System.IO;

namespace TordaRix
{
	/// <summary>
	/// Watches the user folder (TordaRixUserPath) for signal files that other programs, or a
	/// second start of this one, create there.
	/// </summary>
	public class GFFileWatcher
	{
		public static string dir = ATWin.UserDir;
		FileSystemWatcher watcher;
		Dictionary<string, KeyValuePair<FileWatcherCallback, WatcherChangeTypes>> callbacks = new Dictionary<string, KeyValuePair<FileWatcherCallback, WatcherChangeTypes>>();

		public GFFileWatcher()
		{
			Directory.CreateDirectory(dir);
			// The folder is named with Windows separators; the watcher takes this system's own.
			watcher = new FileSystemWatcher(dir.Replace('\\', Path.DirectorySeparatorChar));
			watcher.Created += Handler;
			watcher.Changed += Handler;
			watcher.Deleted += Handler;
			watcher.EnableRaisingEvents = true;
		}

		/// <summary>
		/// Callbacks run on the watcher's thread, for the change types they were added with.
		/// </summary>
		public void AddCallback(string name, FileWatcherCallback cb, WatcherChangeTypes type)
		{
			lock (callbacks)
			{
				callbacks[name] = new KeyValuePair<FileWatcherCallback, WatcherChangeTypes>(cb, type);
			}
		}

		void Handler(object sender, FileSystemEventArgs e)
		{
			List<KeyValuePair<FileWatcherCallback, WatcherChangeTypes>> list;
			lock (callbacks)
			{
				list = new List<KeyValuePair<FileWatcherCallback, WatcherChangeTypes>>(callbacks.Values);
			}
			foreach (var cb in list)
			{
				if ((cb.Value & e.ChangeType) != 0) cb.Key(e.FullPath, e.ChangeType);
			}
		}

		/// <summary>
		/// Creates the named signal file anew, so a watcher sees it created even if it was there.
		/// </summary>
		public static void Signal(string name)
		{
			Directory.CreateDirectory(dir);
			string path = Path.Combine(dir, name);
			File.Delete(path);
			File.Create(path).Close();
		}
	}
}
