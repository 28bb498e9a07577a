using nfapinet;
using System;
using System.IO;
using System.Threading;

namespace AT.Lib.Net
{
    /// <summary>
    /// Per-program traffic statistics, with a connection count and the time the program was last
    /// active.
    /// </summary>
    public class ATNetExeInfo : ATNetStatistics
    {
        public static string foreground_name = null;
        public string name;
        public string path;
        public AT_NET_GROUP_TYPE group_type = AT_NET_GROUP_TYPE.OTHERS;
        public int conn_count;
        public bool extreme = false;
        public bool is_path_exist = true;
        private Object locker = new Object();

        public DateTime latest_access = DateTime.Now;
        private bool visible = true;

        public ATNetExeInfo(string exe_name, string file_path = null)
        {
            this.name = exe_name;
            if (file_path != null)
            {
                this.path = file_path;
                // Without a path, is_path_exist stays true and path stays null, which makes
                // Visible always false.
                is_path_exist = System.IO.File.Exists(file_path);
            }         
        }

        new public void CountPkt(AT_NET_PKT_TYPE pkt_type, ulong pointer, AT_NET_DIRECTION direction, int len)
        {
            latest_access = DateTime.Now;
            base.CountPkt(pkt_type, pointer, direction, len);
        }

        public int IncConnectionCount()
        {
            latest_access = DateTime.Now;
            return Interlocked.Increment(ref conn_count);
        }

        public int DecConnectionCount()
        {
            latest_access = DateTime.Now;
            // The counter does not go below zero: a decrement that passes it is undone, so
            // concurrent calls cannot leave it negative.
            int count = Interlocked.Decrement(ref conn_count);
            if (count < 0)
            {
                Interlocked.Increment(ref conn_count);
                return 0;
            }
            return count;
        }

        public bool Visible
        {
            get
            {
                // Hidden when turned off, when the path is unknown, or after 15 seconds without
                // traffic or connection changes.
                if (!visible || path == null || (DateTime.Now - latest_access).TotalSeconds > 15)
                {
                    return false;
                }
                return true;
            }
            set
            {
                visible = value;
            }
        }
    }
}
