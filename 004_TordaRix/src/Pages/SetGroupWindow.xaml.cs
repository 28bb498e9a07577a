using AT.Lib.Net;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace TordaRix.Pages
{
    /// <summary>
    /// Lets the user put a program into a group: one that could not be classified, or one moved
    /// from its group's list; the choice is saved in gf.db. With from_queue it goes on with the
    /// next program of new_exe_queue.
    /// </summary>
    public partial class SetGroupWindow : Window
    {
        public static Queue<ATNetExeInfo> new_exe_queue = new Queue<ATNetExeInfo>();
        public static int opened = 0;

        ATNetExeInfo info;
        bool from_queue;

        public SetGroupWindow(ATNetExeInfo info, bool from_queue)
        {
            InitializeComponent();
            opened++;
            this.from_queue = from_queue;

            App app = (App)Application.Current;
            foreach (var group in app.db.Tables["groups"])
            {
                if (group["hide"] != 0) continue;
                var item = new ComboBoxItem { Tag = (AT_NET_GROUP_TYPE)group["enum_id"] };
                item.SetResourceReference(ContentControl.ContentProperty, "_s_group_" + (int)group["enum_id"]);
                cbGroups.Items.Add(item);
            }
            cbGroups.SelectedIndex = 0;

            ShowExe(info);
        }

        /// <summary>
        /// Shows the given program, or the next queued one; false when there is none.
        /// </summary>
        bool ShowExe(ATNetExeInfo info)
        {
            if (info == null && from_queue && new_exe_queue.Count > 0)
            {
                info = new_exe_queue.Dequeue();
            }
            this.info = info;
            if (info == null) return false;
            tbName.Text = info.name;
            tbPath.Text = info.path;
            return true;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            var group_type = (AT_NET_GROUP_TYPE)((ComboBoxItem)cbGroups.SelectedItem).Tag;
            info.group_type = group_type;
            // A program gf.db holds already (its name is the key) moves to the group; a new one is added.
            var db = ((App)Application.Current).db;
            var exe = db.GetExe(info.name);
            if (exe != null)
            {
                exe["group_id"] = db.GetGroup(group_type)["group_id"];
                db.UpdateExe(exe);
            }
            else
            {
                db.NewExe(group_type, info.name, info.path);
            }
            Next();
        }

        private void btnSkip_Click(object sender, RoutedEventArgs e)
        {
            Next();
        }

        void Next()
        {
            if (!from_queue || !ShowExe(null)) Close();
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            opened--;
        }
    }
}
