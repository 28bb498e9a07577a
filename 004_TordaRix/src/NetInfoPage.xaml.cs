using System.Windows;
using System.Windows.Controls;

namespace TordaRix
{
    /// <summary>
    /// The main window's network information tab: the machine's adapters, refreshed when the
    /// network changes.
    /// </summary>
    public partial class NetInfoPage : Page
    {
        public NetInfoPage()
        {
            InitializeComponent();
            (Application.Current as App).net_monitor.AddCallback("NetInfoPage", () =>
            {
                Dispatcher.BeginInvoke(new System.Action(Update));
            });
        }

        void Update()
        {
            lvNetworks.ItemsSource = new GFNetworkInterfaceList(GF_NETWORK_FILTER_TYPE.ALL);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Update();
        }
    }
}
