/*
 * Every three seconds while loaded, lists the visible programs from the shared
 * ATNetGroup.exe_infos with their localized group names.
 */
using AT.Lib.Net;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace TordaRix.Pages2
{
    /// <summary>
    /// The small window's program tab: the visible programs using the network and their groups.
    /// </summary>
    public partial class AppPage : Page
    {
        DispatcherTimer timer = new DispatcherTimer();

        public AppPage()
        {
            InitializeComponent();
            // Filled once at once so the list is not empty during the first three-second interval.
            TimerTick(null, null);
            timer.Tick += TimerTick;
            timer.Interval = new TimeSpan(0, 0, 0, 0, 3000);
            timer.Start();
        }

        void TimerTick(object sender, EventArgs e)
        {
            lvApps.ItemsSource = ATNetGroup.exe_infos.Values.Where(x => x.Visible).Select(x => new
            {
                Name = x.name,
                Group = FindResource("_s_group_" + (int)x.group_type)
            }).ToList();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing the back gestures stops keys such as Backspace from navigating the host
            // frame away from this tab.
            NavigationCommands.BrowseBack.InputGestures.Clear();
            timer.Start();
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            timer.Stop();
        }
    }
}
