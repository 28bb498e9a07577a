/*
 * Draws the nearby Wi-Fi access points of one band as arcs on a C1 chart and describes the current
 * connection in the conn_info panel. Page_Loaded creates a three-second DispatcherTimer whose
 * ticks run UpdateWiFiAP. Each pass reads the list through GetWifiAPList, which also refreshes the
 * current connections and per-channel counts and redraws the panel through ShowCurrentConnection.
 * The pass then adds or updates one GWifiChannelChart per BSSID, drops networks no longer drawn,
 * sets the x range, and on every fifth pass requests a new scan. RadioButton_Checked changes the
 * selected band and clears state; when the band differs, the next pass rebuilds the chart.
 * SwitchChannel pauses the timer around the router dialogs.
 */
using TordaRix.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace TordaRix.Controls.GWifiChannelsControl
{
    /// <summary>
    /// GWifiChannels.xaml 的互動邏輯
    /// </summary>
    public partial class GWifiChannels : UserControl
    {
        /// <summary>
        /// Created in Page_Loaded and set to null in Page_Unloaded; RadioButton_Checked and
        /// SwitchChannel check it for null.
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// Counts update passes that got the lock, including direct calls as well as ticks, so a
        /// scan is requested when the count reaches a multiple of 5.
        /// </summary>
        private int timer_counter = 1;

        /// <summary>
        /// Set by ShowCurrentConnection to the connection chosen on the selected band, or null when
        /// there is none.
        /// </summary>
        public GWifiInfo CurrentConnection { get; set; }
        /// <summary>
        /// When set, ShowCurrentConnection prefers a connection whose Gateway equals this router's
        /// ip.
        /// </summary>
        public BriveriaRouterControl.BriveriaRouterInfo RouterInfo { get; set; }

        public event EventHandler CurrentConnectionUpdated;
        protected virtual void OnCurrentConnectionUpdated(EventArgs e)
        {
            CurrentConnectionUpdated?.Invoke(this, e);
        }

        /// <summary>
        /// One chart series per BSSID drawn on the current band.
        /// </summary>
        private Dictionary<string, GWifiChannelChart> chart_channels = new Dictionary<string, GWifiChannelChart>();
        /// <summary>
        /// Band the chart was last built for. It starts at 0, which differs from the default
        /// radio_type, so the first pass builds the chart.
        /// </summary>
        private double wifi_filter;
        /// <summary>
        /// Selected band in GHz; RadioButton_Checked parses it from the button's Tag.
        /// </summary>
        private double radio_type = 2.4;

        /// <summary>
        /// Channel number mapped to how many listed networks use it, counted over all bands
        /// together.
        /// </summary>
        public Dictionary<int, int> ChannelCounts { get; set; } = new Dictionary<int, int>();
        /// <summary>
        /// Current connections keyed by BSSID; replaced as a whole each time GetWifiAPList gets a
        /// list.
        /// </summary>
        private Dictionary<string, GWifiInfo> current_connections = new Dictionary<string, GWifiInfo>();
        private DateTime last_scan_time = DateTime.MinValue;

        public GWifiChannels()
        {
            InitializeComponent();

            // Resets the shared palette so the colours start from the first one for this control.
            GWifiChannelChart.color_idx = 0;

            (App.Current as App).culture_updater += culture =>
            {
                // On a language change, the axis titles are fetched again; the chart's View may
                // not exist yet.
                if(Chart?.View != null)
                {
                    Chart.View.AxisX.Title = this.FindResource("_s_monitor_wifi_x_title").ToString();
                    Chart.View.AxisY.Title = this.FindResource("_s_monitor_wifi_y_title").ToString();
                }
            };
        }

        /// <summary>
        /// A pass that cannot take this lock at once is skipped rather than queued.
        /// </summary>
        private object locker = new object();
        private void UpdateWiFiAP(object sender, EventArgs e)
        {
            if (Chart == null || !System.Threading.Monitor.TryEnter(locker))
                return;

            // Counted before the list is read, so a pass that then returns early still moves the
            // scan schedule.
            timer_counter++;

            try
            {
                // Also refreshes current_connections, ChannelCounts and the connection panel, even
                // when nothing is drawn afterwards.
                var wifi_list = GetWifiAPList();
                // The chart is drawn from the list of all networks, so without it nothing is done.
                if (wifi_list == null || wifi_list.all == null)
                    return;


                // BSSIDs drawn in this pass; every series not in it is removed afterwards.
                Dictionary<string, bool> listed_bssids = new Dictionary<string, bool>();
                List<string> keys2remove = new List<string>();

                // -1 means no x range has been set yet.
                int min_x = -1;
                int max_x = -1;
                // The band changed since the last build, so every series is removed and the chart
                // is styled again from scratch. Recording the band here makes this block run once
                // per change.
                if (wifi_filter != radio_type)
                {
                    Chart.Data.Children.Clear();
                    chart_channels.Clear();

                    wifi_filter = radio_type;

                    Chart.Reset(true);
                    Chart.Background = Brushes.Transparent;
                    Chart.ChartType = C1.WPF.C1Chart.ChartType.XYScatter;

                    Chart.View.Margin = new Thickness(50, 20, 20, 50);

                    Chart.View.AxisY.AutoMin = false;
                    Chart.View.AxisY.AutoMax = false;
                    Chart.View.AxisY.Min = 0;
                    // Y is fixed from 0 to 109.9 so a 100% peak stays below the top edge and the
                    // scale does not shift between passes.
                    Chart.View.AxisY.Max = 100 + 9.9;
                    Chart.View.AxisY.Title = this.FindResource("_s_monitor_wifi_y_title").ToString();
                    Chart.View.AxisY.MajorGridStroke = new SolidColorBrush(Color.FromArgb(30, 255, 255, 255));

                    Chart.View.AxisX.Title = this.FindResource("_s_monitor_wifi_x_title").ToString();
                    Chart.View.AxisX.MajorGridStroke = new SolidColorBrush(Color.FromArgb(30, 255, 255, 255));
                }


                // Batches all series changes into one redraw, ended by EndUpdate below.
                Chart.BeginUpdate();

                // 2.4 GHz always shows channels 0 to 14, whatever networks are present.
                if (wifi_filter == 2.4)
                {
                    min_x = 0;
                    max_x = 14;
                }

                foreach (var wifi_info in wifi_list.all)
                {
                    // On 2.4 only band 2.4 with channel up to 14 passes, on 5 only band 5, on 60
                    // only band 60. Any other filter value, such as 0 after a failed Tag parse,
                    // lets every network through.
                    if ((wifi_filter != 2.4 || (wifi_info.Band == 2.4 && wifi_info.Channel <= 14)) &&
                        (wifi_filter != 5 || wifi_info.Band == 5) &&
                        (wifi_filter != 60 || wifi_info.Band == 60))
                    {
                        GWifiChannelChart wifi;
                        // An existing series is updated in place, taken out, and added again
                        // below, so it ends up after the series already placed in this pass.
                        if (chart_channels.ContainsKey(wifi_info.BSSID))
                        {
                            wifi = chart_channels[wifi_info.BSSID];
                            // The current connection's SSID gets a "* " prefix, which
                            // WiFiDataPointVisibilityConverter looks for in the label.
                            wifi.Update(wifi_info.Channel, wifi_info.Signal, wifi_info.Current ? "* " + wifi_info.SSID : wifi_info.SSID);
                            Chart.Data.Children.Remove(wifi.DataSeries);
                        }
                        else
                        {
                            wifi = new GWifiChannelChart(wifi_info.Channel, wifi_info.Signal, wifi_info.Current ? "* " + wifi_info.SSID : wifi_info.SSID, wifi_info.BSSID);
                            chart_channels[wifi_info.BSSID] = wifi;
                        }
                        wifi.DataSeries.ToolTip = wifi_info.Current ? "* " + wifi_info.SSID : wifi_info.SSID;

                        DataTemplate label_template = (DataTemplate)this.Resources["lbl"];

                        wifi.DataSeries.PointLabelTemplate = label_template;

                        Chart.Data.Children.Add(wifi.DataSeries);

                        // On 5 and 60 GHz, the first network sets a range of its channel ±6, and
                        // each later one widens it to at least ±3 around its own channel, never
                        // below 0. Channels 36 then 149 give 30..42, then 30..152.
                        if (wifi_filter != 2.4)
                        {
                            if (min_x == -1)
                            {
                                min_x = wifi_info.Channel - 6;
                                max_x = wifi_info.Channel + 6;
                            }
                            else
                            {
                                min_x = Math.Min(min_x, Math.Max(0, wifi_info.Channel - 3));
                                max_x = Math.Max(max_x, wifi_info.Channel + 3);
                            }
                        }

                        listed_bssids[wifi_info.BSSID] = true;
                    }
                }

                if (wifi_list.all.Count >= 0)
                {
                    // Drops series whose BSSID was not drawn this pass, whether the network
                    // vanished from the list or was filtered out.
                    foreach (var kv in chart_channels)
                    {
                        if (!listed_bssids.ContainsKey(kv.Key))
                        {
                            Chart.Data.Children.Remove(chart_channels[kv.Key].DataSeries);
                            keys2remove.Add(kv.Key);
                        }
                    }
                    // Keys are removed after the loop because a Dictionary cannot be changed while
                    // it is being enumerated.
                    foreach (var key in keys2remove)
                    {
                        chart_channels.Remove(key);
                    }
                }

                // With no networks listed, Mask is shown only when no interface in the UP-filtered
                // list is of type Wireless80211. With networks listed, it is always hidden.
                if (wifi_list.all.Count <= 0)
                {
                    var has_wireless = false;
                    var network_list = new GFNetworkInterfaceList(GF_NETWORK_FILTER_TYPE.UP);
                    foreach (var network in network_list)
                    {
                        if (network.nic.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211)
                        {
                            has_wireless = true;
                            break;
                        } 
                    }

                    Mask.Visibility = has_wireless?Visibility.Hidden:Visibility.Visible;

                } else
                {
                    Mask.Visibility = Visibility.Hidden;
                }

                Chart.View.AxisX.Min = min_x < 0 ? 0 : min_x;
                Chart.View.AxisX.Max = max_x;

                Chart.EndUpdate();

                // A new scan is only requested here; this pass has already drawn from the list
                // read before it.
                if ((timer_counter % 5) == 0)
                {
                    GWiFi.ScanWifi();
                }
            }
            finally
            {
                // Releases the lock on every exit, including the early return when no list was
                // read.
                System.Threading.Monitor.Exit(locker);
            }
        }
        private GWifiInfoList GetWifiAPList()
        {
            // The list is returned unchanged; the work below is its side effects on this control.
            var wifi_info_list =  GWiFi.GetWifiList();
            if (wifi_info_list != null)
            {
                Dictionary<string, GWifiInfo> cc_list = new Dictionary<string, GWifiInfo>();
                if (wifi_info_list.current != null)
                {
                    foreach (var cc in wifi_info_list.current)
                    {
                        // Add throws if the same BSSID appears twice in the current list.
                        cc_list.Add(cc.BSSID, cc);
                    }
                }
                // When GWiFi returns null, current_connections and ChannelCounts keep their
                // previous values.
                current_connections = cc_list;

                if (wifi_info_list.all != null)
                {
                    Dictionary<int, int> channel_count = new Dictionary<int, int>();
                    foreach (var wifi_info in wifi_info_list.all)
                    {
                        if (!channel_count.ContainsKey(wifi_info.Channel))
                            channel_count.Add(wifi_info.Channel, 0);
                        // For example, networks on channels 6, 6 and 11 give {6: 2, 11: 1}.
                        channel_count[wifi_info.Channel]++;
                    }
                    ChannelCounts = channel_count;
                }
            }
            // Runs whether or not a list was read, so the panel follows whatever
            // current_connections holds.
            ShowCurrentConnection();

            return wifi_info_list;
        }

        private void ShowCurrentConnection()
        {
            // Returns before the panel exists, without raising CurrentConnectionUpdated.
            if (conn_info == null)
                return;

            // With no current connection, the panel is hidden and listeners are told the
            // connection is now null.
            if (current_connections == null || current_connections.Count <= 0)
            {
                CurrentConnection = null;
                conn_info.Visibility = Visibility.Collapsed;

                OnCurrentConnectionUpdated(EventArgs.Empty);

                return;
            }

            var first_cc_item = new KeyValuePair<string, GWifiInfo>();
            GWifiInfo first_cc = null;

            // First choice is a connection to the known router on the selected band.
            if (RouterInfo != null)
            {
                foreach (var kv in current_connections)
                {
                    if (kv.Value.Gateway == RouterInfo.ip && kv.Value.Band == radio_type)
                    {
                        first_cc = kv.Value;
                        break;
                    }
                }
            }

            if (first_cc == null)
            {
                // Otherwise the first entry is used, replaced by the first entry on the selected
                // band when it is on another band.
                first_cc_item = current_connections.First();
                first_cc = first_cc_item.Value;
                if (first_cc.Band != radio_type)
                {
                    foreach (var kv in current_connections)
                    {
                        if (kv.Value.Band == radio_type)
                        {
                            first_cc = kv.Value;
                            break;
                        }
                    }
                }
            }

            // No connection on the selected band, so nothing is shown for it.
            if (first_cc.Band != radio_type)
            {
                conn_info.Visibility = Visibility.Collapsed;
                CurrentConnection = null;

                OnCurrentConnectionUpdated(EventArgs.Empty);

                return;
            }

            CurrentConnection = first_cc;
            conn_ssid.Text = first_cc.SSID;
            // The cast drops the fraction, so 65.7 shows as 65 %.
            conn_signal.Text = (uint)first_cc.Signal + " %";
            conn_channel.Text = first_cc.Channel.ToString();
            conn_info.Visibility = Visibility.Visible;
            uint signal_value = (uint)first_cc.Signal;
            // 80 and above is good (green), 50 to 79 is fair (orange), and below 50 is weak (red);
            // 65 is fair.
            if (signal_value >= 80)
            {
                conn_signal_info.Text = "( " + Application.Current.FindResource("_s_wifi_signal_good") + " )";
                conn_signal.Foreground = conn_signal_info.Foreground = Brushes.Green;
            }
            else if (signal_value >= 50)
            {
                conn_signal_info.Text = "( " + Application.Current.FindResource("_s_wifi_signal_fair") + " )";
                conn_signal.Foreground = conn_signal_info.Foreground = Brushes.Orange;
            }
            else
            {
                conn_signal_info.Text = "( " + Application.Current.FindResource("_s_wifi_signal_weak") + " )";
                conn_signal.Foreground = conn_signal_info.Foreground = Brushes.Red;
            }

            // The count includes this connection itself, so 1 means it is alone; a channel missing
            // from the counts is taken as alone. The "#" in the template is replaced by the count.
            int count;
            if (!ChannelCounts.TryGetValue(first_cc.Channel, out count))
                count = 1;
            if(count == 1)
            {
                conn_channel_info.Text = "";
            } else
            {
                var word_template = Application.Current.FindResource("_s_wifi_signal_sharing").ToString();
                conn_channel_info.Text = "( " + word_template.Replace("#", count.ToString()) + " )";
            }
       
            // Two networks on the channel turn it orange and three or more red; a channel of its
            // own stays white.
            if (count == 2)
            {
                conn_channel.Foreground = conn_channel_info.Foreground = Brushes.Orange;
            }
            else if (count > 2)
            {
                conn_channel.Foreground = conn_channel_info.Foreground = Brushes.Red;
            }
            else
            {
                conn_channel.Foreground = conn_channel_info.Foreground = Brushes.White;
            }

           OnCurrentConnectionUpdated(EventArgs.Empty);
        }

        /// <summary>
        /// Tag holds the band as a number (2.4, 5, 60), read with a point on every locale. If parsing
        /// fails, radio_type becomes 0.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (sender == null) return;

            // Resets the palette so the series drawn for the new band start from the first colour.
            GWifiChannelChart.color_idx = 0;

            RadioButton rb = sender as RadioButton;
            double.TryParse(rb.Tag.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out radio_type);
            tbTitle.Text = rb.Content.ToString();

            // With the connections cleared, the ShowCurrentConnection call below hides the panel
            // until the next read. wifi_filter is left as it was, so a changed band makes the next
            // pass rebuild the chart.
            this.current_connections.Clear();
            this.chart_channels.Clear();
            // Chart may not exist yet when a button is checked during InitializeComponent.
            Chart?.Data.Children.Clear();

            ShowCurrentConnection();

            // Before Page_Loaded there is no timer, so nothing is redrawn here. Otherwise the
            // timer is stopped, the animation memory is cleared so the arcs grow from zero, the
            // chart is redrawn at once, and the timer is restarted after the redraw.
            if (timer != null)
            {
                timer.Stop();
                GWifiChannelChart.ClearAnimation();
                UpdateWiFiAP(null, null);
                timer.Start();
            }
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // After this the timer is null, which RadioButton_Checked and SwitchChannel check for.
            timer.Stop();
            timer = null;

            chart_channels.Clear();
            Chart.Data.Children.Clear();

            GWifiChannelChart.ClearAnimation();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {

            // NavigationCommands.BrowseBack is static, so clearing its gestures removes the
            // default back-navigation keys for the whole application, not only for this control.
            NavigationCommands.BrowseBack.InputGestures.Clear();
            GWifiChannelChart.ClearAnimation();

            timer = new DispatcherTimer();
            timer.Tick += new EventHandler(UpdateWiFiAP);
            timer.Interval = new TimeSpan(0, 0, 0, 0, 3000);

            // Reads the list once to choose the radio button matching the band of the first
            // current connection.
            var wifi_list = GetWifiAPList();
            if(current_connections.Count > 0 && wifi_list.current != null && wifi_list.current.Count > 0)
            {
                var first_cc = current_connections.First();
                var band = first_cc.Value.Band;
                // Checking a button that was not checked raises RadioButton_Checked, which sets
                // radio_type and redraws at once because the timer already exists.
                if (2.4.Equals(band))
                {
                    radiotype_2.IsChecked = true;
                }
                else if (5.0.Equals(band))
                {
                    radiotype_5.IsChecked = true;
                }
                else if (60.0.Equals(band))
                {
                    radiotype_60.IsChecked = true;
                }
            }

            // Any exception from the first scan, the first draw or the timer start is swallowed;
            // if it happens before Start, no periodic updates run.
            try
            {
                GWiFi.ScanWifi();
                UpdateWiFiAP(null, null);

                timer.Start();
            }
            catch { }
        }


        /// <summary>
        /// Pauses updates while the modal dialogs are open, since ShowDialog keeps the dispatcher
        /// pumping and the timer would keep ticking. The first window finds the router and takes
        /// the login; on Apply the second one (Stage 2) switches the channel with them.
        /// </summary>
        public void SwitchChannel()
        {
            timer?.Stop();
            // The first window gets the band, the router, the chosen connection and the channel
            // counts.
            var setting = new TordaRix.Pages.NetworkMonitor.WifiSettingWindow() { Band = radio_type, RouterInfo = this.RouterInfo, Connection = CurrentConnection, ChannelCounts = ChannelCounts };
            if (setting.ShowDialog() == true)
            {
                // Only after the first window returns true; the second gets the login and
                // ChannelRank from the first, but not RouterInfo.
                new TordaRix.Pages.NetworkMonitor.WifiSettingWindow() { Stage = 2, Band = radio_type, Connection = CurrentConnection, Account = setting.Account, Password = setting.Password, ChannelRank = setting.ChannelRank }.ShowDialog();
            }
            // The timer restarts whether or not the dialogs changed anything.
            timer?.Start();
        }
      
    }
}
