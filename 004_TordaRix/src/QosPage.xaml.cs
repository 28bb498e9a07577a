/*
 * Hosts the QoS page, which shows one framed QosGroupPage per visible traffic group and lets the
 * user pick a traffic mode, sort the groups, turn filtering on or off and choose a network route
 * per group. The constructor builds the group list from the "groups" table, sets up the mode,
 * mode-group and sort tabs, and starts three timers. A 200 ms timer refreshes rates, badges and
 * the active mode tab, and rebuilds route options when the network monitor flags a change. A 3 s
 * timer switches the AUTO mode between gaming and smart policies. A 10 s timer drops pass rules
 * whose processes have exited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

using C1.WPF.C1Chart;
using System.Diagnostics;
using AT.Lib.Net;
using AT.Lib.Core;
using AT;

namespace TordaRix
{
    /// <summary>
    /// QosPage.xaml 的交互逻辑
    /// </summary>
    public partial class QosPage : Page
    {
        /// <summary>
        /// Static, so the map is shared by every QosPage in the process. AddGroupQoS fills it with
        /// Dictionary.Add, so registering a group type a second time throws ArgumentException.
        /// </summary>
        public static Dictionary<AT_NET_GROUP_TYPE, QosGroupPage> group_pages = new Dictionary<AT_NET_GROUP_TYPE, QosGroupPage>();

        /// <summary>
        /// Every 10 s RuleTimerTickEvent drops pass rules whose process ids no longer resolve.
        /// Page_Unloaded does not stop this timer.
        /// </summary>
        private System.Windows.Forms.Timer rule_timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Every 3 s it checks for a visible game while AUTO is active. ModeActiveCallback starts
        /// it when AUTO is chosen and stops it otherwise.
        /// </summary>
        private System.Windows.Forms.Timer auto_timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// The 200 ms UI refresh timer. Page_Unloaded stops it and Page_Loaded starts it again.
        /// </summary>
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Keeps the display order of the list items. The sort methods reorder this list and then
        /// rebuild AppGroups.Items from it, while group_pages stays keyed by type.
        /// </summary>
        private List<KeyValuePair<AT_NET_GROUP_TYPE, ListViewItem>> group_items = new List<KeyValuePair<AT_NET_GROUP_TYPE, ListViewItem>>();
        /// <summary>
        /// Holds +1 or -1 and multiplies each sort comparison, so flipping its sign reverses the
        /// order. SortClickCallback flips it when the active sort button is clicked again.
        /// </summary>
        private int sort_order = 1;

        public GFTab tab_modegroup;
        public GFTab tab_mode;
        public GFTab tab_sort;

        public AT_NET_MODE_TYPE active_mode;

        /// <summary>
        /// Only read here, by the tick that copies it into tbForegroundWindow every third timer
        /// tick. A null value shows as an empty string.
        /// </summary>
        public static string foreground_window_title = null;
        /// <summary>
        /// True while the AUTO mode runs the gaming policies. UpdateAutoMode sets it, and
        /// AutoTimerTickEvent compares against it so policies are reapplied only when the game
        /// state changes.
        /// </summary>
        public static bool auto_game_flag = false;

        /// <summary>
        /// Counts ticks of the 200 ms timer so the slower work runs on every third tick.
        /// </summary>
        private ulong timer_tick_counter = 0;

        /// <summary>
        /// Number of visible executables per group type. It is rebuilt from scratch on every third
        /// tick.
        /// </summary>
        private Dictionary<AT_NET_GROUP_TYPE, int> badges = new Dictionary<AT_NET_GROUP_TYPE, int>();

        public Dictionary<AT_NET_MODE_TYPE, GFButton> mode_buttons = new Dictionary<AT_NET_MODE_TYPE, GFButton>();
        public static ObservableCollection<ComboBoxItem> network_options = new ObservableCollection<ComboBoxItem>();

        /// <summary>
        /// Starts true so the first timer tick builds the network options. The net_monitor callback
        /// sets it again, which moves the combo-box rebuild onto a timer tick instead of running it
        /// inside the callback.
        /// </summary>
        private bool network_changed_notify = true;

        ComboBoxItem route_auto_option = new ComboBoxItem
        {
            Content = "Auto",
            Tag = 0
        };

        /// <summary>
        /// Only groups whose "hide" column is 0 get a list entry, added in name order. The button
        /// whose key equals GFConfig.Mode is activated while the mode tab is filled. The filtering
        /// switch is turned on if it starts off. The 200 ms and 3 s handlers are also called once
        /// directly, so rates and the AUTO state are set before the first interval passes.
        /// </summary>
        public QosPage()
        {
            InitializeComponent();

            GFButton.InitializeCursor(ResetButton);

            foreach (var group in ((App)Application.Current).db.Tables["groups"].OrderBy(f => f["name"]).ToList())
            {
                if (group["hide"] == 0)
                {
                    AddGroupQoS(((App)Application.Current).net.events.groups[(int)group["enum_id"]]);
                }
            }

            GFSwitch sw = new GFSwitch(
                name: "switch",
                img: (Image)FindName("btn_switch"),
                img_off: GFImages.QoS.SwitchOFF_N,
                img_on: GFImages.QoS.SwitchON_N
            );
            sw.SetChangeCallback(SwitchChange);

            tab_mode = new GFTab(ModeActiveCallback);
            mode_buttons[AT_NET_MODE_TYPE.GAMING] = new GFButton(name: "game", img: (Image)FindName("btn_mode_game"), img_original: GFImages.QoS.ModeIconGame_N, img_toggle: GFImages.QoS.ModeIconGame_D, null, txt: (TextBlock)FindName("btn_mode_game_txt"), GFColors.White);
            mode_buttons[AT_NET_MODE_TYPE.MEDIA_STREAMING] = new GFButton(name: "media", img: (Image)FindName("btn_mode_media"), img_original: GFImages.QoS.ModeIconMedia_N, img_toggle: GFImages.QoS.ModeIconMedia_D, null, txt: (TextBlock)FindName("btn_mode_media_txt"), GFColors.White);
            mode_buttons[AT_NET_MODE_TYPE.FILE_SHARING] = new GFButton(name: "sharing", img: (Image)FindName("btn_mode_sharing"), img_original: GFImages.QoS.ModeIconSharing_N, img_toggle: GFImages.QoS.ModeIconSharing_D, null, txt: (TextBlock)FindName("btn_mode_sharing_txt"), GFColors.White);
            mode_buttons[AT_NET_MODE_TYPE.USER_0] = new GFButton(name: "user0", img: (Image)FindName("btn_mode_user0"), img_original: GFImages.QoS.ModeIconUserdefine_N, img_toggle: GFImages.QoS.ModeIconUserdefine_D, null, txt: (TextBlock)FindName("btn_mode_user0_txt"), GFColors.White);
            mode_buttons[AT_NET_MODE_TYPE.SMART] = new GFButton(name: "smart", img: (Image)FindName("btn_mode_smart"), img_original: GFImages.QoS.ModeIconSmart_N, img_toggle: GFImages.QoS.ModeIconSmart_D, null, txt: (TextBlock)FindName("btn_mode_smart_txt"), GFColors.White);
            mode_buttons[AT_NET_MODE_TYPE.AUTO] = new GFButton(name: "auto", img: (Image)FindName("btn_mode_auto"), img_original: GFImages.QoS.ModeIconAuto_N, img_toggle: GFImages.QoS.ModeIconAuto_D, null, txt: (TextBlock)FindName("btn_mode_auto_txt"), GFColors.White);
            foreach (var m in mode_buttons)
            {
                tab_mode.AddButton(m.Value);
                if (m.Key == GFConfig.Mode)
                {
                    tab_mode.Active(m.Value.name);
                }
            }

            tab_modegroup = new GFTab(ModegroupActiveCallback);
            tab_modegroup.AddButton(btn: new GFButton("auto", null, null, null, null, (TextBlock)FindName("btn_modegroup_auto_txt"), GFColors.White, GFColors.Red));
            tab_modegroup.AddButton(btn: new GFButton("manual", null, null, null, null, (TextBlock)FindName("btn_modegroup_manual_txt"), GFColors.White, GFColors.Red));
            // Reads the active_mode field as it stands after the mode tab above has been set up.
            if (active_mode == AT_NET_MODE_TYPE.AUTO || active_mode == AT_NET_MODE_TYPE.SMART)
            {
                tab_modegroup.Active("auto");
            }
            else
            {
                tab_modegroup.Active("manual");
            }

            tab_sort = new GFTab(null, SortClickCallback);
            tab_sort.AddButton(new GFButton(name: "name", img: (Image)FindName("btn_sort_name"), img_original: GFImages.QoS.SortIconName_N, img_toggle: GFImages.QoS.SortIconName_D, null, txt: (TextBlock)FindName("btn_sort_name_txt"), GFColors.White));
            tab_sort.AddButton(new GFButton(name: "priority", img: (Image)FindName("btn_sort_priority"), img_original: GFImages.QoS.SortIconPriority_N, img_toggle: GFImages.QoS.SortIconPriority_D, null, txt: (TextBlock)FindName("btn_sort_priority_txt"), GFColors.White));
            tab_sort.AddButton(new GFButton(name: "download", img: (Image)FindName("btn_sort_download"), img_original: GFImages.QoS.SortIconDownload_N, img_toggle: GFImages.QoS.SortIconDownload_D, null, txt: (TextBlock)FindName("btn_sort_download_txt"), GFColors.White));
            tab_sort.AddButton(new GFButton(name: "upload", img: (Image)FindName("btn_sort_upload"), img_original: GFImages.QoS.SortIconUpload_N, img_toggle: GFImages.QoS.SortIconUpload_D, null, txt: (TextBlock)FindName("btn_sort_upload_txt"), GFColors.White));
            tab_sort.Active("name");

            // Switch() is used instead of setting the state directly, presumably so the change
            // callback runs and SwitchChange enables the network layer and hides Mask3.
            if (!sw.Status)
            {
                sw.Switch();
            }

            (Application.Current as App).net_monitor.AddCallback("QoSPage", () =>
            {
                network_changed_notify = true;
            });

            timer.Interval = 200; //200ms
            timer.Tick += TimerTickEvent;
            timer.Start();
            TimerTickEvent(null, null);

            auto_timer.Interval = 3000; //3000ms
            auto_timer.Tick += AutoTimerTickEvent;
            auto_timer.Start();
            AutoTimerTickEvent(null, null);

            rule_timer.Interval = 10000; //10s
            rule_timer.Tick += RuleTimerTickEvent;
            rule_timer.Start();

            (Application.Current as App).culture_updater += (culture) =>
            {
                UpdateNetworkOptions();
                UpdateModeTitle();
            };
        }

        /// <summary>
        /// Rebuilds each group's route combo box from the interfaces that have a gateway. Each
        /// item's Tag is object[] { interface index, gateway address }, and index 0 means no fixed
        /// route. With no networks the only item reads network down. With one network the only item
        /// is its name. With more, an Auto item comes first, then one item per network.
        /// network_option_changable is false on every page while ItemsSource and SelectedIndex are
        /// rewritten, and is set to true again only after all pages are done.
        /// </summary>
        private void UpdateNetworkOptions()
        {
            GFNetworkInterfaceList networks = new GFNetworkInterfaceList(filter: GF_NETWORK_FILTER_TYPE.GATEWAY);

            {
                foreach (var page in QosPage.group_pages)
                {
                    page.Value.network_option_changable = false;
                }

                foreach (var group_page in QosPage.group_pages)
                {
                    List<ComboBoxItem> options = new List<ComboBoxItem>();
                    if (networks.Count() == 0)
                    {
                        options.Add(new ComboBoxItem { Content = this.FindResource("_s_network_down").ToString(), Tag = new object[] { 0, null } });
                    }
                    else if (networks.Count() == 1)
                    {
                        options.Add(new ComboBoxItem { Content = networks.Where(x => x.GatewayAddress.Length > 0).First().Name, Tag = new object[] { 0, null } });
                    }
                    else
                    {
                        options.Add(new ComboBoxItem
                        {
                            Content = this.FindResource("_s_priority_auto").ToString(),
                            Tag = new object[] { 0, null },
                        });
                        foreach (var net in networks.Where(x => x.GatewayAddress.Length > 0))
                        {
                            options.Add(new ComboBoxItem { Content = net.Name, Tag = new object[] { net.Index, net.GatewayAddress } });
                        }
                    }

                    // Clearing the selection before swapping ItemsSource keeps an old index from
                    // landing on an item in the new list.
                    group_page.Value.cbNetworkOptions.SelectedIndex = -1;
                    group_page.Value.cbNetworkOptions.ItemsSource = options;

                    // With zero or one network there is no choice to keep, so the group's route is
                    // reset to index 0 and the single item is selected.
                    if (networks.Count() <= 1)
                    {
                        group_page.Value.group.route.SetNetwork(index: 0);
                        group_page.Value.cbNetworkOptions.SelectedIndex = 0;
                        continue;
                    }

                    int group_net_index = group_page.Value.group.net_index;
                    if (group_net_index == 0)
                    {
                        group_page.Value.cbNetworkOptions.SelectedIndex = 0;
                    }
                    else
                    {
                        // The group's saved interface is gone, so the group falls back to Auto and
                        // its route is reset to index 0.
                        if (networks.Where(x => x.GatewayAddress.Length > 0 && x.Index == group_net_index).Count() <= 0)
                        {
                            group_page.Value.cbNetworkOptions.SelectedIndex = 0;
                            group_page.Value.group.route.SetNetwork(index: 0);
                            group_page.Value.cbNetworkOptions.SelectedIndex = 0;
                            continue;
                        }

                        // Example: networks with indices 3 and 7 give items Auto(0), net3(3),
                        // net7(7). A group whose net_index is 7 gets the third item selected.
                        foreach (ComboBoxItem cbItem in group_page.Value.cbNetworkOptions.Items)
                        {
                            if ((dynamic)((object[])cbItem.Tag)[0] == group_net_index)
                            {
                                group_page.Value.cbNetworkOptions.SelectedItem = cbItem;
                                break;
                            }
                        }
                    }
                }

                foreach (var page in QosPage.group_pages)
                {
                    page.Value.network_option_changable = true;
                }
            }
        }

        /// <summary>
        /// Runs every 200 ms. It keeps the mode tab in step with App.active_mode, which can change
        /// outside this page, and it updates each group's upload and download rates. Every third
        /// tick it refreshes the foreground window title and the per-group executable badges. If
        /// the network changed it also rebuilds the route options.
        /// </summary>
        private void TimerTickEvent(object sender, EventArgs e)
        {
            if (mode_buttons[((App)Application.Current).active_mode] != tab_mode.active)
            {
                tab_mode.Active(mode_buttons[((App)Application.Current).active_mode].name);
            }

            {
                foreach (var p in group_pages)
                {
                    // Bytes times 8, divided by 1024 twice, gives megabits on a 1024 base.
                    // Example: 262144 bytes gives 2097152 bits, which shows as 2.0.
                    p.Value.SetUpload(((double)p.Value.group.qos.GetByte(AT_NET_DIRECTION.SEND) * 8) / 1024 / 1024);
                    p.Value.SetDownload(((double)p.Value.group.qos.GetByte(AT_NET_DIRECTION.RECV) * 8) / 1024 / 1024);
                }
            }

            // The counter starts at 0, so the direct call from the constructor already fills the
            // title and badges. After that they update about every 600 ms.
            if (timer_tick_counter % 3 == 0)
            {
                tbForegroundWindow.Text = foreground_window_title ?? string.Empty;

                // Only executables with Visible set are counted. A group with no entry, or a count
                // of zero, has its badge hidden.
                badges.Clear();
                foreach (var exe_info in ATNetGroup.exe_infos)
                {
                    if (exe_info.Value.Visible == false)
                    {
                        continue;
                    }

                    if (badges.ContainsKey(exe_info.Value.group_type))
                    {
                        badges[exe_info.Value.group_type] = badges[exe_info.Value.group_type] + 1;
                    }
                    else
                    {
                        badges[exe_info.Value.group_type] = 1;
                    }
                }
                foreach (var group_page in group_pages)
                {
                    if (badges.ContainsKey(group_page.Key) == false || badges[group_page.Key] <= 0)
                    {
                        ((Border)group_page.Value.FindName("ExeBadge")).Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        ((Border)group_page.Value.FindName("ExeBadge")).Visibility = Visibility.Visible;
                        ((TextBlock)group_page.Value.FindName("ExeCount")).Text = badges[group_page.Key].ToString();
                    }

                }
            }

            // The flag is cleared before the rebuild, so a network change reported during the
            // rebuild is handled on the next tick.
            if (network_changed_notify)
            {
                network_changed_notify = false;
                UpdateNetworkOptions();
            }

            timer_tick_counter++;
        }

        /// <summary>
        /// Does nothing unless the app is in AUTO mode. If any visible executable belongs to the
        /// GAME group, the AUTO mode should use the GAMING policies, and otherwise the SMART
        /// policies. Policies are reloaded only when this result differs from auto_game_flag, and
        /// UpdateAutoMode then stores the new value.
        /// </summary>
        private void AutoTimerTickEvent(object sender, EventArgs e)
        {
            if (((App)Application.Current).active_mode != AT_NET_MODE_TYPE.AUTO) return;

            bool current_game_flag = false;
            foreach (var exe_info in ATNetGroup.exe_infos)
            {
                if (exe_info.Value.group_type != AT_NET_GROUP_TYPE.GAME || exe_info.Value.Visible == false) continue;
                current_game_flag = true; break;
            }

            if (current_game_flag != auto_game_flag)
            {
                UpdateAutoMode(current_game_flag ? AT_NET_MODE_TYPE.GAMING : AT_NET_MODE_TYPE.SMART);
                UpdateModeTitle();
            }
        }

        /// <summary>
        /// Leaves early only when the net filter is initialized and no pass rules exist. Otherwise
        /// it scans a snapshot array of the rules.
        /// </summary>
        private void RuleTimerTickEvent(object sender, EventArgs e)
        {
            if (((App)Application.Current).netfilter_initialized && ATNetRule.rule_pass.Count() <= 0) return;

            var rules = ATNetRule.rule_pass.Values.ToArray();

            List<uint> pids = new List<uint> { };
            for (int i = 0; i < rules.Count(); i++)
            {
                try
                {
                    // Process.GetProcessById throws ArgumentException when no process has the id.
                    // The catch is therefore the usual way an exited process lands in pids.
                    if (Process.GetProcessById((int)rules[i].processId) == null)
                    {
                        pids.Add(rules[i].processId);
                    }
                }
                catch
                {
                    pids.Add(rules[i].processId);
                    continue;
                }
            }
            // Rules are deleted only after the scan, and ATNetRule.Reset runs once, and only when
            // at least one rule was removed.
            if (pids.Count() <= 0) return;

            foreach (var p in pids)
            {
                ATNetRule.DelPass(p);
            }
            ATNetRule.Reset();
        }

        /// <summary>
        /// Wraps the group's page in a Frame inside a non-focusable ListViewItem and adds it to the
        /// end of AppGroups. The page is recorded in the static group_pages map and in group_items,
        /// and both use the group's type as key.
        /// </summary>
        private QosGroupPage AddGroupQoS(ATNetGroup group)
        {
            ListViewItem item = new ListViewItem()
            {
                Focusable = false
            };
            AppGroups.Items.Add(item);
            Frame frame = new Frame();

            //our pages that we created in the XAML editor
            QosGroupPage grp = new QosGroupPage(group);
            frame.Navigate(grp);
            item.Content = frame;

            group_pages.Add(group.type, grp);
            
            group_items.Add(new KeyValuePair<AT_NET_GROUP_TYPE, ListViewItem>(group.type, item));

            return grp;
        }

        /// <summary>
        /// Shows either the auto or the manual column at 220 px and collapses the other to 0. A
        /// button name other than these two changes nothing.
        /// </summary>
        private void ModegroupActiveCallback(GFButton button, bool status)
        {
            ColumnDefinition col_auto = (ColumnDefinition)FindName("col_auto");
            ColumnDefinition col_manual = (ColumnDefinition)FindName("col_manual");
            switch (button.name)
            {
                case "auto":
                    col_auto.Width = new GridLength(220, GridUnitType.Pixel);
                    col_manual.Width = new GridLength(0, GridUnitType.Pixel);
                    break;
                case "manual":
                    col_auto.Width = new GridLength(0, GridUnitType.Pixel);
                    col_manual.Width = new GridLength(220, GridUnitType.Pixel);
                    break;
            }
        }

        /// <summary>
        /// Used after a mode change, and List.Sort gives no fixed order for groups that compare
        /// equal. AppGroups is cleared and refilled so the ListView follows the new order of
        /// group_items.
        /// </summary>
        private void SortGroupByPriority()
        {
            group_items.Sort((pair1, pair2) =>
            {
                // Groups with speed limiting come first; priority orders groups alike in that.
                if (((App)Application.Current).net.events.groups[(int)pair1.Key].speed_enabled == ((App)Application.Current).net.events.groups[(int)pair2.Key].speed_enabled)
                {
                    return ((App)Application.Current).net.events.groups[(int)pair1.Key].priority.CompareTo(((App)Application.Current).net.events.groups[(int)pair2.Key].priority);
                }

                // The speed_enabled flags differ here, so the group with speed limiting sorts
                // first (-1).
                return ((App)Application.Current).net.events.groups[(int)pair1.Key].speed_enabled ? -1 : 1;
            });
            AppGroups.Items.Clear();
            foreach (var item in group_items)
            {
                AppGroups.Items.Add(item.Value);
            }
        }

        /// <summary>
        /// Maps the clicked button's name to a mode, applies it through App.ApplyMode and resorts
        /// the groups. A name missing from the map throws KeyNotFoundException.
        /// </summary>
        private void ModeActiveCallback(GFButton button, bool status)
        {
            var mode_map = new Dictionary<string, AT_NET_MODE_TYPE> {
                {"game",    AT_NET_MODE_TYPE.GAMING},
                {"media",   AT_NET_MODE_TYPE.MEDIA_STREAMING},
                {"sharing", AT_NET_MODE_TYPE.FILE_SHARING},
                {"user0",   AT_NET_MODE_TYPE.USER_0},
                {"smart",   AT_NET_MODE_TYPE.SMART},
                {"auto",   AT_NET_MODE_TYPE.AUTO},
            };
            ((App)Application.Current).ApplyMode(mode_map[button.name]);

            active_mode = mode_map[button.name];
            SortGroupByPriority();

            // AUTO starts from the SMART policies and relies on auto_timer to move to GAMING.
            // Mask2 covers the manual controls while AUTO is active. Any other mode stops auto
            // detection and reloads each group page from the newly applied mode.
            if (active_mode == AT_NET_MODE_TYPE.AUTO)
            {
                UpdateAutoMode(AT_NET_MODE_TYPE.SMART);
                Mask2.Visibility = Visibility.Visible;
                auto_timer.Start();
            }
            else
            {
                auto_timer.Stop();
                foreach (var group_page in group_pages)
                {
                    group_page.Value.Init();
                    group_page.Value.Refresh();
                }
                Mask2.Visibility = Visibility.Hidden;
            }

            UpdateModeTitle();
        }

        /// <summary>
        /// A click on the button that is already active flips sort_order. For example, the first
        /// click on "name" after startup sorts A to Z, and a second click sorts Z to A. A click on
        /// a different button keeps the current direction. Upload and download sort by each page's
        /// upload_max and download_max values.
        /// </summary>
        private void SortClickCallback(GFButton button)
        {
            string action = button.name;
            if (button.Active())
            {
                this.sort_order *= -1;
            }


            switch (action)
            {
                case "name":
                    {
                        group_items.Sort((pair1, pair2) =>
                        {
                            return sort_order * ((App)Application.Current).net.events.groups[(int)pair1.Key].group_name.CompareTo(((App)Application.Current).net.events.groups[(int)pair2.Key].group_name);
                        });
                    }
                    break;
                case "priority":
                    {
                        group_items.Sort((pair1, pair2) =>
                        {
                            // Groups with speed_enabled are placed after the others (before them
                            // when reversed). Priority orders the groups within each part.
                            if (((App)Application.Current).net.events.groups[(int)pair1.Key].speed_enabled && !((App)Application.Current).net.events.groups[(int)pair2.Key].speed_enabled)
                            {
                                return this.sort_order * 1;
                            }
                            else if (((App)Application.Current).net.events.groups[(int)pair2.Key].speed_enabled && !((App)Application.Current).net.events.groups[(int)pair1.Key].speed_enabled)
                            {
                                return this.sort_order * -1;
                            }

                            // pair2 is compared with pair1, so with sort_order at 1 the higher
                            // priority comes first within each part.
                            return sort_order * ((App)Application.Current).net.events.groups[(int)pair2.Key].priority.CompareTo(((App)Application.Current).net.events.groups[(int)pair1.Key].priority);
                        });
                    }
                    break;
                case "upload":
                    {
                        group_items.Sort((pair1, pair2) =>
                        {
                            return sort_order * group_pages[pair1.Key].upload_max.CompareTo(group_pages[pair2.Key].upload_max);
                        });

                    }
                    break;
                case "download":
                    {
                        group_items.Sort((pair1, pair2) =>
                        {
                            return sort_order * group_pages[pair1.Key].download_max.CompareTo(group_pages[pair2.Key].download_max);
                        });
                    }
                    break;
            }

            AppGroups.Items.Clear();
            foreach (var item in group_items)
            {
                AppGroups.Items.Add(item.Value);
            }
        }

        /// <summary>
        /// Clearing BrowseBack's gestures changes the static command for the whole application, so
        /// keyboard back gestures no longer navigate the hosting frame. The timer stopped by
        /// Page_Unloaded is started again. Calling culture_updater(null) runs the handler added in
        /// the constructor, which refreshes the network options and the title.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            NavigationCommands.BrowseBack.InputGestures.Clear();
            timer.Start();
            (Application.Current as App).culture_updater(null);
        }

        /// <summary>
        /// Resets the stored policy of the mode the app is running, not only of this page's
        /// active_mode field, which the local variable hides. The mode's rules are then reloaded
        /// from the database by mode_id and applied again, and every group page is reloaded.
        /// </summary>
        private void ResetButton_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            App app = (Application.Current as App);
            AT_NET_MODE_TYPE active_mode = app.active_mode;

            // Order matters: the database reset must come before GetMode and LoadModeRule, or the
            // old rules would be loaded again.
            app.db.ResetPolicy(active_mode);
            var mode = app.db.GetMode(active_mode);
            long mode_id = (long)mode["mode_id"];
            app.LoadModeRule(mode_id: mode_id, mode: app.modes[active_mode]);
            app.ApplyMode(active_mode);

            {
                foreach (var group_page in group_pages)
                {
                    group_page.Value.Init();
                    group_page.Value.Refresh();
                }
            }
        }

        /// <summary>
        /// Only the 200 ms UI timer stops. auto_timer and rule_timer keep running while the page is
        /// unloaded.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            this.timer.Stop();
        }

        /// <summary>
        /// Turns the network layer on or off to match the switch. Mask3 covers the page while
        /// filtering is off.
        /// </summary>
        private bool SwitchChange(GFSwitch sw, bool status)
        {
            ((App)Application.Current).net.IsEnabled = status;

            {
                (FindName("Mask3") as Grid).Visibility = status ? Visibility.Hidden : Visibility.Visible;
            }
            return true;
        }

        /// <summary>
        /// Copies the stored policies of mode_type, either GAMING or SMART, into the shared AUTO
        /// mode object for each group whose status is not 0. It then applies AUTO, so the app stays
        /// in AUTO mode while using the other mode's rules. Afterwards it reloads the group pages,
        /// resorts them and records which set is in force.
        /// </summary>
        private void UpdateAutoMode(AT_NET_MODE_TYPE mode_type)
        {
            App app = (Application.Current as App);
            ATNetMode mode = app.modes[AT_NET_MODE_TYPE.AUTO];

            foreach (var group in app.db.Tables["groups"])
            {
                if (!(group["status"] == 0))
                {
                    var group_type = (AT_NET_GROUP_TYPE)group["enum_id"];
                    var policy = app.db.GetPolicy(mode_type, group_type);

                    // The policy row's columns are cast straight to the enum and numeric types.
                    // "block" and "speed" become booleans by comparing them with 0.
                    mode.SetPolicy(group_type, (AT_NET_PRIORITY_TYPE)policy["priority"], (AT_NET_RULE_TYPE)policy["rule"], (ulong)policy["upload"], (ulong)policy["download"], (int)policy["net"]);
                    mode.SetBlock(group_type, (int)policy["block"] != 0);
                    mode.SetSpeed(group_type, (int)policy["speed"] != 0);
                }
            }

            app.ApplyMode(AT_NET_MODE_TYPE.AUTO);

            {
                foreach (var group_page in group_pages)
                {
                    group_page.Value.Init();
                    group_page.Value.Refresh();
                }
            }

            SortGroupByPriority();

            auto_game_flag = mode_type == AT_NET_MODE_TYPE.GAMING;
        }

        /// <summary>
        /// The title is the active mode button's text. In AUTO mode it gets " &gt; " and the text
        /// of the GAMING or SMART button added, depending on auto_game_flag.
        /// </summary>
        private void UpdateModeTitle()
        {
            tbTitle.Text = mode_buttons[active_mode].txt.Text;
            if (active_mode == AT_NET_MODE_TYPE.AUTO)
            {
                tbTitle.Text += " > " + mode_buttons[auto_game_flag ? AT_NET_MODE_TYPE.GAMING : AT_NET_MODE_TYPE.SMART].txt.Text;
            }
        }
    }
}
