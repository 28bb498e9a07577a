using AT.Lib.Net;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TordaRix.Pages
{
    /// <summary>
    /// The programs seen on the network that belong to one group (set GroupType before showing).
    /// </summary>
    public partial class ExeListPage : Page
    {
        public static AT_NET_GROUP_TYPE GroupType { get; set; }

        public ExeListPage()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            tbTitle.SetResourceReference(TextBlock.TextProperty, "_s_group_" + (int)GroupType);
            lvExes.ItemsSource = ATNetGroup.exe_infos.Values.Where(x => x.group_type == GroupType).Select(x => new { x.name, x.path }).ToList();
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            ((MainWindow)Application.Current.MainWindow).ShowQosPage();
        }
    }
}
