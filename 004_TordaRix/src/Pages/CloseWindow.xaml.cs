using System.Windows;

namespace TordaRix.Pages
{
    /// <summary>
    /// Asks what closing the main window does (CloseMode 1 = tray, 2 = exit), remembers the
    /// answer and whether to ask again (CloseWindowSuppression), then does it.
    /// </summary>
    public partial class CloseWindow : Window
    {
        public CloseWindow()
        {
            InitializeComponent();
            rbTray.IsChecked = GFConfig.CloseMode == 1;
            rbExit.IsChecked = GFConfig.CloseMode == 2;
            cbSuppression.IsChecked = GFConfig.CloseWindowSuppression;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            GFConfig.CloseMode = rbExit.IsChecked == true ? 2 : 1;
            GFConfig.CloseWindowSuppression = cbSuppression.IsChecked == true;
            Close();
            if (GFConfig.CloseMode == 2)
            {
                Application.Current.Shutdown();
            }
            else
            {
                Application.Current.MainWindow.Visibility = Visibility.Hidden;
            }
        }
    }
}
