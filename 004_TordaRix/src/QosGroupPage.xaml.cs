/*
 * Drives one QoS group panel. It shows the group's live upload and download rates as bars measured
 * against a limit or a peak, and lets the user edit the group's priority, network route, rate
 * limits, speed mode and block state. Refresh rebuilds the controls from the ATNetGroup's rule and
 * flags. SetUpload and SetDownload take rates in Mbps and call SetUploadMax/SetDownloadMax, which
 * track the peak and the pixels-per-Mbps ratio that size the bars. User edits reach the App
 * through its SetGroup* calls, while network_option_changable and the limit boxes' IsEnabled state
 * keep values written in code from being sent back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Newtonsoft.Json;
using ATNet = AT.Lib.Net;

using TordaRix.Pages;

namespace TordaRix
{
    /// <summary>
    /// QosGroupPage.xaml 的交互逻辑
    /// </summary>
    public partial class QosGroupPage : Page
    {
        /// <summary>
        /// Keys are the x:Name values of the priority combo items. SetPriorityOptions searches by
        /// value to pick an item, and GetPriorityOptionsValue looks up the selected item's Name to
        /// get the value back.
        /// </summary>
        public static Dictionary<string, ATNet.AT_NET_PRIORITY_TYPE> PriorityOptionList = new Dictionary<string, ATNet.AT_NET_PRIORITY_TYPE>
        {
            { "PriorityOptionHighest",  ATNet.AT_NET_PRIORITY_TYPE.HIGHEST},
            { "PriorityOptionHigh",     ATNet.AT_NET_PRIORITY_TYPE.HIGH},
            { "PriorityOptionMedium",   ATNet.AT_NET_PRIORITY_TYPE.MEDIUM},
            { "PriorityOptionLow",      ATNet.AT_NET_PRIORITY_TYPE.LOW},
            { "PriorityOptionLowest",   ATNet.AT_NET_PRIORITY_TYPE.LOWEST}
        };
        /// <summary>
        /// Usable bar width in pixels. Every ratio is this divided by a limit or a peak, so a rate
        /// equal to that limit or peak fills the whole bar.
        /// </summary>
        private int bar_len;
        public ATNet.ATNetGroup group;
        /// <summary>
        /// Guard for NetworkOptions_SelectionChanged. SetNetworkOptions sets it to false while it
        /// selects an item in code, so that selection is not sent to the App.
        /// </summary>
        public bool network_option_changable;
        public double upload;
        /// <summary>
        /// Pixels per Mbps for the upload bar and the peak marker. It is set to 0 whenever the
        /// value it would divide by is 0.
        /// </summary>
        public double upload_ratio;
        public double upload_limit; // 1~9999, .0~.9
        /// <summary>
        /// Highest upload rate since the last reset. The speed toggle and limit edits reset it to
        /// 0.
        /// </summary>
        public double upload_max;
        public double download;
        public double download_ratio;
        public double download_limit; // 1~9999, .0~.9
        public double download_max;
        private GFSwitch sw_speed;
        private GFSwitch sw_block;

        public QosGroupPage(ATNet.ATNetGroup group)
        {
            InitializeComponent();
            // The title resolves from a resource key built from the group type's numeric value, so
            // each type's title lives in its own resource.
            this.tbTitle.SetResourceReference(TextBlock.TextProperty, "_s_group_" + (int)(group.type));
            this.cbNetworkOptions.ItemsSource = new List<ComboBoxItem>();
            this.group = group;
            // For example, a width of 200 gives bar_len 195.
            this.bar_len = (int)ProgressBar.Width - 5;

            this.sw_speed = new GFSwitch("speed", ((Image)this.FindName("btn_speed")),
                               GFImages.QoS.Speed_D, GFImages.QoS.Speed_N);
            this.sw_speed.SetChangeCallback(this.SpeedChange);

            this.sw_block = new GFSwitch("stop", ((Image)this.FindName("btn_block")),
                                GFImages.QoS.Stop_D, GFImages.QoS.Stop_N);
            this.sw_block.SetChangeCallback(this.BlockChange);
            
            // The switches start from their own default Status, and toggling here brings each one
            // in line with the group's stored flags. Block is aligned before speed.
            if(this.sw_block.Status != group.block_enabled)
            {
                this.sw_block.Switch();
            }
            if(this.sw_speed.Status != group.speed_enabled)
            {
                this.sw_speed.Switch();
            }

            this.GroupIcon.Source = GFImages.group_icon_n[group.type];
            GFButton group_button = new GFButton("group", ((Image)this.FindName("GroupIcon")),
                                           GFImages.group_icon_n[group.type],
                                           GFImages.group_icon_d[group.type]);

            // The group type is written to the static ExeListPage.GroupType before the main
            // window's frame navigates to the shared list page.
            group_button.SetClickCallback(delegate (GFButton button)
            {
                TordaRix.Pages.ExeListPage.GroupType = group.type;
                if (page_exelist == null)
                {
                    page_exelist = new Pages.ExeListPage();
                }
                MainWindow mw = (MainWindow)App.Current.MainWindow;
                mw.fContent.Navigate(page_exelist);
            });

        }

        /// <summary>
        /// A single ExeListPage is shared by every QosGroupPage. It is created on the first icon
        /// click and reused after that.
        /// </summary>
        private static Pages.ExeListPage page_exelist = null;

        /// <summary>
        /// Re-enables every editing control and copies the group's flags into the switches.
        /// SpeedChange calls Refresh right after this, and Refresh disables whatever the rule and
        /// flags do not allow.
        /// </summary>
        public void Init()
        {
            if (this.group != null)
            {
                this.cbPriorityOptions.IsEnabled = true;
                this.cbNetworkOptions.IsEnabled = true;
                this.UploadLimit.IsEnabled = true;
                this.DownloadLimit.IsEnabled = true;
                this.sw_speed.IsEnabled = true;
                this.sw_block.IsEnabled = true;

                this.sw_speed.Status = group.speed_enabled;
                this.sw_block.Status = group.block_enabled;
            }
        }

        public void Refresh()
        {
            //speed and block 為group的特殊條件
            //1)speed 條件下,其他的group的speed 會被強制不啟動
            //2)block 條件下, 強制的關閉該group的speed
            //記錄page上還是保留speed的狀態
            if (this.group != null)
            {
                SetPriorityOptions(this.group.priority);
                SetNetworkOptions();
                // group.limit holds upload at [0] and download at [1]. Multiplying by 8 and
                // dividing by 1048576 gives Mbps, so 131072 becomes 1.0, the inverse of the
                // TextChanged conversion. The boxes are enabled before their text is set, so the
                // TextChanged handlers, which check IsEnabled, pass the value back to the App.
                if(this.group.rule == ATNet.AT_NET_RULE_TYPE.LIMIT)
                {
                    this.UploadLimit.IsEnabled = true;
                    this.DownloadLimit.IsEnabled = true;
                    SetUploadLimit((this.group.limit[0] * 8.0) / 1048576);
                    SetDownloadLimit((this.group.limit[1] * 8.0) / 1048576);
                }
                else
                {
                    // The boxes are disabled before 0 is written into them, so the TextChanged
                    // handlers do not send a zero limit to the App.
                    this.UploadLimit.IsEnabled = false;
                    this.DownloadLimit.IsEnabled = false;
                    SetUploadLimit(0);
                    SetDownloadLimit(0);
                }

                //block或speed的條件下不能修改選項,但bar要顯示
                if (group.block_enabled || group.speed_enabled)
                {
                    this.cbPriorityOptions.IsEnabled = false;
                    this.cbNetworkOptions.IsEnabled = false;
                    this.UploadLimit.IsEnabled = false;
                    this.DownloadLimit.IsEnabled = false;
                }

                //SpeedTest Case
                //1.啟動SpeedTest時, (QosGroup.group.speed_enabled = true)
                //2.停止SpeedTest時, (QosGroup.group.speed_enabled = false)

                //開啟時上下限調為0,是為了開啟測速時,limit的設定會被強制為0, 暫時性的

                this.sw_speed.IsEnabled = true;

                // Writing 0 while speed is on makes Limit_TextChanged replace the text with "∞".
                if (group.speed_enabled == true)
                {
                    SetUploadLimit(0);
                    SetDownloadLimit(0);
                }

                //block優先權較高, speed要為灰色
                if (group.block_enabled == true)
                {
                    this.sw_speed.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// The box shows the value rounded to two decimals, but the unrounded Mbps is stored. The
        /// box's TextChanged handler runs during the Text assignment, before upload_limit is
        /// updated.
        /// </summary>
        public void SetUploadLimit(double Mbps)
        {
            ((TextBox)this.FindName("UploadLimit")).Text = Math.Round(Mbps, 2).ToString();
            this.upload_limit = Mbps;
        }

        public void SetDownloadLimit(double Mbps)
        {
            ((TextBox)this.FindName("DownloadLimit")).Text = Math.Round(Mbps, 2).ToString();
            this.download_limit = Mbps;
        }

        /// <summary>
        /// In speed mode the peak only rises. Otherwise a lower reading is ignored only while the
        /// peak is below limit + 0.1. Once the peak has passed that, the next reading replaces it
        /// whether it is higher or lower.
        /// </summary>
        public void SetUploadMax(double Mbps)
        {
            if (this.group != null && this.group.speed_enabled)
            {
                if (Mbps < this.upload_max)
                {
                    return;
                }
            }
            else
            {
                if (this.upload_max < this.upload_limit + 0.1)
                {
                    if (Mbps < this.upload_max)
                    {
                        return;
                    }
                }
            }
            
            this.upload_max = Mbps;

            // In speed mode the scale is the peak itself, so the marker lands at the end of the
            // bar. For example, 195 / 20 = 9.75 px per Mbps, and 20 * 9.75 = 195.
            if (this.group != null && this.group.speed_enabled == true)
            {
                if (upload_max == 0)
                    upload_ratio = 0;
                else
                    this.upload_ratio = this.bar_len / this.upload_max;
                ((Image)this.FindName("UploadMax")).Margin = new Thickness((int)(this.upload_max * this.upload_ratio), 0, 0, 0);

            }
            else
            {
                // The ratio is rescaled to the limit only when the peak exceeds it; otherwise the
                // ratio set by UploadLimit_TextChanged stays. For example, with bar_len 195, limit
                // 10 and peak 12, the ratio is 19.5 and the marker sits at min(12, 10) * 19.5 =
                // 195.
                if (this.upload_max > this.upload_limit)
                {
                    if (upload_limit == 0)
                        upload_ratio = 0;
                    else
                        this.upload_ratio = this.bar_len / this.upload_limit;
                }
                ((Image)this.FindName("UploadMax")).Margin = new Thickness((int)(Math.Min(this.upload_max, this.upload_limit) * this.upload_ratio), 0, 0, 0);
            }
        }

        /// <summary>
        /// Download counterpart of SetUploadMax. Here a lower reading is ignored while the peak is
        /// at or below download_limit + 0.1.
        /// </summary>
        public void SetDownloadMax(double Mbps)
        {
            if (this.group != null && this.group.speed_enabled)
            {
                if (Mbps < this.download_max)
                {
                    return;
                }
            }
            else
            {
                if (this.download_max <= this.download_limit + 0.1)
                {
                    if (Mbps < this.download_max)
                    {
                        return;
                    }
                }
            }

            this.download_max = Mbps;

            if (this.group != null && this.group.speed_enabled == true)
            {
                this.download_max = Mbps;
                if (download_max == 0)
                    download_ratio = 0;
                else
                    this.download_ratio = this.bar_len / this.download_max;
                ((Image)this.FindName("DownloadMax")).Margin = new Thickness((int)(this.download_max * this.download_ratio), 0, 0, 0);
            }
            else
            {
                if (this.download_max > this.download_limit)
                {
                    if (download_limit == 0)
                        download_ratio = 0;
                    else
                        this.download_ratio = this.bar_len / this.download_limit;
                }
                ((Image)this.FindName("DownloadMax")).Margin = new Thickness((int)(Math.Min(this.download_max, this.download_limit) * this.download_ratio), 0, 0, 0);
            }
        }

        /// <summary>
        /// The peak and ratio are updated first, so the width uses the current scale. Outside speed
        /// mode the bar is capped at the limit: with limit 10 and ratio 19.5, a rate of 4 gives 78
        /// px and a rate of 15 gives 195 px.
        /// </summary>
        public void SetUpload(double Mbps)
        {
            this.upload = Mbps;
            this.SetUploadMax(Mbps);

            if (this.group != null && this.group.speed_enabled)
            {
                ((Image)this.FindName("Upload")).Width = (int)(Mbps * this.upload_ratio);
            }
            else
            {
                ((Image)this.FindName("Upload")).Width = (int)(Math.Min(Mbps, this.upload_limit) * this.upload_ratio);
            }
            ((Label)this.FindName("UploadInfo")).Content = Math.Round(this.upload, 2).ToString() + " / " + Math.Round(this.upload_max, 2).ToString();
        }

        /// <summary>
        /// Download counterpart of SetUpload. The label shows "rate / peak", each rounded to two
        /// decimals.
        /// </summary>
        public void SetDownload(double Mbps)
        {
            this.download = Mbps;
            this.SetDownloadMax(Mbps);

            if (this.group != null && this.group.speed_enabled)
            {
                ((Image)this.FindName("Download")).Width = (int)(Mbps * this.download_ratio);
            }
            else
            {
                ((Image)this.FindName("Download")).Width = (int)(Math.Min(Mbps, this.download_limit) * this.download_ratio);
            }
            ((Label)this.FindName("DownloadInfo")).Content = Math.Round(this.download, 2).ToString() + " / " + Math.Round(this.download_max, 2).ToString();
        }

        public void SetPriorityOptions(ATNet.AT_NET_PRIORITY_TYPE priority_type)
        {

            this.cbPriorityOptions.IsEnabled = true;
            // Reverse lookup by value. It returns the first key that maps to this priority.
            String name = PriorityOptionList.FirstOrDefault(x => x.Value == priority_type).Key;
            this.cbPriorityOptions.SelectedItem = this.FindName(name) as ComboBoxItem;
            //下拉式選單只在priority/limit規則下才會Enable, 在其他規則下要Disable
            this.cbPriorityOptions.IsEnabled = (this.group.rule == AT.Lib.Net.AT_NET_RULE_TYPE.ALLOW ||
                                            this.group.rule == AT.Lib.Net.AT_NET_RULE_TYPE.LIMIT);
            // PriorityOptions_SelectionChanged ignores index -1, so clearing the selection here
            // sends nothing to the App.
            if (this.cbPriorityOptions.IsEnabled == false)
            {
                //不能選擇時,下拉式選單要設定空值
                this.cbPriorityOptions.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Needs a selected item whose Name is a key of PriorityOptionList. With nothing selected,
        /// the cast gives null and reading Name throws.
        /// </summary>
        public ATNet.AT_NET_PRIORITY_TYPE GetPriorityOptionsValue()
        {
            return PriorityOptionList[((ComboBoxItem)this.cbPriorityOptions.SelectedItem).Name];
        }

        /// <summary>
        /// Selects the item whose tag matches group.net_index and sets the group's route from that
        /// tag. A net_index of 0, or no match, falls back to item 0 with route (0, null).
        /// </summary>
        public void SetNetworkOptions()
        {
            this.cbNetworkOptions.IsEnabled = (this.group.rule == AT.Lib.Net.AT_NET_RULE_TYPE.ALLOW ||
                                            this.group.rule == AT.Lib.Net.AT_NET_RULE_TYPE.LIMIT);
            network_option_changable = false;
            if (this.group.net_index != 0)
            {
                foreach(object obj in this.cbNetworkOptions.Items)
                {
                    // Each item's Tag is a dynamic[] holding the network index at [0] and the
                    // second route argument at [1]. The comparison with net_index is resolved at
                    // run time.
                    dynamic[] tag = (dynamic[])(obj as ComboBoxItem).Tag;

                    if (tag[0] == this.group.net_index)
                    {
                        this.cbNetworkOptions.SelectedItem = obj;
                        this.group.route.SetNetwork(tag[0], tag[1]);
                        network_option_changable = true;
                        return;
                    }
                }
            }
            this.group.route.SetNetwork(0, null);
            this.cbNetworkOptions.SelectedIndex = 0;
            network_option_changable = true;
        }

        private bool SpeedChange(GFSwitch sw, bool status)
        {
            App app = (App)App.Current;
            // In these four modes only one group may have speed on. Every other page that has it
            // on is switched off through the App, its peaks and bars are zeroed, and Init then
            // Refresh rebuild its controls.
            if (app.active_mode == ATNet.AT_NET_MODE_TYPE.SMART ||
                app.active_mode == ATNet.AT_NET_MODE_TYPE.GAMING ||
                app.active_mode == ATNet.AT_NET_MODE_TYPE.USER_0 ||
                app.active_mode == ATNet.AT_NET_MODE_TYPE.FILE_SHARING
                )
            {
                ATNet.AT_NET_GROUP_TYPE[] group_types =
                {
                        ATNet.AT_NET_GROUP_TYPE.GAME,
                        ATNet.AT_NET_GROUP_TYPE.STREAM,
                        ATNet.AT_NET_GROUP_TYPE.WEB,
                        ATNet.AT_NET_GROUP_TYPE.PASS,
                        ATNet.AT_NET_GROUP_TYPE.FILETRANSFER,
                        ATNet.AT_NET_GROUP_TYPE.OTHERS,
                        ATNet.AT_NET_GROUP_TYPE.FILETRANSFER
                };
                foreach (ATNet.AT_NET_GROUP_TYPE type in group_types)
                {
                    foreach(KeyValuePair<ATNet.AT_NET_GROUP_TYPE, QosGroupPage> kvp in QosPage.group_pages)
                    {
                        QosGroupPage page = kvp.Value;
                        // The type check skips this page, and the flag check skips pages whose
                        // speed is already off.
                        if(page.group.type != group.type && page.group.speed_enabled)
                        {
                            app.SetGroupSpeed(page.group.type, false);
                            page.upload_max = 0;
                            page.download_max = 0;
                            page.SetUpload(page.upload_max);
                            page.SetDownload(page.download_max);
                            page.Init();
                            page.Refresh();
                        }
                    }
                }
            }
            // The App gets the new state before the bars are reset, so Refresh reads the group
            // flags after the change.
            app.SetGroupSpeed(this.group.type, status);

            //0)speed 啟動或關閉: 目前的upload_max 和 download_max的紀錄不改變
            //1)目前的bar 都設為0, 則UploadInfo.Content/DownloadInfo.Content也顯示為0
            //2)Restore的值在UpdateUploadRate()/UpdateDownloadRate()更新
            this.upload_max = 0;
            // Both peaks are zeroed before SetUpload(0)/SetDownload(0) so that SetUploadMax's
            // guard against lower readings does not keep the old peak. Bars, markers and labels
            // then restart from 0.
            this.download_max = 0;
            this.SetUpload(this.upload_max);
            this.SetDownload(this.download_max);
            this.Refresh();

            return true;
        }

        /// <summary>
        /// When blocking starts, the speed switch is toggled off first. The App is then told, and
        /// Refresh greys out the speed switch while block is on.
        /// </summary>
        private bool BlockChange(GFSwitch sw, bool status)
        {
            if (status)
            {
                if (this.sw_speed.Status)
                {
                    this.sw_speed.Switch();
                }
            }
            App app = (App)App.Current;
            app.SetGroupBlock(this.group.type, status);
            this.Refresh();

            return true;
        }

        private void PriorityOptions_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An index of -1 means a cleared selection, such as SetPriorityOptions sets for rules
            // other than ALLOW and LIMIT.
            if ((sender as ComboBox).SelectedIndex >= 0)
            {
                App app = (App)App.Current;

                app.SetGroupPriority(this.group.type, this.GetPriorityOptionsValue());
            }
        }

        private void NetworkOptions_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.network_option_changable == false)
            {
                return;
            }
            ComboBox cb = sender as ComboBox;
            dynamic[] data = (dynamic[])(cb.SelectedItem as ComboBoxItem).Tag;
            // Reselecting the network already stored in the group sends nothing. Item 0 is the
            // default route, sent to the App as index 0 with a null second route argument.
            if (data[0] == this.group.net_index)
            {
                return;
            }
            if (cb.SelectedIndex == 0)
            {
                this.group.route.SetNetwork(0, null);
                App app = (App)(Application.Current);
                app.SetGroupNetwork(this.group.type, 0);
            }
            else
            {
                if (cb.SelectedItem != null)
                {
                    App app = (App)(Application.Current);
                    app.SetGroupNetwork(this.group.type, data[0]);
                    this.group.route.SetNetwork(data[0], data[1]);
                }
            }
        }

        private void UploadLimit_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A false result means the text was rejected and restored, so the ratio, peak and App
            // setting stay as they were.
            if (Limit_TextChanged(sender as TextBox, ref this.upload_limit) == false)
            {
                return;
            }
            // A new limit rescales the bar: 195 / 10 = 19.5 px per Mbps, and a limit of 0 gives
            // ratio 0. The peak is then reset and the bar redrawn from 0.
            this.upload_ratio = upload_limit == 0 ?  0 : this.bar_len / this.upload_limit;
            this.upload_max = 0;
            this.SetUpload(this.upload_max);

            // The limit is sent only while the box is enabled, so values Refresh writes into a
            // disabled box stay local. The App receives (Mbps / 8) * 1024 * 1024, so 10 becomes
            // 1310720.
            if (this.group != null && this.UploadLimit.IsEnabled)
            {
                App app = (App)(Application.Current);
                app.SetGroupUpload(this.group.type, (ulong)((this.upload_limit / 8.0) * 1024 * 1024));
            }
        }

        /// <summary>
        /// Download counterpart of UploadLimit_TextChanged. It uses the same ratio and conversion
        /// and the same check on the box being enabled.
        /// </summary>
        private void DownloadLimit_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Limit_TextChanged(sender as TextBox, ref this.download_limit) == false)
            {
                return;
            }
            this.download_ratio = download_limit == 0 ? 0 : this.bar_len / this.download_limit;
            this.download_max = 0;
            this.SetDownload(this.download_max);

            if (this.group != null && this.DownloadLimit.IsEnabled)
            {
                App app = (App)(Application.Current);
                app.SetGroupDownload(this.group.type, (ulong)((this.download_limit / 8.0) * 1024 * 1024));
            }
        }

        /// <summary>
        /// Parses the box text into limit and returns true when limit was updated. In speed mode,
        /// "0" or "∞" displays "∞" and stores 0. Otherwise the text must be one to four digits,
        /// optionally followed by a dot and at most one digit: "12", "12." and "12.5" pass, while
        /// "12.55", "10000" and "" fail.
        /// </summary>
        private bool Limit_TextChanged(TextBox txt, ref double limit)
        {
            string str = txt.Text.Trim();
            if (this.group != null && this.group.speed_enabled)
            {
                if (str == "0" || str == "∞")
                {
                    txt.Text = "∞";
                    limit = 0;
                    return true;
                }
            }
            Regex regex = new Regex(@"^[0-9]{1,4}(\.|\.\d{1,1})?$");
            if (!regex.IsMatch(str))
            {
                // Rejected text is replaced by the current limit and selected, so the next
                // keystroke overwrites it.
                txt.Text = limit.ToString();
                txt.SelectAll();
                return false;
            }
            try
            {
                limit = float.Parse(str);
                return true;
            }
            catch
            {
                txt.Text = limit.ToString();
                txt.SelectAll();
                return false;
            }
        }

        /// <summary>
        /// Filters keystrokes before they reach the box. When the box is empty, shows "∞", or holds
        /// digits ending in one dot, only digits are accepted, so a dot cannot come first or twice.
        /// Otherwise the first typed character only has to be a digit or a dot, and the full check
        /// is left to Limit_TextChanged.
        /// </summary>
        private void Number_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string text = (sender as TextBox).Text.Trim();
            if ((text == "") || (text == "∞") || (new Regex(@"^[0-9]+\.{1,1}$").IsMatch(text)))
            {
                e.Handled = new Regex("[^0-9]").IsMatch(e.Text);
            }
            else
            {
                e.Handled = new Regex(@"^[^0-9\.]").IsMatch(e.Text);
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // BrowseBack is a static WPF command, so clearing its input gestures removes its key
            // bindings for the whole application, not just this page.
            NavigationCommands.BrowseBack.InputGestures.Clear();
            Refresh();
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
