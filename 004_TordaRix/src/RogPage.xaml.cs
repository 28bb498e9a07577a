using System.Windows.Controls;
using TordaRix.Controls.BriveriaRouterControl;

namespace TordaRix
{
    /// <summary>
    /// The main window's router tab: the router list, or the Wi-Fi channels of one router.
    /// </summary>
    public partial class RogPage : Page
    {
        public RogPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A router's Wi-Fi button swaps the list for that router's Wi-Fi channel view.
        /// </summary>
        private void router_Click(object sender, BriveriaRouterEventArgs e)
        {
            if (e.Type != RouterEventType.WiFiButton)
            {
                return;
            }
            BriveriaWifi wifi = new BriveriaWifi();
            wifi.RouterInfo = e.RouterInfo;
            wifi.Click += wifi_Click;
            root.Children.Clear();
            root.Children.Add(wifi);
        }

        /// <summary>
        /// The back button returns to the router list; the switch button is handled by the view.
        /// </summary>
        private void wifi_Click(object sender, BriveriaWifiEventArgs e)
        {
            if (e.Type != BriveriaWifiEventType.BackButton)
            {
                return;
            }
            root.Children.Clear();
            root.Children.Add(router);
        }
    }
}
