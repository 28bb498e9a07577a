/*
 * Builds one radio button per entry of mode_names, labelled from dynamic resources, and turns a
 * check into App.ApplyMode. Page_Loaded checks the button of App.active_mode so the page matches
 * the current mode.
 */
using AT.Lib.Net;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TordaRix.Pages2
{
    /// <summary>
    /// The small window's mode tab: one choice per QoS mode; choosing one applies it.
    /// </summary>
    public partial class ModePage : Page
    {
        /// <summary>
        /// Only modes listed here get a button; an active mode missing from this table leaves no
        /// button checked in Page_Loaded.
        /// </summary>
        Dictionary<AT_NET_MODE_TYPE, string> mode_names = new Dictionary<AT_NET_MODE_TYPE, string>
        {
            { AT_NET_MODE_TYPE.AUTO, "_s_profile_auto" },
            { AT_NET_MODE_TYPE.SMART, "_s_profile_smart" },
            { AT_NET_MODE_TYPE.GAMING, "_s_profile_game" },
            { AT_NET_MODE_TYPE.MEDIA_STREAMING, "_s_profile_media" },
            { AT_NET_MODE_TYPE.FILE_SHARING, "_s_profile_file" },
            { AT_NET_MODE_TYPE.USER_0, "_s_profile_user" },
        };
        Dictionary<AT_NET_MODE_TYPE, RadioButton> buttons = new Dictionary<AT_NET_MODE_TYPE, RadioButton>();

        public ModePage()
        {
            InitializeComponent();
            foreach (var m in mode_names)
            {
                // The shared GroupName makes the buttons exclude each other, and Tag carries the
                // mode back to Mode_Checked.
                var rb = new RadioButton { GroupName = "Mode", Margin = new Thickness(3), Tag = m.Key };
                rb.SetResourceReference(ContentControl.ContentProperty, m.Value);
                rb.Checked += Mode_Checked;
                buttons[m.Key] = rb;
                spModes.Children.Add(rb);
            }
        }

        private void Mode_Checked(object sender, RoutedEventArgs e)
        {
            var mode = (AT_NET_MODE_TYPE)((RadioButton)sender).Tag;
            App app = (App)Application.Current;
            // A check from Page_Loaded selects the mode already active, so this test keeps showing
            // the page from applying that mode again.
            if (mode != app.active_mode)
            {
                app.ApplyMode(mode);
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            NavigationCommands.BrowseBack.InputGestures.Clear();
            // The mode may have changed elsewhere since the page was last shown.
            RadioButton rb;
            if (buttons.TryGetValue(((App)Application.Current).active_mode, out rb)) rb.IsChecked = true;
        }
    }
}
