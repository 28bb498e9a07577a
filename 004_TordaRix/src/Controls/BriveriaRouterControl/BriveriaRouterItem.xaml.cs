/*
 * Shows one router as a card with login fields and three feature icons, bound to its own
 * RouterInfo because DataContext is the control itself. While the user types, the boxes are
 * compared with the stored credentials, and the router is marked disconnected when they differ.
 * Clicking login runs Connect on a background worker; the completion handler reports errors and
 * calls RefreshIcons. RefreshIcons picks enabled or unsupported images from WifiVisibility and
 * GameboostVisibility, and every hover and click handler reads the current image to tell whether
 * its feature is enabled. A WiFi click is raised as Click with the router attached, while a game
 * boost click opens a modal window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AT.Lib;
using TordaRix.Helpers;
using TordaRix.Pages;
using System.ComponentModel;

namespace TordaRix.Controls.BriveriaRouterControl {
	public partial class BriveriaRouterItem : UserControl {
		/// <summary>
		/// Registered as a dependency property so XAML bindings on this control can read
		/// RouterInfo; the wrapper below only forwards to GetValue and SetValue.
		/// </summary>
		public static readonly DependencyProperty RouterInfoProperty = DependencyProperty.Register(
		  "RouterInfo", typeof(BriveriaRouterInfo), typeof(BriveriaRouterItem)
		);

		public BriveriaRouterInfo RouterInfo {
			get { return (BriveriaRouterInfo)this.GetValue(RouterInfoProperty); }
			set { this.SetValue(RouterInfoProperty, value); }
		}

		/// <summary>
		/// Loaded once and shared by all items. The handlers compare Source against these exact
		/// objects, so an icon counts as disabled only when it holds the very _un instance created
		/// here.
		/// </summary>
		private static BitmapImage img_login_d = new BitmapImage(new Uri(ATWin.ExeDir + "/Images/rog/more/login_d.png", UriKind.RelativeOrAbsolute));
		private static BitmapImage img_login_n = new BitmapImage(new Uri(ATWin.ExeDir + "/Images/rog/more/login_n.png", UriKind.RelativeOrAbsolute));
		private static BitmapImage img_login_un = new BitmapImage(new Uri(ATWin.ExeDir + "/Images/rog/more/login_un.png", UriKind.RelativeOrAbsolute));
		private static BitmapImage img_gameboost_d = new BitmapImage(new Uri(ATWin.ExeDir + "/Images/rog/more/gameboost_d.png", UriKind.RelativeOrAbsolute));
		private static BitmapImage img_gameboost_n = new BitmapImage(new Uri(ATWin.ExeDir + "/Images/rog/more/gameboost_n.png", UriKind.RelativeOrAbsolute));
		private static BitmapImage img_gameboost_un = new BitmapImage(new Uri(ATWin.ExeDir + "/Images/rog/more/gameboost_un.png", UriKind.RelativeOrAbsolute));
		private static BitmapImage img_channel_d = new BitmapImage(new Uri(ATWin.ExeDir + "/Images/rog/more/wifi_d.png", UriKind.RelativeOrAbsolute));
		private static BitmapImage img_channel_n = new BitmapImage(new Uri(ATWin.ExeDir + "/Images/rog/more/wifi_n.png", UriKind.RelativeOrAbsolute));
		private static BitmapImage img_channel_un = new BitmapImage(new Uri(ATWin.ExeDir + "/Images/rog/more/wifi_un.png", UriKind.RelativeOrAbsolute));
		/// <summary>
		/// Holds only the latest login worker; a new one is created for each attempt, and the busy
		/// check in login_MouseLeftButtonUp reads this field.
		/// </summary>
		private BackgroundWorker login_worker;

		public BriveriaRouterItem() {
			// Setting DataContext to the control itself lets the XAML bindings resolve paths such
			// as RouterInfo against this control.
			this.DataContext = this;
			InitializeComponent();
		}

		public event RouterEventHandler Click;
		protected virtual void OnClick(BriveriaRouterEventArgs e) { Click?.Invoke(this, e); }

		private void login_MouseEnter(object sender, MouseEventArgs e) {
			Image image = (sender as Image);
			// Hover swaps the _n and _d images only while login is enabled; Mouse.OverrideCursor
			// applies to the whole application, which is why leave sets it back.
			if (image.Source != img_login_un) {
				Mouse.OverrideCursor = Cursors.Hand;
				image.Source = img_login_d;
			}
		}

		private void login_MouseLeave(object sender, MouseEventArgs e) {
			Image image = (sender as Image);
			if (image.Source != img_login_un) {
				Mouse.OverrideCursor = Cursors.Arrow;
				image.Source = img_login_n;
			}
		}

		private void login_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			Image image = (sender as Image);
			// The _un icon means an empty account or password box, so the click does nothing; so
			// does one while a login is still running.
			if (image == null || image.Source == img_login_un || (login_worker != null && login_worker.IsBusy)) {
				return;
			}
			// The typed values go to _Account and _Password, not Account and Password, so the
			// stored credentials change only if Connect succeeds.
			this.RouterInfo._Account = account.Text;
			this.RouterInfo._Password = password.Password;

			// 載入狀況
			login_worker = new BackgroundWorker();
			// Calls Connect on the worker thread with the info passed as Argument, then hands the
			// same object back as Result.
			login_worker.DoWork += (object asyncSender, DoWorkEventArgs args) => {
				BriveriaRouterInfo info = args.Argument as BriveriaRouterInfo;
				info.Connect(info._Account, info._Password);
				args.Result = args.Argument;
			};
			login_worker.RunWorkerCompleted += (object asyncSender, RunWorkerCompletedEventArgs args) => {
				// Connect's own message box cannot open on the worker thread, so a login that threw
				// is reported here; Result would rethrow, so the control's info is used.
				if (args.Error != null) {
					new MsgBoxWindow("Failed to login!").ShowDialog();
				}
				BriveriaRouterInfo info = (args.Error == null ? args.Result : this.RouterInfo) as BriveriaRouterInfo;
				if (info == null) {
					return;
				}
				// A login the router refused (Result not 0) shows its ResultMsg; a null
				// Authorization shows nothing here.
				if(info.Authorization != null && info.Authorization.Result != 0) {
					MsgBoxWindow window = new MsgBoxWindow(info.Authorization.ResultMsg);
					window.ShowDialog();
				}
				// Brings back the login button hidden at the start and recomputes the icons from
				// the new connection state.
				this.login_button.Visibility = Visibility.Visible;
				this.login_spinner.Stop();
				this.RefreshIcons();
			};
			login_worker.RunWorkerAsync(this.RouterInfo);
			// The button is hidden only after the worker has started, and the spinner stands in
			// its place until the completion handler runs.
			this.login_button.Visibility = Visibility.Hidden;
			this.login_spinner.Start();
		}

		private void gameboost_MouseEnter(object sender, MouseEventArgs e) {
			Image image = (sender as Image);
			if (image.Source == img_gameboost_un) {
				return;
			}
			Mouse.OverrideCursor = Cursors.Hand;
			image.Source = img_gameboost_d;
		}

		private void gameboost_MouseLeave(object sender, MouseEventArgs e) {
			Image image = (sender as Image);
			if (image.Source == img_gameboost_un) {
				return;
			}
			Mouse.OverrideCursor = Cursors.Arrow;
			image.Source = img_gameboost_n;
		}

		private void gameboost_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			Image image = (sender as Image);
			if (image.Source == img_gameboost_un) {
				return;
			}
			// Opens a modal window for this router; the call returns only when that window closes.
			TordaRixWindow window = new TordaRixWindow(this.RouterInfo);
			window.ShowDialog();
		}

		private void account_TextChanged(object sender, TextChangedEventArgs e) {
			TextBox text = (sender as TextBox);
			// The login icon is enabled only when both boxes have text; for example, a typed
			// account with an empty password gives the _un icon.
			this.login_button.Source = (account.Text != "" && this.password.Password != "") ? img_login_n : img_login_un;
			// Editing the account away from the stored one drops the connection flag, which
			// disables the feature icons through RefreshIcons; typing the old value back does not
			// reconnect.
			if (this.RouterInfo.Account != text.Text) {
				this.RouterInfo.IsConnected = false;
			}
			this.RefreshIcons();
		}

		private void account_MouseEnter(object sender, MouseEventArgs e) {
			TextBox text = (sender as TextBox);
			if (text == null) {
				return;
			}
			text.Foreground = GFColors.White;
		}

		private void account_MouseLeave(object sender, MouseEventArgs e) {
			TextBox text = (sender as TextBox);
			if (text == null) {
				return;
			}
			text.Foreground = GFColors.Gray;
		}


		private void account_KeyUp(object sender, KeyEventArgs e) {
			// Enter moves to the password box while it is empty and otherwise logs in; the null
			// event args are harmless because the click handler reads only sender.
			if (e.Key == Key.Return) {
				if (password.Password == "") {
					password.Focus();
				} else {
					this.login_MouseLeftButtonUp(this.login_button, null);
				}
			}
		}


		private void password_PasswordChanged(object sender, RoutedEventArgs e) {
			PasswordBox password_box = (sender as PasswordBox);
			this.login_button.Source = (account.Text != "" && this.password.Password != "") ? img_login_n : img_login_un;
			// Compared with the stored password, which changes only after a successful login.
			if (this.RouterInfo.Password != password_box.Password) {
				this.RouterInfo.IsConnected = false;
			}
			this.RefreshIcons();
		}

		private void password_MouseEnter(object sender, MouseEventArgs e) {
			PasswordBox text = (sender as PasswordBox);
			if (text == null) {
				return;
			}
			text.Foreground = GFColors.White;
			// An empty box is refilled with the stored password when the pointer enters it.
			if (text.Password.Length <= 0) {
				text.Password = this.RouterInfo?.Password;
			}
		}

		private void password_MouseLeave(object sender, MouseEventArgs e) {
			PasswordBox text = (sender as PasswordBox);
			if (text == null) {
				return;
			}
			text.Foreground = GFColors.Gray;
		}

		private void password_KeyUp(object sender, KeyEventArgs e) {
			if (e.Key == Key.Return) {
				if (account.Text == "") {
					account.Focus();
				} else {
					this.login_MouseLeftButtonUp(this.login_button, null);
				}
			}
		}

		private void webadmin_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			System.Diagnostics.Process.Start(string.Format("http://{0}", this.RouterInfo.ip));
		}

		private void webadmin_MouseEnter(object sender, MouseEventArgs e) {
			Mouse.OverrideCursor = Cursors.Hand;
		}

		private void webadmin_MouseLeave(object sender, MouseEventArgs e) {
			Mouse.OverrideCursor = Cursors.Arrow;
		}

		private void wifi_MouseEnter(object sender, MouseEventArgs e) {
			Image image = (sender as Image);
			if (image.Source == img_channel_un) {
				return;
			}
			Mouse.OverrideCursor = Cursors.Hand;
			image.Source = img_channel_d;
		}

		private void wifi_MouseLeave(object sender, MouseEventArgs e) {
			Image image = (sender as Image);
			if (image.Source == img_channel_un) {
				return;
			}
			Mouse.OverrideCursor = Cursors.Arrow;
			image.Source = img_channel_n;
		}

		private void wifi_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			Image image = (sender as Image);
			if (image.Source == img_channel_un) {
				return;
			}

			BriveriaRouterEventArgs event_args = new BriveriaRouterEventArgs();
			event_args.Type = RouterEventType.WiFiButton;
			event_args.RouterInfo = this.RouterInfo;
			// Raised as this item's Click with the WiFiButton type; BriveriaRouter forwards it
			// unchanged.
			OnClick(event_args);

		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e) {
			// Fills the password box from the stored password; the PasswordChanged that follows
			// finds the two equal, so the connection flag is kept.
			this.password.Password = this.RouterInfo.Password;
			this.RefreshIcons();
		}

		private void UserControl_Unloaded(object sender, RoutedEventArgs e) {
			
		}

		protected override void OnRender(DrawingContext drawingContext) {
			base.OnRender(drawingContext);
			// Repeated on every render: an empty box gets the stored password back, and one being
			// typed in keeps what was typed.
			if (this.password.Password.Length <= 0) {
				this.password.Password = this.RouterInfo.Password;
			}
		}

		/// <summary>
		/// A feature whose visibility is Visible gets its normal image and tooltip. Otherwise it
		/// gets the _un image, with the unsupported tooltip when connected and no tooltip when not.
		/// Setting the _n image also drops any hover image.
		/// </summary>
		private void RefreshIcons() {

			// Tooltip texts are looked up in application resources on each call, and a resource
			// that is not a string becomes null through the as cast.
			string tooltips_unsupported = Application.Current.FindResource("_s_rog_unsupport") as string;
			string tooltips_wifi_channels = Application.Current.FindResource("_s_rog_wifi_channels") as string;
			string tooltips_gameboost = Application.Current.FindResource("_s_rog_gameboost") as string;

			wifi.Source = 
				this.RouterInfo.WifiVisibility == Visibility.Visible 
				? img_channel_n 
				: img_channel_un
			;
			wifi.ToolTip = 
				this.RouterInfo.WifiVisibility == Visibility.Visible 
				? tooltips_wifi_channels 
				: this.RouterInfo.IsConnected 
				? tooltips_unsupported 
				: null
			;

			gameboost.Source = 
				this.RouterInfo.GameboostVisibility == Visibility.Visible 
				? img_gameboost_n 
				: img_gameboost_un
			;
			gameboost.ToolTip = 
				this.RouterInfo.GameboostVisibility == Visibility.Visible 
				? tooltips_gameboost 
				: this.RouterInfo.IsConnected 
				? tooltips_unsupported 
				: null
			;
		}
	}
}
