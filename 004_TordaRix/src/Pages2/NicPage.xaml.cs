/*
 * Every three seconds while loaded, lists the adapters that are up with their cumulative IPv4
 * bytes received and sent, formatted by Size in steps of 1024.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace TordaRix.Pages2
{
    /// <summary>
    /// The small window's adapter tab: bytes received and sent by each adapter that is up.
    /// </summary>
    public partial class NicPage : Page
    {
        DispatcherTimer timer = new DispatcherTimer();
        string[] unit_names = new string[] { "B", "KB", "MB", "GB", "TB", "PB", "EB" };

        public NicPage()
        {
            InitializeComponent();
            TimerTick(null, null);
            timer.Tick += TimerTick;
            timer.Interval = new TimeSpan(0, 0, 0, 0, 3000);
            timer.Start();
        }

        /// <summary>
        /// Divides by 1024 while the value is above 1024 and a larger unit remains, then rounds to
        /// one decimal: 1536 gives 1.5 KB, exactly 1024 stays 1024 B, and anything past EB stays in
        /// EB.
        /// </summary>
        string Size(double bytes)
        {
            int level = 0;
            while (bytes > 1024 && level < unit_names.Length - 1)
            {
                bytes /= 1024;
                ++level;
            }
            return Math.Round(bytes, 1) + " " + unit_names[level];
        }

        void TimerTick(object sender, EventArgs e)
        {
            // The list is rebuilt on each tick, so adapters that go up or down show without a
            // network change callback.
            lvNics.ItemsSource = new GFNetworkInterfaceList(GF_NETWORK_FILTER_TYPE.UP).Select(n => new
            {
                n.Name,
                Received = Size(n.nic.GetIPv4Statistics().BytesReceived),
                Sent = Size(n.nic.GetIPv4Statistics().BytesSent)
            }).ToList();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            NavigationCommands.BrowseBack.InputGestures.Clear();
            timer.Start();
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            timer.Stop();
        }
    }
}
