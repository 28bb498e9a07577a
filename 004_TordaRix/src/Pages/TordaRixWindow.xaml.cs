using System.Windows;
using TordaRix.Controls.BriveriaRouterControl;

namespace TordaRix.Pages
{
    /// <summary>
    /// The game boost window of a router: its model, address, mode and game boost state, bound to
    /// the router info, which raises its changes.
    /// </summary>
    public partial class TordaRixWindow : Window
    {
        public TordaRixWindow(BriveriaRouterInfo router_info)
        {
            this.DataContext = router_info;
            InitializeComponent();
        }
    }
}
