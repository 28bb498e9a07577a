using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace TordaRix
{
	/// <summary>
	/// Two-state switch drawn by an image (and optionally a text beside it); a click flips it.
	/// </summary>
	public class GFSwitch
	{
		public string name;
		Image img;
		TextBlock txt;
		BitmapImage img_off, img_on;
		bool status = false;
		CB_SWITCH_CHANGE cb_change;

		public GFSwitch(string name, Image img, BitmapImage img_off, BitmapImage img_on, TextBlock txt = null)
		{
			this.name = name;
			this.img = img;
			this.txt = txt;
			this.img_off = img_off;
			this.img_on = img_on;
			img.Source = img_off;
			img.MouseLeftButtonUp += Handler_MouseLeftButtonUp;
			if (txt != null) txt.MouseLeftButtonUp += Handler_MouseLeftButtonUp;
		}

		void Handler_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			Switch();
		}

		public void SetChangeCallback(CB_SWITCH_CHANGE cb) { cb_change = cb; }

		/// <summary>
		/// Sets the state and its image without calling the change callback.
		/// </summary>
		public bool Status
		{
			get { return status; }
			set
			{
				status = value;
				img.Source = status ? img_on : img_off;
			}
		}

		/// <summary>
		/// Flips the state; the change callback may refuse it by returning false.
		/// </summary>
		public bool Switch()
		{
			if (cb_change != null && !cb_change(this, !status)) return status;
			Status = !status;
			return status;
		}

		/// <summary>
		/// A disabled switch is dimmed and takes no clicks.
		/// </summary>
		public bool IsEnabled
		{
			set
			{
				img.IsEnabled = value;
				img.Opacity = value ? 1 : 0.5;
				if (txt != null) txt.IsEnabled = value;
			}
		}
	}
}
