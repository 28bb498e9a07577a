/*
 * Hosts a compact window with four text tabs that switch a frame between the total, NIC, app and
 * mode pages, plus title-bar buttons to hide it or return to the main window. The pages live in
 * static fields, created on first selection and reused by later windows, which is why OnClosed
 * empties the frame. Dragging the title bar shows a DockWindow that tracks which half of the work
 * area the window is in, and on release the window jumps to that corner.
 */
using C1.WPF;
using TordaRix.Pages;
using GameTurbo.Helpers;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace TordaRix.Pages2
{
    public partial class SmallWindow : Window
    {
        public SmallWindow()
        {
            InitializeComponent();

            new GFButton("WinClose", (Image)FindName("WinClose"), GFImages.Windows.Close_N, GFImages.Windows.Close_D);
            new GFButton("WinResize", (Image)FindName("WinResize"), GFImages.Windows.ResizeBig_N, GFImages.Windows.ResizeBig_D);

            // Selects the total tab at startup; null event args are fine since the handler reads
            // only sender, and tab_active is still null so no tab is grayed.
            tab_MouseLeftButtonUp(FindName("tab_total"), null);
        }
        void WinClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only hides the window, so it keeps its state and App.small_win still refers to it.
            this.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Drops App's reference to this window before closing it, then has App show the main
        /// window.
        /// </summary>
        public void WinResize_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (Application.Current as App).small_win = null;
            this.Close();
            (Application.Current as App).ShowMainWindow();
        }
        protected override void OnClosed(EventArgs e)
        {
            // The pages are static: the frame lets go of the one it shows, so the next small
            // window can host it.
            fContent.Content = null;
            base.OnClosed(e);
        }
        private void tab_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBlock tab = sender as TextBlock;
            if (tab.Name == tab_active)
            {
                return;
            }

            tab.Foreground = GFColors.Red;
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Hand;
        }
        private void tab_MouseLeave(object sender, MouseEventArgs e)
        {
            // The cursor is reset for every tab, including the active one, for which MouseEnter
            // never set the hand.
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;

            TextBlock tab = sender as TextBlock;
            if (tab.Name == tab_active)
            {
                return;
            }

            tab.Foreground = GFColors.Gray;
        }
        string tab_active = null;
        /// <summary>
        /// Static, so all SmallWindow instances share the same page objects; each is built on first
        /// selection.
        /// </summary>
        static TotalPage page_total = null;
        static NicPage page_nic = null;
        static AppPage page_app = null;
        static ModePage page_mode = null;
        private void tab_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TextBlock tab = sender as TextBlock;
            if (tab.Name == tab_active)
            {
                return;
            }

            if (tab_active != null)
            {
                (FindName(tab_active) as TextBlock).Foreground = GFColors.Gray;
            }
            tab.Foreground = GFColors.Red;

            // A tab name not in this switch still turns red and becomes active but leaves the
            // frame unchanged.
            switch (tab.Name)
            {
                case "tab_total":
                    {
                        page_total = page_total ?? new TotalPage();
                        fContent.Navigate(page_total);
                        break;
                    }
                case "tab_nic":
                    {
                        page_nic = page_nic ?? new NicPage();
                        fContent.Navigate(page_nic);
                        break;
                    }
                case "tab_program":
                    {
                        page_app = page_app ?? new AppPage();
                        fContent.Navigate(page_app);
                        break;
                    }
                case "tab_mode":
                    {
                        page_mode = page_mode ?? new ModePage();
                        fContent.Navigate(page_mode);
                        break;
                    }
            }

            tab_active = tab.Name;
        }
        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // While dragging, the dock window shows where the window will snap; on release the
            // window moves there.
            dock_win = new DockWindow { Width = this.ActualWidth, Height = this.ActualHeight, Top = this.Top, Left = this.Left };
            dock_win.Show();
            // DragMove blocks until the button is released; meanwhile Window_LocationChanged moves
            // dock_win to the snap corner.
            this.DragMove();
            this.Top = dock_win.Top;
            this.Left = dock_win.Left;
            dock_win.Close();
            dock_win = null;
        }
        private void Window_LocationChanged(object sender, EventArgs e)
        {
            if (dock_win != null)
            {
                // Snaps to whichever half the window's top-left lies in: with a work area bottom
                // of 1040, Height 300 and Top 600, 600 > 520 so the dock Top becomes 740.
                dock_win.Top = this.Top > work_area.Bottom / 2 ? work_area.Bottom - this.Height : work_area.Top;
                dock_win.Left = this.Left > work_area.Right / 2 ? work_area.Right - this.Width : work_area.Left;
            }
        }
        /// <summary>
        /// Read once when the window is created.
        /// </summary>
        Rect work_area = SystemParameters.WorkArea;
        DockWindow dock_win;
    }
}
