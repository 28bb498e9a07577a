/*
 * Shows and hides a busy indicator: Start makes the control and SpinnerBox visible and begins the
 * RotateSpinner storyboard as controllable, which Stop(this) needs to halt it before hiding both
 * again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace TordaRix.Controls
{
    public partial class GSpinner : UserControl
    {
        public GSpinner()
        {
            this.DataContext = this;
            InitializeComponent();
        }
        public void Start()
        {
            this.Visibility = Visibility.Visible;
            SpinnerBox.Visibility = Visibility.Visible;
            ((Storyboard)this.FindResource("RotateSpinner")).Begin(this, true);
        }
        public void Stop()
        {
            ((Storyboard)this.FindResource("RotateSpinner")).Stop(this);
            SpinnerBox.Visibility = Visibility.Hidden;
            this.Visibility = Visibility.Hidden;
        }
    }
}
