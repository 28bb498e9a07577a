using System.Windows.Controls;

namespace TordaRix
{
    /// <summary>
    /// The main window's router tab.
    /// </summary>
    public partial class RogPage : Page
    {
        public RogPage()
        {
            InitializeComponent();
        }
    }
}
