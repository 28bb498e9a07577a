using nfapinet;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;

namespace AT.Lib.Net
{
    /// <summary>
    /// The netfilter event handler: the driver hands it every filtered connection and packet.
    /// It keeps one ATNetExeInfo per program in ATNetGroup.exe_infos, queues programs seen for the
    /// first time, and sends each packet through its program's group (or the group that lists the
    /// remote address): BLOCK drops, LIMIT over the cap waits in the group's limit buffer, and
    /// everything else is counted and delivered, through the priority queue when enabled.
    /// </summary>
    public class ATNetEvents : NF_EventHandler
    {
        /// <summary>
        /// One group per AT_NET_GROUP_TYPE, indexed by (int)type.
        /// </summary>
        public ATNetGroup[] groups = new ATNetGroup[ATNetGroup.GROUP_TYPES];

        /// <summary>
        /// Programs seen for the first time, waiting to be classified by the application.
        /// </summary>
        private static ATQueue<ATNetExeInfo> new_processes = new ATQueue<ATNetExeInfo>();
        private static Object new_processes_locker = new Object();

        // Program and remote address of each open connection.
        private ConcurrentDictionary<ulong, ATNetExeInfo> tcp_conns = new ConcurrentDictionary<ulong, ATNetExeInfo>();
        private ConcurrentDictionary<ulong, string> tcp_ips = new ConcurrentDictionary<ulong, string>();
        private ConcurrentDictionary<ulong, ATNetExeInfo> udp_conns = new ConcurrentDictionary<ulong, ATNetExeInfo>();

        public ATNetEvents()
        {
            foreach (AT_NET_GROUP_TYPE type in Enum.GetValues(typeof(AT_NET_GROUP_TYPE)))
            {
                groups[(int)type] = new ATNetGroup(ATNetGroup.GetGroupTypeName(type), type);
            }
            groups[(int)AT_NET_GROUP_TYPE.PASS].SetRule(AT_NET_RULE_TYPE.PASSTHROUGH);
            groups[(int)AT_NET_GROUP_TYPE.BLOCK].SetRule(AT_NET_RULE_TYPE.BLOCK);
        }

        public static int GetNewProcessCount()
        {
            return new_processes.Count;
        }

        /// <returns>false when no new program is waiting</returns>
        public static bool PopNewProcess(out ATNetExeInfo exe_info)
        {
            lock (new_processes_locker)
            {
                if (new_processes.Count <= 0)
                {
                    exe_info = null;
                    return false;
                }
                exe_info = new_processes.Dequeue();
                return true;
            }
        }

        #region Connections
        public void tcpConnectRequest(ulong id, ref NF_TCP_CONN_INFO pConnInfo)
        {
            ATNetExeInfo exe = GetExeInfo(pConnInfo.processId);
            if (exe == null) { return; }

            string ip = GetIP(pConnInfo.remoteAddress);
            ATNetGroup group = GetGroup(exe, ip);
            // A pass-through program needs no filtering: from now on the driver lets it by.
            if (group.rule == AT_NET_RULE_TYPE.PASSTHROUGH)
            {
                ATNetRule.AddPass(pConnInfo.processId);
            }
            // The host route must exist before the connection is made.
            group.route.Route(ip);
        }

        public void tcpConnected(ulong id, NF_TCP_CONN_INFO pConnInfo)
        {
            ATNetExeInfo exe = GetExeInfo(pConnInfo.processId);
            if (exe == null) { return; }

            tcp_ips[id] = GetIP(pConnInfo.remoteAddress);
            tcp_conns[id] = exe;
            exe.IncConnectionCount();
        }

        public void tcpClosed(ulong id, NF_TCP_CONN_INFO pConnInfo)
        {
            ATNetExeInfo exe;
            string ip;
            tcp_ips.TryRemove(id, out ip);
            if (tcp_conns.TryRemove(id, out exe))
            {
                exe.DecConnectionCount();
            }
        }

        public void udpCreated(ulong id, NF_UDP_CONN_INFO pConnInfo)
        {
            ATNetExeInfo exe = GetExeInfo(pConnInfo.processId);
            if (exe == null) { return; }

            udp_conns[id] = exe;
            exe.IncConnectionCount();
        }

        public void udpClosed(ulong id, NF_UDP_CONN_INFO pConnInfo)
        {
            ATNetExeInfo exe;
            if (udp_conns.TryRemove(id, out exe))
            {
                exe.DecConnectionCount();
            }
        }
        #endregion

        #region Packets
        public void tcpSend(ulong id, IntPtr buf, int len)
        {
            Filter(AT_NET_PKT_TYPE.TCP, AT_NET_DIRECTION.SEND, id, buf, len, IntPtr.Zero, IntPtr.Zero, 0);
        }

        public void tcpReceive(ulong id, IntPtr buf, int len)
        {
            Filter(AT_NET_PKT_TYPE.TCP, AT_NET_DIRECTION.RECV, id, buf, len, IntPtr.Zero, IntPtr.Zero, 0);
        }

        public void udpSend(ulong id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options, int optionsLen)
        {
            Filter(AT_NET_PKT_TYPE.UDP, AT_NET_DIRECTION.SEND, id, buf, len, remoteAddress, options, optionsLen);
        }

        public void udpReceive(ulong id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options, int optionsLen)
        {
            Filter(AT_NET_PKT_TYPE.UDP, AT_NET_DIRECTION.RECV, id, buf, len, remoteAddress, options, optionsLen);
        }

        private void Filter(AT_NET_PKT_TYPE type, AT_NET_DIRECTION direction, ulong id, IntPtr buf, int len, IntPtr remote_address, IntPtr options, int options_len)
        {
            ATNetExeInfo exe;
            string ip = null;
            if (type == AT_NET_PKT_TYPE.TCP)
            {
                tcp_conns.TryGetValue(id, out exe);
                tcp_ips.TryGetValue(id, out ip);
            }
            else
            {
                udp_conns.TryGetValue(id, out exe);
                if (remote_address != IntPtr.Zero)
                {
                    byte[] remote = new byte[28];
                    Marshal.Copy(remote_address, remote, 0, remote.Length);
                    ip = GetIP(remote);
                }
            }

            ATNetGroup group = null;
            if (exe != null)
            {
                group = GetGroup(exe, ip);
                if (type == AT_NET_PKT_TYPE.UDP && direction == AT_NET_DIRECTION.SEND)
                {
                    group.route.Route(ip);
                }
                if (group.rule == AT_NET_RULE_TYPE.BLOCK)
                {
                    return; // dropped
                }
                if (group.IsLimit(direction, len))
                {
                    // Released by the group's worker as the cap allows; refused (dropped) when the
                    // buffer is full.
                    if (type == AT_NET_PKT_TYPE.TCP)
                    {
                        group.EnqueueLimitBuffer(exe, direction, id, ref buf, len);
                    }
                    else
                    {
                        group.EnqueueLimitBuffer(exe, direction, id, ref buf, len, ref remote_address, ref options, options_len);
                    }
                    return;
                }
            }

            ATNetPacket pkt = (type == AT_NET_PKT_TYPE.TCP) ?
                new ATNetPacket(exe, direction, id, buf, len) :
                new ATNetPacket(exe, direction, id, buf, len, remote_address, options, options_len);

            // A connection opened before the handler started has no program: it passes as it is.
            if (group == null)
            {
                pkt.PostProcess();
                return;
            }

            group.qos.CountPkt(pkt.Type, direction, pkt.Len);
            exe.CountPkt(pkt.Type, group.qos.Pointer, direction, pkt.Len);

            if (group.rule != AT_NET_RULE_TYPE.PASSTHROUGH
                && group.priority_enabled
                && group.qos.Enabled
                && (ATNetExeInfo.foreground_name == null || ATNetExeInfo.foreground_name != exe.name))
            {
                ATNetQoS.EnqueuePriorityBuffer(pkt, group.priority);
            }
            else
            {
                pkt.PostProcess();
            }
        }
        #endregion

        /// <summary>
        /// The program's info, created (and queued as new) the first time the program is seen.
        /// </summary>
        /// <returns>null when the process is gone</returns>
        private ATNetExeInfo GetExeInfo(uint pid)
        {
            string path = null;
            string name;
            try
            {
                Process process = Process.GetProcessById((int)pid);
                name = process.ProcessName;
                try
                {
                    path = process.MainModule.FileName;
                    name = Path.GetFileName(path);
                }
                catch { } // system processes keep their path to themselves
            }
            catch
            {
                return null;
            }

            string key = ATUtil.NormalizeFileName(name);
            ATNetExeInfo exe_info;
            lock (ATNetGroup.exe_infos_locker)
            {
                if (ATNetGroup.exe_infos.TryGetValue(key, out exe_info))
                {
                    return exe_info;
                }
                exe_info = new ATNetExeInfo(name, path);
                exe_info.group_type = GetGroupType(exe_info);
                ATNetGroup.exe_infos[key] = exe_info;
            }
            new_processes.Enqueue(exe_info);
            return exe_info;
        }

        /// <summary>
        /// The group that lists the program by name or by publisher; else the program's default.
        /// </summary>
        private AT_NET_GROUP_TYPE GetGroupType(ATNetExeInfo exe_info)
        {
            string exe = ATUtil.NormalizeFileName(exe_info.name);
            string corp = null;
            try
            {
                if (exe_info.path != null && exe_info.is_path_exist)
                {
                    corp = ATUtil.NormalizeCorporationName(FileVersionInfo.GetVersionInfo(exe_info.path).CompanyName);
                }
            }
            catch { }

            foreach (ATNetGroup group in groups)
            {
                if (group.ExistExe(exe) || (!string.IsNullOrEmpty(corp) && group.ExistCorp(corp)))
                {
                    return group.type;
                }
            }
            return exe_info.group_type;
        }

        /// <summary>
        /// A group that lists the remote address takes the packet; else the program's group.
        /// </summary>
        private ATNetGroup GetGroup(ATNetExeInfo exe, string ip)
        {
            if (ip != null)
            {
                foreach (ATNetGroup group in groups)
                {
                    if (group.ExistIP(ip))
                    {
                        return group;
                    }
                }
            }
            return groups[(int)exe.group_type];
        }

        /// <summary>
        /// The address of a socket address (family, port, address), null if not IPv4/IPv6.
        /// </summary>
        private static string GetIP(byte[] address)
        {
            if (address == null || address.Length < 8)
            {
                return null;
            }
            switch (BitConverter.ToUInt16(address, 0))
            {
                case 2: // AF_INET
                    return new IPAddress(new byte[] { address[4], address[5], address[6], address[7] }).ToString();
                case 23: // AF_INET6
                    if (address.Length < 24) { return null; }
                    byte[] ip6 = new byte[16];
                    Array.Copy(address, 8, ip6, 0, 16);
                    return new IPAddress(ip6).ToString();
            }
            return null;
        }
    }
}
