/*
 * Shows total network usage as a bar scaled to a power-of-two maximum, refreshed every three
 * seconds. The constructor draws once immediately; Loaded and Unloaded start and stop the timer,
 * and Loaded also writes a date range from boot day to today.
 */
using C1.WPF;
using GameTurbo.Helpers;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace TordaRix.Pages2
{
    public partial class TotalPage : Page
    {
        
        DispatcherTimer timer = new DispatcherTimer();
        public TotalPage()
        {
            InitializeComponent();
            TimerTick(null, null);
            timer.Tick += TimerTick;
            timer.Interval = new TimeSpan(0, 0, 0, 0, 3000);
            timer.Start();
        }

        string[] unit_names = new string[] { "Bytes", "KB", "MB", "GB", "TB", "PB", "EB" };
        void TimerTick(object sender, EventArgs e)
        {
            double total = GFDataProvider.GetNetTotal();

            // The loop divides at least once, so the smallest unit shown is KB. E.g. 5000000 bytes
            // becomes 4882.8, then 4.77 at level 2 (MB); usage_max doubles to 8 and the bar is 278
            // * 4.77 / 8 = 165 wide.
            int level = 0;
            while (true)
            {
                total /= 1024;
                ++level;
                if (total > 1024)
                {
                    continue;
                }
                break;
            }
            int usage_max = 1;
            while (total > usage_max)
            {
                usage_max *= 2;
            }

            UsageMax.Content = usage_max + " " + unit_names[level];
            Usage.Width = (int)(278.0 * total / usage_max);
            // A zero-width bar, as for zero usage, is drawn 5 wide.
            Usage.Width = Usage.Width <= 0 ? 5 : Usage.Width;
            UsageMin.Content = "0" + unit_names[level];
          
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            NavigationCommands.BrowseBack.InputGestures.Clear();

            timer.Start();

            // Boot time is now minus the milliseconds since system start.
            DateTime boot_time = DateTime.Now.AddMilliseconds(-Environment.TickCount);
            this.lblRange.Content = boot_time.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + " - " + DateTime.Now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            timer.Stop();
        }
    }
}
