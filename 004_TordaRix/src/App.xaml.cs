using AT.Lib;
using AT.Lib.Core;
using AT.Lib.Net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using TordaRix.Pages2;

namespace TordaRix
{
    /// <summary>
    /// The start: settings, language, database, QoS engine, tray icon and main window.
    /// Command line: /tray starts in the tray, /small in the compact window.
    /// </summary>
    public partial class App : Application
    {
        public bool shutdown = false;
        public bool netfilter_initialized = false;
        public SmallWindow small_win = null;
        public GFNotifyIcon notifyicon;
        public GFDB db;
        public AT_NET_MODE_TYPE active_mode;
        /// <summary>
        /// 1 starts in the tray, 2 in the compact window; anything else shows the main window.
        /// </summary>
        public int start_window = 0;
        public ATNetCore net;
        public ATProcessManager process_manager = new ATProcessManager();
        public GFNetworkMonitor net_monitor = new GFNetworkMonitor();
        /// <summary>
        /// Pages add their handlers; called after the language changes (and by pages on load).
        /// </summary>
        public Action<CultureInfo> culture_updater = (culture) => { };
        public Dictionary<AT_NET_MODE_TYPE, ATNetMode> modes = new Dictionary<AT_NET_MODE_TYPE, ATNetMode>();

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            foreach (var arg in e.Args)
            {
                if (arg == "/tray") start_window = 1;
                if (arg == "/small") start_window = 2;
            }

            // The strings must be there first: GFConfig's mode setter reads _s_profile_*.
            new CulturesHelper();
            GFConfig.Init();

            // One instance per user: a second start asks the running one to show its window.
            int pid = Process.GetCurrentProcess().Id;
            if (GFConfig.PID > 0 && GFConfig.PID != pid)
            {
                GFFileWatcher.Signal(start_window == 2 ? "opensmallwin" : "openfullwin");
                shutdown = true;
                Shutdown();
                return;
            }
            GFConfig.PID = pid;

            db = new GFDB();
            GFRDB.url = db.Tables["conf"].Where(c => c["name"] == "rdb_url").Select(c => (string)c["value"]).FirstOrDefault();

            foreach (var mode in db.Tables["modes"])
            {
                var mode_type = (AT_NET_MODE_TYPE)mode["enum_id"];
                modes[mode_type] = new ATNetMode();
                LoadModeRule(mode_id: (long)mode["mode_id"], mode: modes[mode_type]);
            }

            net = new ATNetCore();
            foreach (var group in db.Tables["groups"])
            {
                foreach (var corp in db.GetCorps((long)group["group_id"]))
                {
                    net.events.groups[(int)group["enum_id"]].AddCorp((string)corp["name"]);
                }
                foreach (var ip in db.Tables["ips"].Where(row => row["group_id"] == group["group_id"]))
                {
                    net.events.groups[(int)group["enum_id"]].AddIP((string)ip["ip"]);
                }
            }
            netfilter_initialized = net.Start();
            ApplyMode(GFConfig.Mode);

            // Smart mode's foreground program: shown on the QoS page, its packets skip the priority queue.
            process_manager.ForegroundWindowChanged += (process) =>
            {
                QosPage.foreground_window_title = process.MainWindowTitle;
                string name = process.ProcessName;
                try
                {
                    name = System.IO.Path.GetFileName(process.MainModule.FileName);
                }
                catch { } // as ATNetEvents names a program whose path it cannot read
                ATNetExeInfo.foreground_name = name;
            };
            process_manager.Start();

            notifyicon = new GFNotifyIcon();
            MainWindow = new MainWindow();
            if (!shutdown && netfilter_initialized)
            {
                MainWindow.Show();
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (notifyicon != null) notifyicon.Visible = false;
            process_manager.Stop();
            if (netfilter_initialized) net.Stop();
            base.OnExit(e);
        }

        public void ShowMainWindow()
        {
            MainWindow.Visibility = Visibility.Visible;
            MainWindow.ShowInTaskbar = true;
            MainWindow.WindowState = WindowState.Normal;
            MainWindow.Activate();
        }

        /// <summary>
        /// Reads a mode's policies from the database into the mode.
        /// </summary>
        public void LoadModeRule(long mode_id, ATNetMode mode)
        {
            foreach (var group in db.Tables["groups"])
            {
                var group_type = (AT_NET_GROUP_TYPE)group["enum_id"];
                var policy = db.GetPolicy(mode_id, (long)group["group_id"]);
                mode.SetPolicy(group_type, (AT_NET_PRIORITY_TYPE)policy["priority"], (AT_NET_RULE_TYPE)policy["rule"], (ulong)policy["upload"], (ulong)policy["download"], (int)policy["net"]);
                mode.SetBlock(group_type, (int)policy["block"] != 0);
                mode.SetSpeed(group_type, (int)policy["speed"] != 0);
            }
        }

        /// <summary>
        /// Gives every group the mode's policies and stores the mode; the gaming center is told
        /// when the mode changes. Modes the database does not hold are ignored.
        /// </summary>
        public void ApplyMode(AT_NET_MODE_TYPE mode)
        {
            // Signals (setmode_N) arrive on the file watcher's thread.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => ApplyMode(mode));
                return;
            }
            if (!modes.ContainsKey(mode)) return;
            bool changed = mode != active_mode;
            active_mode = mode;
            foreach (var group in net.events.groups)
            {
                modes[mode].Apply(group);
            }
            if (changed)
            {
                GFConfig.Mode = mode;
                ATProcess.Execute("gcnotify.exe", "/modechange");
            }
        }

        /// <summary>
        /// Stores one field of a group's policy in the active mode and applies it.
        /// </summary>
        void SetGroupPolicy(AT_NET_GROUP_TYPE group_type, string field, long value)
        {
            db.UpdatePolicy(active_mode, group_type, field, value);
            LoadModeRule(mode_id: (long)db.GetMode(active_mode)["mode_id"], mode: modes[active_mode]);
            modes[active_mode].Apply(net.events.groups[(int)group_type]);
        }

        public void SetGroupSpeed(AT_NET_GROUP_TYPE group_type, bool status)
        {
            SetGroupPolicy(group_type, "speed", status ? 1 : 0);
        }

        public void SetGroupBlock(AT_NET_GROUP_TYPE group_type, bool status)
        {
            SetGroupPolicy(group_type, "block", status ? 1 : 0);
        }

        public void SetGroupPriority(AT_NET_GROUP_TYPE group_type, AT_NET_PRIORITY_TYPE priority)
        {
            SetGroupPolicy(group_type, "priority", (long)priority);
        }

        public void SetGroupNetwork(AT_NET_GROUP_TYPE group_type, int index)
        {
            SetGroupPolicy(group_type, "net", index);
        }

        public void SetGroupUpload(AT_NET_GROUP_TYPE group_type, ulong limit)
        {
            SetGroupPolicy(group_type, "upload", (long)limit);
        }

        public void SetGroupDownload(AT_NET_GROUP_TYPE group_type, ulong limit)
        {
            SetGroupPolicy(group_type, "download", (long)limit);
        }
    }
}
