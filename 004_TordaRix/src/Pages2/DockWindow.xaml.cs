using System.Windows;

namespace TordaRix.Pages2
{
    /// <summary>
    /// The outline shown where the small window will dock while it is dragged.
    /// </summary>
    public partial class DockWindow : Window
    {
        public DockWindow()
        {
            InitializeComponent();
        }
    }
}
