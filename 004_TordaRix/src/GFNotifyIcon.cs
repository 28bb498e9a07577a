/*
 * Puts the application's icon in the system tray with a three-entry context menu whose labels come
 * from application resources. A left click opens that same menu, and a double click reopens the
 * main window. The menu entries open modal settings and update windows or shut the application
 * down. Update relabels the entries, and ShowNotification shows a start-up balloon.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace TordaRix
{
	public class GFNotifyIcon
	{
		System.Windows.Forms.NotifyIcon notifyicon;
		public MenuItem
			item_settings,
			item_updates,
			item_exit;
		public GFNotifyIcon()
		{
			notifyicon = new NotifyIcon();
			// The icon is read from gf.ico appended to ATWin.ExeDir, and the Icon constructor
			// throws if that file cannot be read.
			notifyicon.Icon = new Icon(AT.Lib.ATWin.ExeDir + "/gf.ico");
			notifyicon.Text = "TordaRix V";
			notifyicon.Visible = true;
			notifyicon.DoubleClick += notifyicon_DoubleClick;
			ContextMenu menu = new ContextMenu();
			notifyicon.ContextMenu = menu;
			notifyicon.MouseClick += (sender, e) =>
			{
				if (e.Button == MouseButtons.Left)
				{
					// NotifyIcon opens its menu only on a right click by itself, so the non-public
					// ShowContextMenu is called through reflection to open it on a left click too.
					var show_menu = typeof(NotifyIcon).GetMethod("ShowContextMenu", BindingFlags.Instance | BindingFlags.NonPublic);
					show_menu.Invoke(notifyicon, null);
				}
			};
            
			item_settings = new MenuItem();
			item_settings.Index = 0;
			item_settings.Name = "settings";
			item_settings.Click += (sender, e) =>
			{
				// The item disables itself before the modal dialog opens, and nothing in this
				// class enables it again once the dialog closes.
				item_settings.Enabled = false;
				var win = new Pages.SettingsWindow();
				win.ShowDialog();
			};
			menu.MenuItems.Add(item_settings);

			item_updates = new MenuItem();
			item_updates.Index = 0;
			item_updates.Name = "updates";
			item_updates.Click += (sender, e) =>
			{
				item_updates.Enabled = false;
				var win = new Pages.UpdateWindow();
				win.ShowDialog();
			};
			menu.MenuItems.Add(item_updates);

			item_exit = new MenuItem();
			item_exit.Index = 1;
			item_exit.Name = "exit";
			item_exit.Click += (sender, e) =>
			{
				System.Windows.Application.Current.Shutdown();
			};
			menu.MenuItems.Add(item_exit);

			// The items have no text until this first call fills them in.
			Update();
		}
		~GFNotifyIcon()
		{
			// Hiding the icon before disposing it takes it out of the tray.
			Visible = false;
			notifyicon.Dispose();
		}
		private void notifyicon_DoubleClick(object sender, EventArgs e)
		{
			// If a small window is open, it is closed and the reference cleared first, so that
			// only the main window is left showing.
			if (((App)System.Windows.Application.Current).small_win != null)
			{
				((App)System.Windows.Application.Current).small_win.Close();
				((App)System.Windows.Application.Current).small_win = null;
			}
			((App)System.Windows.Application.Current).ShowMainWindow();
		}
		public bool Visible { get { return notifyicon.Visible; } set { notifyicon.Visible = value; } }

        public void Update()
        {
            foreach (var item in notifyicon.ContextMenu.MenuItems)
            {
                var menuitem = item as MenuItem;
                #region Update UI
                // Items are matched by Name, so an item whose Name is not listed keeps its current
                // text.
                switch (menuitem.Name)
                {
                    case "settings":
                        menuitem.Text = ((App)System.Windows.Application.Current).FindResource("_s_notifiyicon_settings").ToString();
                        break;
                    case "updates":
                        menuitem.Text = ((App)System.Windows.Application.Current).FindResource("_s_notifiyicon_updates").ToString();
                        break;
                    case "exit":
                        menuitem.Text = ((App)System.Windows.Application.Current).FindResource("_s_notifiyicon_exit").ToString();
                        break;
                }
                #endregion
            }
        }
		
		public void ShowNotification()
		{
			try
			{
				notifyicon.Visible = true;
				// Shows the balloon for 3000 ms with no title, and the empty catch swallows any
				// exception thrown while showing it.
				notifyicon.ShowBalloonTip(3000, null, ((App)System.Windows.Application.Current).FindResource("_s_balloontip_start").ToString(), ToolTipIcon.Info);
				// Clicking the balloon runs the same handler as a double click and reopens the
				// main window.
				notifyicon.BalloonTipClicked += notifyicon_DoubleClick;
			}
			catch { }
		}
	}
}
