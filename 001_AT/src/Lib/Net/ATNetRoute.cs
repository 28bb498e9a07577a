using System.Collections.Generic;

namespace AT.Lib.Net
{
    /// <summary>
    /// Keeps host routes keyed by IP. Each entry adds a route through the chosen adapter when it is
    /// created and deletes it when removed.
    /// </summary>
    public class ATNetRoute
    {
        public Dictionary<string, ATNetRouteItem> list = new Dictionary<string, ATNetRouteItem>();
        private object list_locker = new object();

        public int net_index;
        public string gateway_ip;

        public void Route(string ip)
        {
            // Index 0 means no adapter is selected, so no route is added. An IP already in the
            // list is never added twice.
            lock (list_locker)
            {
                if (net_index == 0 || ip == null) { return; }
                if (!list.ContainsKey(ip))
                {
                    ATNetRouteItem item = new ATNetRouteItem(ip, gateway_ip, net_index);
                    list.Add(ip, item);
                }
            }
        }

        /// <summary>
        /// Choosing a different adapter, or 0, removes every existing route first. Calling again
        /// with the same index keeps the routes but replaces the gateway.
        /// </summary>
        public void SetNetwork(int index, string gateway = null)
        {
            // Under the list's lock, so a Route on another thread adds through either the old
            // adapter before the routes are removed or the new one after.
            lock (list_locker)
            {
                if (index == 0)
                {
                    this.RemoveAll();
                }
                else
                {
                    if (index != net_index)
                        this.RemoveAll();
                }
                net_index = index;
                gateway_ip = gateway;
            }
        }

        public void Remove(string ip)
        {
            ATNetRouteItem item = null;
            lock (list_locker)
            {
                if (list.ContainsKey(ip))
                {
                    item = list[ip];
                    list.Remove(ip);
                }
            }
            // The route command runs outside the lock, so the external process does not block
            // other callers.
            if(item != null)
            {
                item.Delete();
            }
        }

        public void RemoveAll()
        {
            lock (list_locker)
            {
                foreach (var item in list)
                {
                    item.Value.Delete();
                }
                list.Clear();
            }
        }
    }
}
