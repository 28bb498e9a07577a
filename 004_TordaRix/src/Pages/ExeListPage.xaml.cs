using AT.Lib.Net;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TordaRix.Pages
{
    /// <summary>
    /// The programs seen on the network that belong to one group (set GroupType before showing);
    /// a double-click on one moves it to another group.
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
            lvExes.ItemsSource = ATNetGroup.exe_infos.Values.Where(x => x.group_type == GroupType).Select(x => new { x.name, x.path, info = x }).ToList();
        }

        private void lvExes_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (lvExes.SelectedItem == null) return;
            // The chosen program goes to another group, then the list shows what is left.
            new SetGroupWindow((ATNetExeInfo)((dynamic)lvExes.SelectedItem).info, false).ShowDialog();
            Page_Loaded(sender, e);
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            ((MainWindow)Application.Current.MainWindow).ShowQosPage();
        }
    }
}
