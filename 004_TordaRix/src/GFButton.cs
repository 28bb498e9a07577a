/*
 * Wraps a WPF Image, a TextBlock, or both as a two-state button. Hovering swaps in the toggle
 * picture and brush, Active(true) sets the active ones, and Active(false) or leaving the element
 * restores the originals. SetImage and SetText attach the mouse handlers and store the three
 * visuals for each element. The click callback fires on left-button release, and the active
 * callback fires on each real state change. Every hover path sets Mouse.OverrideCursor, which
 * applies to the whole application, so the hand cursor is reset on leave and on Active changes.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace TordaRix
{
	// Button, support 2 states and some callback events
	public class GFButton
	{
		public GFButton() { }
		/// <summary>
		/// Either element may be null, and the button then reacts only through the other one. The
		/// img_original argument becomes the resting image.
		/// </summary>
		public GFButton(string name, Image img, System.Windows.Media.Imaging.BitmapImage img_original, System.Windows.Media.Imaging.BitmapImage img_toggle, System.Windows.Media.Imaging.BitmapImage img_active = null, TextBlock txt = null, System.Windows.Media.SolidColorBrush txt_toggle = null, System.Windows.Media.SolidColorBrush txt_active = null)
		{
			this.name = name;
			if (img != null) SetImage(img, img_original, img_toggle, img_active);
			if (txt != null) SetText(txt, txt_toggle, txt_active);
		}
		// image object
		public string name;
		public Image img;
		System.Windows.Media.Imaging.BitmapImage img_source, img_toggle, img_active;
		// text object
		public TextBlock txt;
		System.Windows.Media.SolidColorBrush txt_source, txt_toggle, txt_active;
		// set ui components
		public void SetImage(Image img, System.Windows.Media.Imaging.BitmapImage img_original = null, System.Windows.Media.Imaging.BitmapImage img_toggle = null, System.Windows.Media.Imaging.BitmapImage img_active = null)
		{
			this.img = img;
			// Each call subscribes again, so calling SetImage twice on the same element fires the
			// click callback twice per click.
			this.img.MouseEnter += Handler_MouseEnter;
			this.img.MouseLeave += Handler_MouseLeave;
			this.img.MouseLeftButtonUp += Handler_MouseLeftButtonUp;
			img_source = img_original;
			this.img.Source = img_source;
			this.img_toggle = img_toggle ?? img_source;
			// This falls back to the field, so a null toggle and a null active end at the original
			// image.
			this.img_active = img_active ?? this.img_toggle;
		}
		public void SetText(TextBlock txt, System.Windows.Media.SolidColorBrush txt_toggle = null, System.Windows.Media.SolidColorBrush txt_active = null)
		{
			this.txt = txt;
			this.txt.MouseEnter += Handler_MouseEnter;
			this.txt.MouseLeave += Handler_MouseLeave;
			this.txt.MouseLeftButtonUp += Handler_MouseLeftButtonUp;
			// The current Foreground becomes the resting brush, so it must be a SolidColorBrush or
			// this cast throws InvalidCastException.
			txt_source = (System.Windows.Media.SolidColorBrush)txt.Foreground;
			this.txt_toggle = txt_toggle ?? txt_source;
			// As with images, this falls back to the field, so passing neither brush ends at the
			// resting colour.
			this.txt_active = txt_active ?? this.txt_toggle;
		}
		// callback functions
		void Handler_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (cb_click != null) cb_click.Invoke(this);
		}
		CB_BUTTON_ACTIVE cb_active;
		CB_BUTTON_CLICK cb_click;
		public void SetActiveCallback(CB_BUTTON_ACTIVE cb) { cb_active = cb; }
		public void SetClickCallback(CB_BUTTON_CLICK cb) { cb_click = cb; }
		// status
		bool active;
		public bool Active()
		{
			return active;
		}
		public bool Active(bool active)
		{
			// Asking for the current state again does nothing: no visuals change, no callback runs
			// and the cursor stays as it is.
			if (active == this.active) return this.active;
			if (active)
			{
				if (txt != null) txt.Foreground = txt_active;
				if (img != null) img.Source = img_active;
			}
			else
			{
				if (txt != null) txt.Foreground = txt_source;
				if (img != null) img.Source = img_source;
			}
			this.active = active;
			if (cb_active != null) cb_active.Invoke(this, this.active);
			// Resets the hover hand, since hover handling stops once the button is active.
			Mouse.OverrideCursor = Cursors.Arrow;
			return this.active;
		}
		// inner handlers
		void Handler_MouseEnter(object sender, MouseEventArgs e)
		{
			// An active button keeps its active visuals while hovered.
			if (active) return;
			Mouse.OverrideCursor = Cursors.Hand;
			if (txt != null) txt.Foreground = txt_toggle;
			if (img != null) img.Source = img_toggle;
		}
		void Handler_MouseLeave(object sender, MouseEventArgs e)
		{
			// The cursor resets before the active check, so leaving an active button still clears
			// the hand.
			Mouse.OverrideCursor = Cursors.Arrow;
			if (active) return;
			if (txt != null) txt.Foreground = txt_source;
			if (img != null) img.Source = img_source;
		}
		// static function to initialize button cursor
		public static void InitializeCursor(Button btn)
		{
			// For plain WPF Buttons only the cursor changes on hover, and no state is tracked.
			btn.MouseEnter += Btn_MouseEnter;
			btn.MouseLeave += Btn_MouseLeave;
		}

		public static void Btn_MouseLeave(object sender, EventArgs e)
		{
			Mouse.OverrideCursor = Cursors.Arrow;
		}

		public static void Btn_MouseEnter(object sender, EventArgs e)
		{
			Mouse.OverrideCursor = Cursors.Hand;
		}
	}
}
