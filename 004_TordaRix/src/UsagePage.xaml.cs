/*
 * Draws a live stacked step-area chart of network traffic in megabits, with one series for each
 * traffic group and one toggle row for each group. A timer ticks about once a second and pulls
 * each group's latest byte count from the app's net statistics. It pushes that value onto the
 * front of a fixed-length series and drops the oldest sample. The send or receive radio buttons
 * only record a choice, and the next tick applies it by refilling every series from stored
 * history. Switch callbacks add or remove series and keep the select-all checkbox in step without
 * re-entering its handler.
 */
using AT.Lib.Net;
using C1.WPF.C1Chart;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Globalization;

namespace TordaRix
{
    public partial class UsagePage : Page
    {
        /// <summary>
        /// Binds one group's sample window to a chart series and its toggle switch; data is the
        /// series' Values collection, so writing into data changes what the chart shows.
        /// </summary>
        class GroupSeries
        {
            /// <summary>
            /// Window length shared by every series and by the X axis maximum; each data collection
            /// holds exactly this many samples.
            /// </summary>
            public static int seconds = (int)ATNetStatistics.SECONDS;
            public DoubleCollection data = new DoubleCollection();
            public DataSeries ds = new DataSeries();

            public AT_NET_GROUP_TYPE group_type;
            public string name;

            public GFSwitch button;
            public C1Chart chart;
            public SolidColorBrush color;
            /// <summary>
            /// Static, so all series read one direction; the page's Update is the only place that
            /// sets it.
            /// </summary>
            public static AT_NET_DIRECTION direction = AT_NET_DIRECTION.RECV;

            public CB_SWITCH_CHANGE ChangeCallback { get; set; }

            public GroupSeries(C1Chart chart, AT_NET_GROUP_TYPE group_type, string name, GFSwitch button, SolidColorBrush color)
            {
                this.chart = chart;
                this.group_type = group_type;
                this.name = name;
                this.color = color;
                // 填充默认值以防报错
                for (int i = 0; i < seconds; i++)
                {
                    data.Add(0);
                }

                ds.ConnectionFill = color;
                ds.Values = data;
                ds.ConnectionStrokeThickness = 1;

                this.button = button;
                button.SetChangeCallback(SwitchChange);

                // The series joins the chart here only if the switch is already on; later changes
                // go through SwitchChange.
                if (button.Status == true)
                {
                    chart.Data.Children.Add(ds);
                }
            }
            /// <summary>
            /// Adds or removes this series from the chart, then forwards the change to
            /// ChangeCallback, which the page sets to CheckSelectAll.
            /// </summary>
            private bool SwitchChange(GFSwitch sw, bool status)
            {
                if (status == true)
                {
                    chart.Data.Children.Add(ds);
                }
                else
                {
                    chart.Data.Children.Remove(ds);
                }
                ChangeCallback?.Invoke(sw, status);
                return true;
            }
            /// <summary>
            /// Overwrites each sample with the stored history for the current direction rather than
            /// zeroing it; bytes become megabits as bytes*8/1024/1024, so 131072 bytes gives 1.0.
            /// </summary>
            public void ClearData()
            {
                var qos_data = (Application.Current as App).net.events.groups[(int)group_type].qos.GetBytes(direction);

                for (int i = 0; i < seconds; i++)
                {
                    data[i] = qos_data[i] * 8.0 / 1024 / 1024; // MBits
                }
            }
            /// <summary>
            /// Inserts the newest sample at index 0 and removes index seconds, so the count stays
            /// at seconds; the zero prefill from the constructor is what makes this RemoveAt valid
            /// on the first tick.
            /// </summary>
            public void Update()
            {
                var new_data = (Application.Current as App).net.events.groups[(int)group_type].qos.GetBytePrevious(direction);
                data.Insert(0, new_data * 8.0 / 1024 / 1024); // MBits
                data.RemoveAt(seconds);
            }
        }

        /// <summary>
        /// Each key here is also looked up in group_colors by indexer, so a group added here
        /// without a colour throws KeyNotFoundException in the constructor.
        /// </summary>
        static Dictionary<AT_NET_GROUP_TYPE, string> group_names = new Dictionary<AT_NET_GROUP_TYPE, string>
        {
            { AT_NET_GROUP_TYPE.GAME, "Game" },
            { AT_NET_GROUP_TYPE.WEB, "Web" },
            { AT_NET_GROUP_TYPE.FILETRANSFER, "File" },
            { AT_NET_GROUP_TYPE.OTHERS, "Others" },
            { AT_NET_GROUP_TYPE.STREAM, "Media" },
            { AT_NET_GROUP_TYPE.USER_0, "User" },
            { AT_NET_GROUP_TYPE.LIVESTREAM, "Live" }
        };
        static Dictionary<AT_NET_GROUP_TYPE, SolidColorBrush> group_colors = new Dictionary<AT_NET_GROUP_TYPE, SolidColorBrush>
        {
            { AT_NET_GROUP_TYPE.GAME, GFColors.Google_Red },
            { AT_NET_GROUP_TYPE.WEB, GFColors.Google_Blue },
            { AT_NET_GROUP_TYPE.LIVESTREAM, GFColors.Google_Cyan },
            { AT_NET_GROUP_TYPE.OTHERS, GFColors.Google_DeepPurple },
            { AT_NET_GROUP_TYPE.STREAM, GFColors.Google_Indigo },
            { AT_NET_GROUP_TYPE.USER_0, GFColors.Google_LightGreen },
            { AT_NET_GROUP_TYPE.FILETRANSFER, GFColors.Google_Yellow }
        };
        DispatcherTimer timer = new DispatcherTimer();



        /// <summary>
        /// Set at once by the radio buttons; the chart does not read it until the next tick.
        /// </summary>
        AT_NET_DIRECTION radio_direction = AT_NET_DIRECTION.RECV;
        /// <summary>
        /// Direction currently shown by the series; when it differs from radio_direction on a tick,
        /// every series is refilled.
        /// </summary>
        AT_NET_DIRECTION direction;
        Dictionary<AT_NET_GROUP_TYPE, GroupSeries> group_series = new Dictionary<AT_NET_GROUP_TYPE, GroupSeries>();
        /// <summary>
        /// Fixes the X axis at 0..seconds and reverses it, so sample index 0 (the newest) is drawn
        /// at the reversed end; Y starts at 0..20 but AutoMax lets it grow with traffic.
        /// </summary>
        public UsagePage()
        {
            InitializeComponent();
            Chart.BeginUpdate();
            Chart.Reset(true);
            Chart.Background = Brushes.Transparent;
            Chart.ChartType = ChartType.StackedStepArea;
            Chart.View.AxisX.Min = 0;
            Chart.View.AxisX.Max = GroupSeries.seconds;
            Chart.View.AxisX.Reversed = true;
            Chart.View.AxisX.AutoMin = false;
            Chart.View.AxisX.AutoMax = false;

            Chart.View.AxisY.Min = 0;
            Chart.View.AxisY.Max = 20;
            Chart.View.AxisY.AutoMax = true;
            Chart.View.AxisY.Title = "Mb\n";

            Chart.View.Margin = new Thickness(80, 20, 20, 50);
            Chart.EndUpdate();
            // 初始化按钮
            foreach (var group in group_names)
            {
                var button = GetGroupControl(group.Key, group_colors[group.Key]);
                group_series[group.Key] = new GroupSeries(Chart, group.Key, group.Value, button, group_colors[group.Key]);
                // ChangeCallback is attached only after this flip, so the flip cannot reach
                // CheckSelectAll while group_series is still partly built.
                button.Switch(); // 按钮初始为打开状态
                group_series[group.Key].ChangeCallback = CheckSelectAll;
            }
            timer.Tick += new EventHandler(Update);
            // 999 ms, just under one second, matching one sample per second of history.
            timer.Interval = new TimeSpan(0, 0, 0, 0, 999);
            timer.Start();

            (Application.Current as App).culture_updater += (CultureInfo culture) =>
            {
                // Rebuilds the X axis title from resources whenever the app culture changes.
                Chart.View.AxisX.Title = "\n" + this.FindResource("_s_monitor_x_title").ToString();
            };
        }

        /// <summary>
        /// Flips each switch whose state differs from the checkbox; if IsChecked were null, every
        /// comparison would be unequal and every switch would flip.
        /// </summary>
        private void cbSelectAll_Changed(object sender, RoutedEventArgs e)
        {
            bool? select_all = cbSelectAll.IsChecked;

            foreach (var series in group_series)
            {
                if (series.Value.button.Status != select_all)
                {
                    series.Value.button.Switch();
                }
            }
        }

        /// <summary>
        /// Records the chosen direction and title only; the chart is refilled on the next timer
        /// tick.
        /// </summary>
        private void rbDirection_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton radio = sender as RadioButton;
            if (radio.Content == null)
                return;

            tbTitle.Text = radio.Content.ToString();

            switch (radio.Name)
            {
                case "rbSend":
                    radio_direction = AT_NET_DIRECTION.SEND;
                    break;
                case "rbRecv":
                    radio_direction = AT_NET_DIRECTION.RECV;
                    break;
            }
        }

        /// <summary>
        /// Runs on each timer tick: it applies any pending direction change first, then appends one
        /// sample to every series, all inside one BeginUpdate/EndUpdate batch.
        /// </summary>
        private void Update(object sender, EventArgs e)
        {
            switch (radio_direction)
            {
                case AT_NET_DIRECTION.SEND:
                    this.tbTitle.Text = this.rbSend.Content.ToString();
                    break;
                case AT_NET_DIRECTION.RECV:
                    this.tbTitle.Text = this.rbRecv.Content.ToString();
                    break;
            }
            Chart.BeginUpdate();
            // On a direction change, ClearData replaces each window with history for the new
            // direction before Update pushes the next sample, so old and new directions never mix
            // in one series.
            if (direction != radio_direction)
            {
                direction = radio_direction; // 只能在这里改变
                GroupSeries.direction = direction;
                // 方向发生改变
                foreach (var series in group_series)
                {
                    series.Value.ClearData();
                }
                Chart.View.AxisY.Title = "Mb\n";
            }
            foreach (var series in group_series)
            {
                series.Value.Update();
            }
            Chart.EndUpdate();
        }

        /// <summary>
        /// Keeps the select-all box consistent: turning a switch on checks the box only if every
        /// other switch is already on, and turning any switch off unchecks it.
        /// </summary>
        private bool CheckSelectAll(GFSwitch sw, bool status)
        {
            if (status == true)
            {
                bool yes_to_all = true;
                foreach (var series in group_series)
                {
                    // The switch that fired is skipped; its new state is taken from status.
                    if (series.Value.button != sw && series.Value.button.Status == false)
                    {
                        yes_to_all = false;
                    }
                }
                if (yes_to_all == true)
                {
                    // The handler is detached while IsChecked is set, because cbSelectAll_Changed
                    // would otherwise run and flip switches in response to this sync.
                    cbSelectAll.Checked -= cbSelectAll_Changed;
                    cbSelectAll.IsChecked = true;
                    cbSelectAll.Checked += cbSelectAll_Changed;
                }
            }
            else
            {
                cbSelectAll.Unchecked -= cbSelectAll_Changed;
                cbSelectAll.IsChecked = false;
                cbSelectAll.Unchecked += cbSelectAll_Changed;
            }
            return true;
        }
        /// <summary>
        /// Builds one row from an 8-pixel colour strip, a bar image, an icon and a label, and
        /// appends it to spGroupList, so rows appear in call order.
        /// </summary>
        public GFSwitch GetGroupControl(AT_NET_GROUP_TYPE group_type, SolidColorBrush color)
        {
            Grid row = new Grid()
            {
                Height = 23,
                Margin = new Thickness(3, 3, 3, 3)
            };
            Grid color_strip = new Grid()
            {
                Background = color,
                HorizontalAlignment = HorizontalAlignment.Left,
                Width = 8
            };
            Image bar = new Image()
            {
                Source = GFImages.BarButton_N,
                Stretch = Stretch.Fill,
                Margin = new Thickness(8, 0, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Left
            };
            Image icon = new Image()
            {
                Margin = new Thickness(12, 0, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Left,
                Source = GFImages.group_icon_d[group_type],
                Height = 20,
                Width = 20,
            };

            // The left margin of 12+20+10 = 42 places the text after the 20-pixel icon at 12, with
            // a 10-pixel gap.
            TextBlock label = new TextBlock
            {
                Foreground = GFColors.White,
                FontSize = 12,
                Margin = new Thickness(12 + 20 + 10, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Center
            };
            // A resource reference rather than a fixed string, so the label follows culture
            // changes.
            label.SetResourceReference(TextBlock.TextProperty, "_s_group_" + ((int)group_type).ToString());

            row.Children.Add(color_strip);
            row.Children.Add(bar);
            row.Children.Add(icon);
            row.Children.Add(label);

            GFSwitch sw = new GFSwitch(group_type.ToString(), bar, GFImages.BarButton_D, GFImages.BarButton_N, label);

            spGroupList.Children.Add(row);
            return sw;
        }

        /// <summary>
        /// On each load, refills every window from history so the chart shows real data at once,
        /// then restarts the timer.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // BrowseBack is a static command, so clearing its gestures affects the whole app, not
            // just this page.
            NavigationCommands.BrowseBack.InputGestures.Clear();
            Chart.View.AxisX.Title = "\n" + this.FindResource("_s_monitor_x_title").ToString();

            foreach (var series in group_series)
            {
                series.Value.ClearData();
            }
            timer.Start();
        }

        /// <summary>
        /// Stops sampling while the page is away; Page_Loaded refills the history on return.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            timer.Stop();
        }
    }
}
