/*
 * Main window: it hosts four tabbed pages in one frame, runs a one-second timer, and watches for
 * files that let other processes ask for a window switch or a mode change. The watcher callback
 * applies a mode change at once, but for a window request it only records a value in the static
 * signal_openwin field, which the timer tick then acts on. The tick also drains ATNetEvents' queue
 * of new processes, classifying each by database entry, by installer-like path words, then by
 * GFRDB, and queueing the rest for SetGroupWindow. The constructor and EndInit both stop early
 * when the app is shutting down or its network filter is not initialized, so no timer or handler
 * is set up then.
 */
using AT.TordaRix;
using AT.Lib;
using AT.Lib.Net;
using TordaRix.Pages2;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace TordaRix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        App app = ((App)Application.Current);
        ulong timer_tick_counter = 0;
        /// <summary>
        /// Name of the selected tab TextBlock, null until the first selection; the hover and click
        /// handlers compare against it so the selected tab keeps its highlight.
        /// </summary>
        string tab_active = null;
        /// <summary>
        /// The pages are created on first visit and kept, so returning to a tab reuses the same
        /// page and its state; being static, they are shared by every MainWindow instance.
        /// </summary>
        static QosPage page_qos;
        static NetMonitorPage page_netmonitor;
        static NetInfoPage page_netinfo;
        static RogPage page_rog;
        DispatcherTimer timer = new DispatcherTimer();
        GFFileWatcher file_watcher = new GFFileWatcher();
        /// <summary>
        /// Written by SignalCreatedCallback and consumed by TimerTickEvent, so the window switch
        /// itself runs on the timer's dispatcher thread.
        /// </summary>
        static int signal_openwin = 0;
        public MainWindow()
        {
            // Shutdown is requested and the constructor returns before InitializeComponent, so no
            // XAML elements are loaded in this case.
            if (app.shutdown || !app.netfilter_initialized)
            {
                Application.Current.Shutdown();
                return;
            }

            // Registered before InitializeComponent; the callback needs no window elements for a
            // window request because it only sets signal_openwin.
            file_watcher.AddCallback("OpenSmallWindow", SignalCreatedCallback, WatcherChangeTypes.Created);
            InitializeComponent();
        }

        public override void EndInit()
        {
            // Same guard as the constructor: without it base.EndInit and the timer setup would run
            // on a window whose components were never loaded.
            if (app.shutdown || !app.netfilter_initialized)
            {
                return;
            }

            base.EndInit();
            
            // Window Buttons
            GFButton help_button = new GFButton("WinHelp", (Image)FindName("WinHelp"), GFImages.Windows.Help_N, GFImages.Windows.Help_D);
            GFButton close_button = new GFButton("WinClose", (Image)FindName("WinClose"), GFImages.Windows.Close_N, GFImages.Windows.Close_D);
            GFButton minimize_button = new GFButton("WinMinimize", (Image)FindName("WinMinimize"), GFImages.Windows.Minimize_N, GFImages.Windows.Minimize_D);
            GFButton resize_button = new GFButton("WinResize", (Image)FindName("WinResize"), GFImages.Windows.ResizeMini_N, GFImages.Windows.ResizeMini_D);
            // Calls the click handler directly to select the QoS tab; tab_active is still null, so
            // the selection always goes through.
            this.tab_MouseLeftButtonUp(FindName("tab_qos"), null);

            timer.Tick += new EventHandler(TimerTickEvent);
            // Window requests and new processes are therefore handled up to about one second after
            // they arrive.
            timer.Interval = new TimeSpan(0, 0, 0, 0, 1000);
            timer.Start();

            lblVersion.Content = "v " + Assembly.GetExecutingAssembly()?.GetName()?.Version.ToString();

            if (GFConfig.FirstStart)
            {
                // The flag is cleared before the dialog, and ShowDialog blocks EndInit until the
                // settings window closes.
                GFConfig.FirstStart = false;
                CulturesHelper chlp = new CulturesHelper();
                chlp.ChangeCurrent();
                app.notifyicon.Update();
                var window = new Pages.SettingsWindow();
                window.ShowDialog();
            }

            // Runs on every start, after any first-start dialog has been closed.
            ATProcess.Execute("gcnotify.exe", "/install");
        }
        
        private void TimerTickEvent(object sender, EventArgs e)
        {
            // Counts ticks since the timer started.
            timer_tick_counter += 1;

            // A value of 2 requests the compact window and 1 the full window. It is reset to 0
            // below so each signal is acted on once; a signal set meanwhile is kept for the next
            // tick.
            int signal = signal_openwin;
            if (signal == 2)
            {
                this.WinResize_MouseLeftButtonUp(null, null);
            }
            else if (signal == 1)
            {
                if (app.small_win != null)
                {
                    app.small_win.WinResize_MouseLeftButtonUp(null, null);
                }
                else
                    app.ShowMainWindow();
            }

            // Resets to 0 only if the field still holds the value read above; e.g. if 2 was read
            // and the callback wrote 1 in between, the exchange fails and the next tick opens the
            // full window.
            System.Threading.Interlocked.CompareExchange(ref signal_openwin, 0, signal);

            // handle new process
            if (ATNetEvents.GetNewProcessCount() > 0)
            {
                // Returning here leaves the popped-nothing queue intact, so pending processes are
                // classified on a later tick once a network is available; the group window check
                // is skipped too.
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    return;
                }

                while (true)
                {
                    if (!ATNetEvents.PopNewProcess(out ATNetExeInfo info))
                        break;
                    if (info != null)
                    {
                        // The path is preferred over the bare name, and the normalized form is the
                        // key for the database lookup.
                        string glob_path = ATUtil.NormalizeFileName(info.path ?? info.name);
                        try
                        {
                            // A process already in the database takes its group from the group_id
                            // mapping and needs no further checks; any exception from the lookup
                            // is swallowed and the later rules are tried.
                            var exe = app.db.GetExe(glob_path);
                            if (exe != null)
                            {
                                info.group_type = (AT_NET_GROUP_TYPE)app.db.group_types[exe["group_id"]];
                                continue;
                            }
                        }
                        catch
                        {
                        }

                        // Paths containing "setup", "update", "helper" or "install" are saved as
                        // PASS without querying GFRDB. The IndexOf matches are case-sensitive.
                        if (glob_path.Length >= 5)
                        {
                            if ((glob_path.IndexOf("setup") >= 0 || glob_path.IndexOf("update") >= 0
                                || glob_path.IndexOf("helper") >= 0 || glob_path.IndexOf("install") >= 0))
                            {
                                info.group_type = AT_NET_GROUP_TYPE.PASS;
                                app.db.NewExe(AT_NET_GROUP_TYPE.PASS, info.name, info.path);
                                continue;
                            }
                        }

                        try
                        {
                            // The query result may be null or a group outside the list below; both
                            // end with the process queued for the user.
                            AT_NET_GROUP_TYPE? group_type = GFRDB.Query(info, null);
                            // Only these groups are accepted from GFRDB. Any other result
                            // leaves the process for the user to classify.
                            if (group_type != AT_NET_GROUP_TYPE.GAME && group_type != AT_NET_GROUP_TYPE.STREAM
                                && group_type != AT_NET_GROUP_TYPE.WEB && group_type != AT_NET_GROUP_TYPE.PASS
                                && group_type != AT_NET_GROUP_TYPE.OTHERS
                                && group_type != AT_NET_GROUP_TYPE.FILETRANSFER && group_type != AT_NET_GROUP_TYPE.MESSAGE)
                            {
                                group_type = null;
                            }
                            
                            if (group_type != null)
                            {
                                info.group_type = (AT_NET_GROUP_TYPE)group_type;
                                app.db.NewExe((AT_NET_GROUP_TYPE)group_type, info.name, info.path);
                            }
                            else
                            {
                                // Left for the user to classify in the group window below.
                                Pages.SetGroupWindow.new_exe_queue.Enqueue(info);
                            }
                        }
                        catch
                        {
                            // Any query failure stops draining for this tick; processes still in
                            // ATNetEvents wait for a later tick.
                            break;
                        }
                    }
                }

                if (Pages.SetGroupWindow.new_exe_queue.Count > 0)
                {
                    // The group window is only created when none is open, so at most one is
                    // started per tick.
                    if (Pages.SetGroupWindow.opened <= 0)
                    {
                        // The window is made topmost and activated both before and after Show so
                        // it comes to the front over other windows.
                        var window = new Pages.SetGroupWindow(null, true);
                        window.Visibility = Visibility.Visible;
                        window.Activate();
                        window.Topmost = true;
                        window.Show();
                        window.Focus();
                        window.Activate();
                    }
                }
            }
        }

        // Public method to load the specific QoS page, cf: small window
        public void ShowQosPage()
        {
            // Clearing tab_active forces the click handler to run even when QoS is already
            // selected, so the cached page is navigated to again.
            tab_active = null;
            tab_MouseLeftButtonUp(FindName("tab_qos"), null);
        }

        private void WinTitlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is no longer pressed; that exception is
                // swallowed.
                this.DragMove();
            }
            catch
            {
            }
        }

        private void WinResize_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Hides the full window and shows the compact one, creating it once and reusing it
            // afterwards; an already visible compact window is left as it is.
            this.Visibility = Visibility.Hidden;

            if (app.small_win == null)
            {
                app.small_win = new SmallWindow();
            }

            var win = app.small_win;

            if (win.Visibility == Visibility.Visible)
            {
                return;
            }

            var work_area = System.Windows.SystemParameters.WorkArea;
            // The window is first placed with its top at the work-area bottom and right-aligned,
            // then shown and moved to the dock position below.
            win.Left = work_area.Right - win.Width;
            win.Top = work_area.Bottom;
            win.Show();
            win.Topmost = true;
            win.Activate();

            var pos = GFDock.GetTopLeft(
                GFDock.default_dock,
                win.Width,
                win.Height
                );

            // GetTopLeft returns the top at index 0 and the left at index 1.
            win.Top = pos[0];
            win.Left = pos[1];
        }

        private void WinHelp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Manual.exe is expected beside the executable; any failure to start it shows a
                // message instead.
                Process.Start(Path.Combine(ATWin.ExeDir, "Manual.exe"));
            }
            catch
            {
                MessageBox.Show("Failed to open manual.", "System");
            }
        }

        private void WinMinimize_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void WinClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // On MOTHERBOARD chassis the close button either asks through CloseWindow or follows
            // the saved CloseMode: 1 hides, 2 shuts down, and any other value does nothing; other
            // chassis types only hide the window.
            if (BRIVERIA.GetChassisType() == HOST_PLATFORM.MOTHERBOARD)
            {
                if (!GFConfig.CloseWindowSuppression)
                {
                    var window = new Pages.CloseWindow();
                    window.ShowDialog();
                }
                else
                {
                    switch (GFConfig.CloseMode)
                    {
                        case 1:
                            this.Visibility = Visibility.Hidden;
                            break;
                        case 2:
                            Application.Current.Shutdown();
                            break;
                    }
                }

                return;
            }

            this.Visibility = Visibility.Hidden;            
        }

        private void tab_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBlock tab = sender as TextBlock;
            // The selected tab is skipped so hovering does not change its white highlight; the
            // cursor override is application-wide and is reset on leave.
            if (tab == null || tab.Name == this.tab_active)
                return;
            tab.Foreground = GFColors.White;
            Mouse.OverrideCursor = Cursors.Hand;
        }

        private void tab_MouseLeave(object sender, MouseEventArgs e)
        {
            TextBlock tab = sender as TextBlock;
            if (tab == null || tab.Name == this.tab_active)
                return;
            tab.Foreground = GFColors.Gray;
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        private void tab_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TextBlock tab = sender as TextBlock;
            if (tab == null || tab.Name == this.tab_active)
                return;
            // Highlight grids are found by appending "_active" to the tab name, e.g. "tab_qos"
            // uses "tab_qos_active".
            if (this.tab_active != null)
            {
                ((Grid)this.FindName(tab_active + "_active")).Background = null;
                ((TextBlock)this.FindName(tab_active)).Foreground = GFColors.Gray;
            }
            ((Grid)this.FindName(tab.Name + "_active")).Background = this.FindResource("TabActive") as ImageBrush;
            tab.Foreground = GFColors.White;

            // A tab name not listed here still gets the highlight and becomes tab_active, but the
            // frame keeps its current page.
            switch (tab.Name)
            {
                case "tab_qos":
                    page_qos = page_qos ?? new QosPage();
                    fContent.Navigate(page_qos);
                    break;
                case "tab_netmonitor":
                    page_netmonitor = page_netmonitor ?? new NetMonitorPage();
                    fContent.Navigate(page_netmonitor);
                    break;
                case "tab_netinfo":
                    page_netinfo = page_netinfo ?? new NetInfoPage();
                    fContent.Navigate(page_netinfo);
                    break;
                case "tab_rog":
                    page_rog = page_rog ?? new RogPage();
                    fContent.Navigate(page_rog);
                    break;
            }

            tab_active = tab.Name;
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the window becomes visible again, the QoS page's mode buttons are switched to
            // app.active_mode if they show a different mode.
            if (((bool)e.NewValue) && (page_qos != null))
            {
                AT_NET_MODE_TYPE mode = app.active_mode;
                if (page_qos.active_mode != mode)
                {
                    page_qos.tab_mode.Active(page_qos.mode_buttons[mode].name, true);
                }
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // start_window 1 starts minimized and out of the taskbar, 2 starts in the compact
            // window, and any other value leaves the window as loaded.
            switch(app.start_window)
            {
                case 1:
                    {
                        WindowState = WindowState.Minimized;
                        ShowInTaskbar = false;
                        // Queued on the dispatcher so the notification is shown after the Loaded
                        // handler has returned.
                        Dispatcher.BeginInvoke(new Action(() => {
                            app.notifyicon.ShowNotification();
                        }));
                    }
                    break;
                case 2:
                    {
                        this.WinResize_MouseLeftButtonUp(null, null);
                    }
                    break;
            }
        }

        private void SignalCreatedCallback(string path, WatcherChangeTypes type)
        {
            // Only the file name is matched, and exactly; e.g. "opensmallwin.txt" matches neither
            // window case.
            string file_name = Path.GetFileName(path);
            try
            {
                if (file_name.StartsWith("setmode_"))
                {
                    // For "setmode_3" the remaining text "3" parses to mode 3; text that does not
                    // parse, or the mode already active, is ignored.
                    string mode_text = file_name.Replace("setmode_", "");
                    int newmode = 0;
                    if (!int.TryParse(mode_text, out newmode))
                    {
                        return;
                    }
                    if (newmode == (int)app.active_mode)
                    {
                        return;
                    }
                    app.ApplyMode((AT_NET_MODE_TYPE)newmode);
                }
                else
                    switch (file_name)
                    {
                        case "opensmallwin":
                            // Only records the request; the next timer tick performs the switch.
                            signal_openwin = 2;
                            break;
                        case "openfullwin":
                            signal_openwin = 1;
                            break;
                    }
            }
            catch (Exception)
            {

            }
        }
    }
}
