using System;
using System.Net;

namespace AT.Lib.Net
{
    /// <summary>
    /// Wraps one /32 host route that is managed with the Windows "route" command.
    /// </summary>
    public class ATNetRouteItem
    {
        public string IP { get; set; }
        public string NetIP { get; set; }
        public int NetIndex { get; set; }
        public ATNetRouteItem(string ip, string net_ip, int net_index)
        {
            this.IP = ip;
            this.NetIP = net_ip;
            this.NetIndex = net_index;
            string response;
            // Only parseable addresses with no spaces reach the command line; otherwise nothing
            // runs.
            if (!IsAddress(IP) || !IsAddress(NetIP)) { return; }
            ATProcess.Execute("route", "ADD " + IP + " MASK 255.255.255.255 " + NetIP + " METRIC 1 IF " + NetIndex, out response);
        }

        public void Delete()
        {
            string response;
            if (!IsAddress(IP)) { return; }
            ATProcess.Execute("route", "DELETE " + IP, out response);
        }

        public void Change(string gateway, int net_index)
        {
            NetIP = gateway;
            NetIndex = net_index;
            string response;
            if (!IsAddress(IP) || !IsAddress(NetIP)) { return; }
            ATProcess.Execute("route", "CHANGE " + IP + " MASK 255.255.255.255 " + NetIP + " METRIC 1 IF " + NetIndex, out response);
        }

        private static bool IsAddress(string value)
        {
            IPAddress address;
            // The space check keeps extra arguments out of the route command string.
            return value != null && value.IndexOf(' ') < 0 && IPAddress.TryParse(value, out address);
        }
    }
}
