/*
 * Discovers routers on a background worker, keeps them in a static list shared by every instance,
 * and shows one BriveriaRouterItem per router, re-raising each item's click as this control's
 * Click. A scan starts from the constructor and again from the discovery button, and is skipped
 * while one is already running. The worker thread builds and publishes the list, and the
 * completion handler rebuilds the visible items from it. BriveriaRouterInfo adds stored
 * credentials, a connection flag and display properties to the scanned data. It raises change
 * notices so bound views refresh after Connect.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AT.Lib;
using TordaRix.Helpers;
using TordaRix.Pages;
using System.ComponentModel;
using System.Collections.Generic;

namespace TordaRix.Controls.BriveriaRouterControl {
	public partial class BriveriaRouter : UserControl {
		public event RouterEventHandler Click;
		protected virtual void OnClick(BriveriaRouterEventArgs e) { Click?.Invoke(this, e); }
		/// <summary>
		/// A single worker is reused for every scan, and its IsBusy flag is what keeps a second
		/// scan from overlapping the first.
		/// </summary>
		BackgroundWorker discover_worker = new BackgroundWorker();

		/// <summary>
		/// Static, so every BriveriaRouter instance and Page_Loaded see the same routers;
		/// DoDiscover replaces the whole list rather than editing it in place.
		/// </summary>
		public static List<BriveriaRouterInfo> Routers { get; set; } = new List<BriveriaRouterInfo>();

		public BriveriaRouter() {
			InitializeComponent();

			GFButton discovery_button = new GFButton(
				"discovery", btn_discover,
				GFImages.RoG.Discover_N,
				GFImages.RoG.Discover_D,
				null,
				btn_discover_txt, GFColors.White, null
			);
			discovery_button.SetClickCallback(new CB_BUTTON_CLICK(this.DiscoveryClickCallback));

			discover_worker.WorkerReportsProgress = true;
			discover_worker.WorkerSupportsCancellation = true;
			discover_worker.DoWork += DoDiscover;
			discover_worker.RunWorkerCompleted += DoDiscoverCompleted;

			// Starts the first scan as soon as the control is built; passing null is fine because
			// the callback never reads its button argument.
			this.DiscoveryClickCallback(null);
		}

		private void DiscoveryClickCallback(GFButton button) {
			if(discover_worker.IsBusy) {
				return;
			}
			// The spinner runs until DoDiscoverCompleted stops it, and both status texts are
			// hidden so neither shows a stale result during the scan.
			spinner.Start();
			tbDiscoverUsage.Visibility = Visibility.Hidden;
			tbDiscoverNothing.Visibility = Visibility.Hidden;
			discover_worker.RunWorkerAsync();
		}

		private void DoDiscover(object sender, DoWorkEventArgs e) {
			// Runs on the worker thread, so this method touches no UI elements and only swaps the
			// static list.
			BriveriaRouterDiscover router_discover = TordaRix.Helpers.BriveriaRouter.Discover();

			// The old list is kept so a router seen before keeps its object, with its credentials
			// and connection state. Fresh scan data is copied onto that object. The new list is
			// filled apart and then published, so Page_Loaded never walks a list being filled.
			List<BriveriaRouterInfo> cache_routers = Routers;
			List<BriveriaRouterInfo> routers = new List<BriveriaRouterInfo>();

			for(int i = 0; i < router_discover.DUT_PKT_GET_INFO.Count; ++i) {
				TordaRix.Helpers.BriveriaRouterInfo router_info = router_discover.DUT_PKT_GET_INFO[i];
				bool has_exist = false;
				for (int j = 0; j < cache_routers.Count; j++) {
					BriveriaRouterInfo router = cache_routers[j];
					// Routers are matched by IP alone: a router found again at the same IP keeps
					// its cached object, while one whose IP changed gets a fresh object with the
					// default account and no connection.
					if (router.ip == router_info.ip) {
						router_info.CopyTo(router);
						routers.Add(router);
						has_exist = true;
						break;
					}
				}
				if (!has_exist) {
					BriveriaRouterInfo router = new BriveriaRouterInfo();
					router_info.CopyTo(router);
					routers.Add(router);
				}
			}
			Routers = routers;
		}

		private void DoDiscoverCompleted(object sender, RunWorkerCompletedEventArgs e) {
			// Exactly one of the two texts is shown: the usage help when anything was found, the
			// nothing-found text otherwise.
			if (Routers.Count > 0) {
				tbDiscoverUsage.Visibility = Visibility.Visible;
			} else {
				tbDiscoverNothing.Visibility = Visibility.Visible;
			}

			// 清除舊列表
			RouterList.Children.Clear();

			// 加入新裝置
			foreach (BriveriaRouterInfo router_info in Routers) {
				BriveriaRouterItem item = new BriveriaRouterItem();
				item.RouterInfo = router_info;
				RouterList.Children.Add(item);
				// Each item's Click is forwarded through Item_Click, so a listener needs only this
				// control's Click to hear a WiFi press on any item.
				item.Click += Item_Click;
			}

			spinner.Stop();
		}

		private void Item_Click(object sender, BriveriaRouterEventArgs e) {
			OnClick(e);
		}

		/// <summary>
		/// Tries to log in to every known router with its stored credentials; each Connect call
		/// finishes before the next one starts.
		/// </summary>
		private void Page_Loaded(object sender, RoutedEventArgs e) {
			// This gesture list belongs to the shared static BrowseBack command, so clearing it
			// removes the back gestures across the whole application, not just on this page.
			NavigationCommands.BrowseBack.InputGestures.Clear();
			tbDiscoverNothing.Visibility = Visibility.Hidden;

			foreach (BriveriaRouterInfo router_info in Routers) {
				router_info.Connect();
			}
		}

		private void Page_Unloaded(object sender, RoutedEventArgs e) {
		}
	}

	/// <summary>
	/// Account and Password hold the credentials of the last successful login, defaulting to admin
	/// and an empty password, while _Account and _Password hold what was last typed in the item for
	/// the next attempt.
	/// </summary>
	public class BriveriaRouterInfo : TordaRix.Helpers.BriveriaRouterInfo, System.ComponentModel.INotifyPropertyChanged {
		private bool _isconnected;
		public string Account { get; set; } = "admin";
		public string Password { get; set; } = string.Empty;
		public string _Account { get; set; } = "admin";
		public string _Password { get; set; } = string.Empty;

		public BriveriaRouterInfo() {
			this.IsConnected = false;
		}

		/// <summary>
		/// The setter raises change notices for the three properties derived from the flag so bound
		/// icons update; it does not clear Authorization or Spec.
		/// </summary>
		public bool IsConnected {
			get {
				return _isconnected;
			}
			set {
				_isconnected = value;
				OnPropertyChanged("GameboostVisibility");
				OnPropertyChanged("WifiVisibility");
				OnPropertyChanged("Image");
			}
		}

		public Visibility GameboostVisibility {
			get {
				// The || stops at a disconnected router, so Authorization is read only when
				// connected.
				if (!IsConnected || Authorization.QoSType < 0) {
					return Visibility.Collapsed;
				}
				return Visibility.Visible;
			}
		}

		public Visibility WifiVisibility {
			get {
				// Shown only when connected and the spec request returned Result 0 with
				// get_wl_channel_list_2g present; each null check guards the member access after
				// it.
				if (
					!IsConnected ||
					this.Spec == null ||
					this.Spec.Result != 0 ||
					this.Spec.spec == null ||
					this.Spec.spec.get_wl_channel_list_2g == null
				) {
					return Visibility.Collapsed;
				}
				return Visibility.Visible;
			}
		}

		public string Image {
			get {
				if (!IsConnected) {
					return ATWin.ExeDir + "\\Images\\rog\\router\\routeroff_n.png";
				}
				return ATWin.ExeDir + "\\Images\\rog\\router\\routeron_d.png";
			}
		}

		public string OperationMode_S {
			get {
				// Any value outside 0 to 5 shows as Unknown.
				switch (this.OperationMode) {
					case 0: return "Router";
					case 1: return "Repeater";
					case 2: return "AP";
					case 3: return "Media Bridge";
					case 4: return "Express Way";
					case 5: return "Hot Spot";
					default: return "Unknown";
				}
			}
		}

		public BriveriaRouterAuthorization Authorization { get; set; }

		public bool GameBoost {
			get {
				// On only when connected with QoS enabled, QoSType 1 and Adaptive.Type 0; every
				// other combination counts as off.
				return this.Authorization != null && this.IsConnected && this.Authorization.QoSEnable && this.Authorization.QoSType == 1 && this.Authorization.Adaptive.Type == 0;
			}
		}

		public string GameBoost_S {
			get {
				if (!this.IsConnected) {
					// Empty while disconnected, so no ON/OFF shows before a login; GameBoost_C has
					// no such case and gives red.
					return "";
				}
				return this.GameBoost ? "ON" : "OFF";
			}
		}

		public SolidColorBrush GameBoost_C {
			get {
				return this.GameBoost ? GFColors.Google_Green : GFColors.Red;
			}
		}

		public BriveriaRouterSpec Spec { get; set; }

		/// <summary>
		/// Reconnects with the credentials of the last successful login, or with admin and an empty
		/// password before any; Page_Loaded relies on this.
		/// </summary>
		public bool Connect() {
			if(Account == null || Password == null) {
				return false;
			}
			return Connect(Account, Password);
		}

		/// <summary>
		/// IsConnected becomes true only for a non-null Authorization with Result 0. The account
		/// and password are saved only on success, so a failed try keeps the earlier ones for later
		/// reconnects. If a call throws, a message box is shown and whatever was set before the
		/// throw stays as it is.
		/// </summary>
		public bool Connect(string account, string password) {
			try {
				this.Authorization = TordaRix.Helpers.BriveriaRouter.Authorization(ip, account, password);
				if (Authorization == null) {
					IsConnected = false;
				} else {
					IsConnected = (Authorization.Result == 0);
				}
				if (!IsConnected) {
					// Clearing Spec on failure makes WifiVisibility collapse.
					this.Spec = null;
				} else {
					this.Account = account;
					this.Password = password;
					this.Spec = TordaRix.Helpers.BriveriaRouter.GetChannelSpecList(ip, account, password);
				}
			} catch (Exception) {
				MsgBoxWindow window = new MsgBoxWindow("Failed to login!");
				window.ShowDialog();
			}
			// These notices are raised after the try block in every case and also cover the
			// GameBoost text and colour, which the IsConnected setter does not notify.
			OnPropertyChanged("Image");
			OnPropertyChanged("GameBoost_S");
			OnPropertyChanged("GameBoost_C");
			OnPropertyChanged("GameboostVisibility");
			OnPropertyChanged("WifiVisibility");
			return IsConnected;
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(string propertyName) {
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}

	}
}
