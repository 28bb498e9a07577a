using System.Windows;

namespace TordaRix.Pages
{
    /// <summary>
    /// A modal message with one button; the button closes it (IsCancel).
    /// </summary>
    public partial class MsgBoxWindow : Window
    {
        public MsgBoxWindow(string message)
        {
            InitializeComponent();
            tbContent.Text = message;
        }
    }
}
