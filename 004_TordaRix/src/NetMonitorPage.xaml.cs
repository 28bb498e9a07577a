using System.Windows.Controls;

namespace TordaRix
{
    /// <summary>
    /// The main window's network monitor tab: the per-group usage chart.
    /// </summary>
    public partial class NetMonitorPage : Page
    {
        public NetMonitorPage()
        {
            InitializeComponent();
            fUsage.Navigate(new UsagePage());
        }
    }
}
