/*
 * Loads the current GFConfig values into the controls when built and writes them back only on OK,
 * so Cancel or closing the window drops any edits. A language change also switches the culture and
 * refreshes the tray menu and the views hooked to culture_updater.
 */
using System.Globalization;
using System.Windows;

namespace TordaRix.Pages
{
    /// <summary>
    /// The settings in gf.ini: language, online lookup, error reports and what closing the main
    /// window does.
    /// </summary>
    public partial class SettingsWindow : Window
    {
        CulturesHelper cultures = new CulturesHelper();

        public SettingsWindow()
        {
            InitializeComponent();
            cbLanguage.ItemsSource = CulturesHelper.Languages;
            cbLanguage.SelectedItem = GFConfig.Lang;
            cbOnlineQuery.IsChecked = GFConfig.OnlineQuery;
            cbErrorReport.IsChecked = GFConfig.ErrorReport;
            // The box asks whether to prompt, so it shows the inverse of the stored suppression
            // flag, and OK inverts it back.
            cbCloseAsk.IsChecked = !GFConfig.CloseWindowSuppression;
            rbCloseTray.IsChecked = GFConfig.CloseMode == 1;
            rbCloseExit.IsChecked = GFConfig.CloseMode == 2;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            GFConfig.OnlineQuery = cbOnlineQuery.IsChecked == true;
            GFConfig.ErrorReport = cbErrorReport.IsChecked == true;
            GFConfig.CloseWindowSuppression = cbCloseAsk.IsChecked != true;
            // Exit maps to 2; anything else, even neither button checked, maps to tray mode 1.
            GFConfig.CloseMode = rbCloseExit.IsChecked == true ? 2 : 1;

            var culture = cbLanguage.SelectedItem as CultureInfo;
            // Runs only on a real switch: an empty selection or the current language skips the
            // culture change and the refreshes.
            if (culture != null && !culture.Equals(GFConfig.Lang))
            {
                cultures.Change(culture);
                App app = (App)Application.Current;
                app.notifyicon.Update();
                app.culture_updater(culture);
            }
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            // The tray item is disabled while this window is open.
            ((App)Application.Current).notifyicon.item_settings.Enabled = true;
        }
    }
}
