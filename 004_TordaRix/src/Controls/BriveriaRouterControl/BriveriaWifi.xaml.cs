/*
 * Wraps the channels control for one router, passes the router on to it, and shows the switch
 * button only when the current connection's channel is shared. Back and switch clicks are raised
 * as Click with a BriveriaWifiEventType, and the switch click also asks the channels control to
 * change channel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using AT.Lib;
using TordaRix.Controls.GWifiChannelsControl;
using TordaRix.Helpers;

namespace TordaRix.Controls.BriveriaRouterControl {
	public partial class BriveriaWifi : UserControl {
		private BriveriaRouterInfo _router_info;
		/// <summary>
		/// The setter pushes the same router to the channels control, so both read one object.
		/// </summary>
		public BriveriaRouterInfo RouterInfo {
			get { return this._router_info; }
			set {
				this._router_info = value;
				this.channels.RouterInfo = value;
			}
		}

		public event BriveriaWifiEventHandler Click;
		protected virtual void OnClick(BriveriaWifiEventArgs e) { Click?.Invoke(this, e); }

		public BriveriaWifi() {
			InitializeComponent();
			this.channels.CurrentConnectionUpdated += channels_CurrentConnectionUpdated;
		}

		private void channels_CurrentConnectionUpdated(object sender, EventArgs e) {
			Dictionary<int, int> counts = this.channels.ChannelCounts;
			GWifiInfo current_conn = this.channels.CurrentConnection;
			// Visible only when the count for the current connection's channel is above 1; for
			// example, a count of 3 shows the button, while a count of 1 or a missing channel
			// hides it.
			if(this.channels.CurrentConnection == null || current_conn == null || counts == null || !counts.ContainsKey(current_conn.Channel) || counts[current_conn.Channel] <= 1) {
				switch_button.Visibility = Visibility.Hidden;
				return;
			}
			switch_button.Visibility = Visibility.Visible;
		}

		private void back_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			BriveriaWifiEventArgs event_args = new BriveriaWifiEventArgs();
			event_args.Type = BriveriaWifiEventType.BackButton;
			OnClick(event_args);
		}

		private void switch_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			BriveriaWifiEventArgs event_args = new BriveriaWifiEventArgs();
			event_args.Type = BriveriaWifiEventType.SwitchButton;
			// Listeners get Click before the switch starts, and RouterInfo is handed to the
			// channels control again just before SwitchChannel runs.
			OnClick(event_args);
			this.channels.RouterInfo = this.RouterInfo;
			this.channels.SwitchChannel();
		}
	}

	/// <summary>
	/// Carries only the button type; no router data travels with it.
	/// </summary>
	public class BriveriaWifiEventArgs {
		public BriveriaWifiEventType Type { get; set; }

		public BriveriaWifiEventArgs() {
		}
	}
}
