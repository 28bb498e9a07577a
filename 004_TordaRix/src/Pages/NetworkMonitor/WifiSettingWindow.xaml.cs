/*
 * A WPF dialog that finds the router behind the current Wi-Fi connection's gateway and can move
 * that router's radio for one band to a less crowded channel. With Stage 1 it discovers routers on
 * a BackgroundWorker and shows the matching router's SSID, model and IP, or else falls back to the
 * gateway's web page; the Apply button then checks the login, ranks the band's channels by
 * ChannelCounts and closes with DialogResult true. With Stage 2 it reads Account, Password,
 * ChannelRank and Band from its properties and runs ApplyWork on the worker: fetch the channel
 * spec, pick a channel, set it, restart the service, then rescan and reconnect to the same BSSID.
 * The worker hands its outcome to the UI thread through the fields ProgressMessage,
 * NotSupportError and dut_error_code, which ApplyProgressChanged and ApplyCompleted read.
 * Connection is read without a null check, so it must be set before the window loads.
 */
using AT.Lib;
using C1.WPF.C1Chart;
using TordaRix.Helpers;
using TordaRix.Pages;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace TordaRix.Pages.NetworkMonitor
{
    /// <summary>
    /// WifiSettingWindow.xaml 的互動邏輯
    /// </summary>
    public partial class WifiSettingWindow : Window
    {
        /// <summary>
        /// Result of the last router call in ApplyWork, written on the worker thread and read by
        /// ApplyCompleted after the worker ends; it keeps its earlier value if ApplyWork returns
        /// before making a router call.
        /// </summary>
        private DUTUtil.DUTResultMsg.DUT_RESULT dut_error_code;
        private Dictionary<string, Dictionary<string, object>> current_connections = new Dictionary<string, Dictionary<string, object>>();
        /// <summary>
        /// 1 runs discovery and 2 runs the channel change when the window loads; any other value
        /// starts no worker.
        /// </summary>
        public int Stage { get; set; } = 1;

        /// <summary>
        /// A single worker per window; Window_Loaded attaches the handlers that match Stage before
        /// starting it.
        /// </summary>
        BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Written by DiscoverWork on the worker thread and read only after it completes, in
        /// DiscoverCompleted.
        /// </summary>
        private BriveriaRouterDiscover routers;

        /// <summary>
        /// Pairs of channel number and its ChannelCounts value, sorted by that value ascending;
        /// ApplyWork tries them in this order.
        /// </summary>
        public List<KeyValuePair<int, int>> ChannelRank { get; set; }
        /// <summary>
        /// ApplyWork handles only 2.4 and 5.0, compared exactly; the same value is the key into
        /// GWiFi.BandChannels.
        /// </summary>
        public double Band { get; set; }

        public GWifiInfo Connection { get; set; }
        public TordaRix.Controls.BriveriaRouterControl.BriveriaRouterInfo RouterInfo { get; set; }
        /// <summary>
        /// Channel number to count; it may be null, and a channel with no entry ranks as zero.
        /// </summary>
        public Dictionary<int, int> ChannelCounts { get; set; }

        public string Account { get; set; }
        public string Password { get; set; }
        public string ProgressMessage { get; set; }
        /// <summary>
        /// Set by ApplyWork when the router gives no usable spec or offers none of the ranked
        /// channels; ApplyCompleted then shows the fallback instead of an error code.
        /// </summary>
        bool NotSupportError;

        public WifiSettingWindow()
        {
            InitializeComponent();
            ShowInTaskbar = false;
            Topmost = true;

            // The window can be dragged by pressing the left button anywhere on it.
            this.MouseLeftButtonDown += (o, e) =>
            {
                this.DragMove();
            };
        }

        /// <summary>
        /// Probes TCP port 80 on the gateway; if the connect succeeds, the http address of the
        /// gateway is opened with the system's default handler and the window closes. A failed
        /// connect throws, is swallowed, and only the warning below remains.
        /// </summary>
        private void NotSupportRouter()
        {
            if (Connection.Gateway != null)
            {
                try
                {
                    using (TcpClient client = new TcpClient())
                    {
                        client.Connect(Connection.Gateway, 80);
                        System.Diagnostics.Process.Start(string.Format("http://{0}", Connection.Gateway));
                        this.Close();
                    }
                }
                catch { }
            }
            ShowMessage("This router doesn't support automatic switching channel!", GMessageBoxIcon.Warning, false);
        }

        private void DiscoverWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, so it only stores the result and touches no controls.
            routers = BriveriaRouter.Discover();
        }
        private void DiscoverCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            StopSpinner();

            // No reply or an empty router list means the gateway can't be handled here.
            if (routers == null || routers.DUT_PKT_GET_INFO.Count <= 0)
            {
                NotSupportRouter();
                return;
            }

            // The router whose ip string equals the gateway fills the fields and ends the search;
            // an exception on one entry only skips that entry.
            foreach (BriveriaRouterInfo router in routers.DUT_PKT_GET_INFO)
            {
                try
                {
                    if (Connection.Gateway == router.ip)
                    {
                        tbSSID.Text = router.SSID;
                        tbModel.Text = router.ProductID;
                        tbIP.Text = router.ip;

                        return;
                    }
                }
                catch { }
            }
            // Routers were found, but none of them is the gateway.
            NotSupportRouter();
        }

        /// <summary>
        /// Runs on the worker thread. The numbers passed to ReportProgress only trigger
        /// ApplyProgressChanged, which shows ProgressMessage and ignores the number. Each failure
        /// returns early and leaves a flag or code for ApplyCompleted.
        /// </summary>
        private void ApplyWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker b = sender as BackgroundWorker;

            string gw = Connection.Gateway;

            ProgressMessage = "Check channel ...";
            b.ReportProgress(1);

            var rs_spec = BriveriaRouter.GetChannelSpecList(gw, this.Account, this.Password);
            // A reply with a non-success Result counts as a router error shown with its code; no
            // reply, or a reply without spec, counts as unsupported.
            if (rs_spec != null && rs_spec.Result != (int)DUTUtil.DUTResultMsg.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                dut_error_code = (DUTUtil.DUTResultMsg.DUT_RESULT)rs_spec.Result;
                return;
            }
            else if (rs_spec == null || rs_spec.spec == null || rs_spec.Result != (int)DUTUtil.DUTResultMsg.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                NotSupportError = true;
                return;
            }

            int band_idx = 0;

            var wl_bw = new Dictionary<string, string>();
            wl_bw.Add("0", "auto");
            wl_bw.Add("1", "chan_20m");
            wl_bw.Add("2", "chan_40m");
            wl_bw.Add("3", "chan_80m");

            var band_rs_spec = new Dictionary<double, string>();
            band_rs_spec.Add(2.4, "get_wl_channel_list_2g");
            band_rs_spec.Add(5.0, "get_wl_channel_list_5g");

            string wl_bw_str;
            IList wl_chanlist = null;
            IList wl_chanspec = null;

            // A switch on a double matches by exact equality: 5 matches 5.0, but 2.41 falls to
            // default, which returns with neither NotSupportError nor dut_error_code changed.
            switch (this.Band)
            {
                case 2.4:
                    band_idx = 0;
                    // Band index 0 uses the router's "wl0_bw" setting, and its value "0"–"3" picks
                    // the list for the current bandwidth; any other value leaves both lists null.
                    wl_bw_str = (string)rs_spec.config["wl0_bw"];
                    var spec_2g = rs_spec.spec.get_wl_channel_list_2g;
                    if (wl_bw_str != null && spec_2g != null)
                    {
                        switch (wl_bw_str)
                        {
                            case "0":
                                wl_chanlist = spec_2g.auto.chanlist;
                                wl_chanspec = spec_2g.auto.chanspec;
                                break;
                            case "1":
                                wl_chanlist = spec_2g.chan_20m.chanlist;
                                wl_chanspec = spec_2g.chan_20m.chanspec;
                                break;
                            case "2":
                                wl_chanlist = spec_2g.chan_40m.chanlist;
                                wl_chanspec = spec_2g.chan_40m.chanspec;
                                break;
                            case "3":
                                wl_chanlist = spec_2g.chan_80m.chanlist;
                                wl_chanspec = spec_2g.chan_80m.chanspec;
                                break;
                        }
                    }
                    else
                    {
                        NotSupportError = true;
                        return;
                    }
                    break;
                case 5.0:
                    // The 5 GHz radio is band index 1 in SetChannel and reads its bandwidth from
                    // "wl1_bw".
                    band_idx = 1;
                    wl_bw_str = (string)rs_spec.config["wl1_bw"];

                    var spec_5g = rs_spec.spec.get_wl_channel_list_5g;
                    if (wl_bw_str != null && spec_5g != null)
                    {
                        switch (wl_bw_str)
                        {
                            case "0":
                                wl_chanlist = spec_5g.auto.chanlist;
                                wl_chanspec = spec_5g.auto.chanspec;
                                break;
                            case "1":
                                wl_chanlist = spec_5g.chan_20m.chanlist;
                                wl_chanspec = spec_5g.chan_20m.chanspec;
                                break;
                            case "2":
                                wl_chanlist = spec_5g.chan_40m.chanlist;
                                wl_chanspec = spec_5g.chan_40m.chanspec;
                                break;
                            case "3":
                                wl_chanlist = spec_5g.chan_80m.chanlist;
                                wl_chanspec = spec_5g.chan_80m.chanspec;
                                break;
                        }
                    }
                    else
                    {
                        NotSupportError = true;
                        return;
                    }
                    break;
                default:
                    return;
            }

            // chanlist holds channel numbers as strings, and chanspec is the list at the same
            // positions. With ChannelRank [(11,0),(6,2),(1,5)] and chanlist ["1","6","11"],
            // channel 11 is found at index 2, so chanspec[2] is sent.
            int idx = -1;
            foreach (var kvp in this.ChannelRank)
            {
                idx = wl_chanlist.IndexOf(kvp.Key.ToString());
                if (idx >= 0)
                {
                    break;
                }
            }

            if (idx < 0)
            {
                NotSupportError = true;
                return;
            }

            ProgressMessage = "Set channel ...";
            b.ReportProgress(2);
            // The chanspec entry is passed through "as string", so an entry of another type is
            // sent as null.
            BriveriaRouter.SetChannel(gw, this.Account, this.Password, band_idx, wl_chanspec[idx] as string, out dut_error_code);
            if (dut_error_code != DUTUtil.DUTResultMsg.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                return;
            }

            ProgressMessage = "Restart wifi service ...";
            b.ReportProgress(3);
            // The service restart comes after SetChannel, and both use the same login.
            BriveriaRouter.StartService(gw, Account, Password, out dut_error_code);
            if (dut_error_code != DUTUtil.DUTResultMsg.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                return;
            }

            Thread.Sleep(6000);

            ProgressMessage = "Check wifi connection ...";
            b.ReportProgress(4);
            GWiFi.ScanWifi();
            // Up to ten rounds, each ending with a rescan and a 3-second wait. When a scan shows
            // the original BSSID, the window connects with netsh and sets i to 0 once the current
            // connection has that BSSID, which ends the loop after the round. If it never
            // reconnects, nothing is recorded, and ApplyCompleted still reports success.
            for (int i = 10; i > 0; i--)
            {
                try
                {
                    var wifi_list = GWiFi.GetWifiList();
                    foreach (var wifi in wifi_list.all)
                    {
                        if (wifi.BSSID == Connection.BSSID)
                        {
                            ProgressMessage = "Connect wifi ...";
                            b.ReportProgress(5);
                            // Quotes are removed so the SSID can't end the quoted netsh argument
                            // early: a"b becomes ab. The SSID also serves as the profile name.
                            string ssid = (Connection.SSID ?? string.Empty).Replace("\"", string.Empty);
                            ATProcess.Execute("netsh", string.Format("wlan connect ssid=\"{0}\" name=\"{1}\"", ssid, ssid));
                            Thread.Sleep(3000);

                            foreach (var current in GWiFi.GetWifiList().current)
                            {
                                if (current.BSSID == Connection.BSSID)
                                {
                                    i = 0;
                                }
                            }
                        }
                    }
                }
                catch { }
                // An exception in a round is swallowed above, so the next round still scans and
                // waits.
                GWiFi.ScanWifi();
                Thread.Sleep(3000);
            }
        }

        /// <summary>
        /// Runs on the UI thread. Clearing ProgressMessage after showing it means a later event
        /// with no new message leaves the current text.
        /// </summary>
        private void ApplyProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.ProgressMessage == null)
            {
                return;
            }
            ShowLoadingMsg(this.ProgressMessage);
            this.ProgressMessage = null;
        }

        private void ApplyCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            StopSpinner();

            // A step that threw is the failure shown, not the code left from before it.
            if (e.Error != null)
            {
                ShowMessage(e.Error.Message, GMessageBoxIcon.Error);
                return;
            }

            // The unsupported cases return before any router call sets dut_error_code, so they are
            // checked first and get the fallback rather than an error text.
            if (NotSupportError)
            {
                NotSupportRouter();
                return;
            }

            if (dut_error_code != DUTUtil.DUTResultMsg.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                ShowMessage(DUTUtil.DUTResultMsg.GetDescription(dut_error_code), GMessageBoxIcon.Error);
                return;
            }
            ShowMessage("Success", GMessageBoxIcon.Tick, false);
        }


        /// <summary>
        /// Hides any message panel. Begin with isControllable true lets StopSpinner's Stop(this)
        /// halt the same animation.
        /// </summary>
        private void StartSpinner(string msg = null)
        {
            MsgBox.Visibility = Visibility.Hidden;
            SpinnerBox.Visibility = Visibility.Visible;
            (FindResource("RotateSpinner") as Storyboard).Begin(this, true);
            if (msg != null)
                ShowLoadingMsg(msg);
        }

        private void StopSpinner()
        {
            SpinnerBox.Visibility = Visibility.Hidden;
            (FindResource("RotateSpinner") as Storyboard).Stop(this);
        }

        private void ShowLoadingMsg(string msg)
        {
            LoadingMsg.Text = msg;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.Stage == 1)
            {
                // The gateway's router, when logged in on the router tab, fills in its login.
                if (RouterInfo != null && RouterInfo.IsConnected && RouterInfo.ip == Connection.Gateway)
                {
                    tbAccount.Text = RouterInfo.Account;
                    pbPassword.Password = RouterInfo.Password;
                    tbAccountPlaceholder.Visibility = tbPasswordPlaceholder.Visibility = Visibility.Hidden;
                }
                worker.DoWork += DiscoverWork;
                worker.RunWorkerCompleted += DiscoverCompleted;
                worker.RunWorkerAsync();
                StartSpinner("Discover Router ...");
            }
            else if (this.Stage == 2)
            {
                worker.DoWork += ApplyWork;
                worker.RunWorkerCompleted += ApplyCompleted;
                worker.ProgressChanged += ApplyProgressChanged;
                worker.WorkerReportsProgress = true;
                worker.RunWorkerAsync();
                StartSpinner(null);
            }
        }

        /// <summary>
        /// The icon is looked up by name, so GMessageBoxIcon.Warning needs an application resource
        /// "Image_MsgBox_Warning"; web_link shows or hides tbWebLink.
        /// </summary>
        private void ShowMessage(string message, GMessageBoxIcon icon = GMessageBoxIcon.Error, bool web_link = true)
        {
            MsgBox.Visibility = Visibility.Visible;
            tbContent.Text = message;
            iMsgIcon.Source = ((App)Application.Current).FindResource("Image_MsgBox_" + icon.ToString()) as ImageSource;
            if (web_link)
            {
                tbWebLink.Visibility = Visibility.Visible;
            }
            else
            {
                tbWebLink.Visibility = Visibility.Hidden;
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void WinClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            // DialogResult false tells the caller the change was cancelled.
            this.DialogResult = false;
            Close();
        }

        private void WinClose_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Hand;
        }

        private void WinClose_MouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// An empty account or password shows its placeholder and takes focus instead of closing.
        /// </summary>
        private void btnApply_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;

            if (tbAccount.Text.Length <= 0)
            {
                tbAccountPlaceholder.Visibility = Visibility.Visible;
                tbAccount.Focus();
                return;
            }

            if (pbPassword.Password.Length <= 0)
            {
                tbPasswordPlaceholder.Visibility = Visibility.Visible;
                pbPassword.Focus();
                return;
            }

            this.Account = tbAccount.Text;
            this.Password = pbPassword.Password;
            // The band's channels, the least shared first; ApplyWork takes the first the router offers.
            this.ChannelRank = GWiFi.BandChannels[this.Band].Distinct()
                .Select(channel => new KeyValuePair<int, int>(channel, ChannelCounts != null && ChannelCounts.ContainsKey(channel) ? ChannelCounts[channel] : 0))
                .OrderBy(kv => kv.Value).ToList();

            // OrderBy is stable, so equal counts keep BandChannels order: channels [1,6,11] with
            // counts {1:3, 6:1} rank as (11,0), (6,1), (1,3). DialogResult true tells the caller
            // to go on with the change.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// The placeholder is hidden while its box has focus and shown again when the box is left
        /// empty.
        /// </summary>
        private void TbAccount_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBox))
            {
                return;
            }

            tbAccountPlaceholder.Visibility = Visibility.Hidden;
        }

        private void TbAccount_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;

            if (tb == null)
            {
                return;
            }

            if (tb.Text.Length <= 0)
            {
                tbAccountPlaceholder.Visibility = Visibility.Visible;
                return;
            }
        }

        private void PbPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!(sender is PasswordBox))
            {
                return;
            }

            tbPasswordPlaceholder.Visibility = Visibility.Hidden;
        }

        private void PbPassword_LostFocus(object sender, RoutedEventArgs e)
        {
            PasswordBox pb = sender as PasswordBox;

            if (pb == null)
            {
                return;
            }

            if (pb.Password.Length <= 0)
            {
                tbPasswordPlaceholder.Visibility = Visibility.Visible;
                return;
            }
        }

        /// <summary>
        /// This runs after Window_Loaded, so a login filled in from RouterInfo takes no focus;
        /// otherwise the first empty field does.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            if (tbAccount.Text.Length <= 0)
            {
                tbAccount.Focus();
                return;
            }

            if (pbPassword.Password.Length <= 0)
            {
                pbPassword.Focus();
                return;
            }
        }

        /// <summary>
        /// The link opens only if its host accepts a TCP connection on port 80; the window closes
        /// either way.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(e.Uri.Host, 80);
                    Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
                    e.Handled = true;
                    this.DialogResult = false;
                }
            }
            catch { }
            Close();
        }
    }
}
