// Stand-in for the NetFilter SDK .NET API (nfapinet.dll) and its packet-filter driver, a device
// that is not rebuilt here. Only what the AT library calls or implements is present. The "driver"
// keeps the rules it is given in order, remembers suspended connections and records every packet
// posted back to the network, so a run can see what would have gone out.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace nfapinet
{
    public enum NF_STATUS { NF_STATUS_SUCCESS = 0, NF_STATUS_FAIL = -1, NF_STATUS_IO_ERROR = -2 };

    [Flags]
    public enum NF_FILTERING_FLAG { NF_ALLOW = 0, NF_FILTER = 1, NF_INDICATE_CONNECT_REQUESTS = 2 };

    /// <summary>
    /// One filtering rule, as the driver is given it.
    /// </summary>
    public struct NF_RULE
    {
        public uint filteringFlag;
        public uint processId;
        public ushort ip_family;
        public byte[] remoteIpAddress;
        public byte[] remoteIpAddressMask;
    }

    /// <summary>
    /// A TCP connection as the driver reports it. remoteAddress is a 28-byte sockaddr (family,
    /// port, address).
    /// </summary>
    public struct NF_TCP_CONN_INFO
    {
        public uint processId;
        public byte[] remoteAddress;
    }

    public struct NF_UDP_CONN_INFO
    {
        public uint processId;
    }

    /// <summary>
    /// What the driver calls for filtered traffic. Data handed to tcpSend/udpSend etc. reaches the
    /// network only when the handler posts it back.
    /// </summary>
    public interface NF_EventHandler
    {
        void tcpConnectRequest(ulong id, ref NF_TCP_CONN_INFO pConnInfo);
        void tcpConnected(ulong id, NF_TCP_CONN_INFO pConnInfo);
        void tcpClosed(ulong id, NF_TCP_CONN_INFO pConnInfo);
        void tcpSend(ulong id, IntPtr buf, int len);
        void tcpReceive(ulong id, IntPtr buf, int len);
        void udpCreated(ulong id, NF_UDP_CONN_INFO pConnInfo);
        void udpClosed(ulong id, NF_UDP_CONN_INFO pConnInfo);
        void udpSend(ulong id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options, int optionsLen);
        void udpReceive(ulong id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options, int optionsLen);
    }

    /// <summary>
    /// One packet posted back by the handler (stand-in record).
    /// </summary>
    public class NF_POSTED
    {
        public string call;
        public ulong id;
        public byte[] data;
        public byte[] remoteAddress;
    }

    public static class NFAPI
    {
        static object locker = new object();
        static NF_EventHandler handler = null;

        /// <summary>
        /// Stand-in state: the rules in the order the driver applies them, the suspended
        /// connections ("tcp:ID" / "udp:ID") and the packets posted so far.
        /// </summary>
        public static List<NF_RULE> rules = new List<NF_RULE>();
        public static HashSet<string> suspended = new HashSet<string>();
        public static ConcurrentQueue<NF_POSTED> posted = new ConcurrentQueue<NF_POSTED>();

        public static NF_STATUS nf_init(string driverName, NF_EventHandler pHandler)
        {
            if (string.IsNullOrEmpty(driverName) || pHandler == null)
            {
                return NF_STATUS.NF_STATUS_FAIL;
            }
            lock (locker)
            {
                handler = pHandler;
            }
            return NF_STATUS.NF_STATUS_SUCCESS;
        }

        public static void nf_free()
        {
            lock (locker)
            {
                handler = null;
                rules.Clear();
                suspended.Clear();
            }
        }

        public static NF_STATUS nf_deleteRules()
        {
            lock (locker)
            {
                rules.Clear();
            }
            return NF_STATUS.NF_STATUS_SUCCESS;
        }

        public static NF_STATUS nf_addRule(NF_RULE rule, int toHead)
        {
            lock (locker)
            {
                rules.Insert(toHead != 0 ? 0 : rules.Count, rule);
            }
            return NF_STATUS.NF_STATUS_SUCCESS;
        }

        public static NF_STATUS nf_setRules(NF_RULE[] rules)
        {
            lock (locker)
            {
                NFAPI.rules = rules.ToList();
            }
            return NF_STATUS.NF_STATUS_SUCCESS;
        }

        public static NF_STATUS nf_tcpSetConnectionState(ulong id, int suspended)
        {
            return SetState("tcp:" + id, suspended);
        }

        public static NF_STATUS nf_udpSetConnectionState(ulong id, int suspended)
        {
            return SetState("udp:" + id, suspended);
        }

        public static NF_STATUS nf_tcpPostSend(ulong id, IntPtr buf, int len)
        {
            return Post("tcpSend", id, buf, len, IntPtr.Zero);
        }

        public static NF_STATUS nf_tcpPostReceive(ulong id, IntPtr buf, int len)
        {
            return Post("tcpReceive", id, buf, len, IntPtr.Zero);
        }

        public static NF_STATUS nf_udpPostSend(ulong id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options)
        {
            return Post("udpSend", id, buf, len, remoteAddress);
        }

        public static NF_STATUS nf_udpPostReceive(ulong id, IntPtr remoteAddress, IntPtr buf, int len, IntPtr options)
        {
            return Post("udpReceive", id, buf, len, remoteAddress);
        }

        static NF_STATUS SetState(string conn, int state)
        {
            lock (locker)
            {
                if (handler == null) return NF_STATUS.NF_STATUS_FAIL;
                if (state != 0) suspended.Add(conn); else suspended.Remove(conn);
            }
            return NF_STATUS.NF_STATUS_SUCCESS;
        }

        static NF_STATUS Post(string call, ulong id, IntPtr buf, int len, IntPtr remoteAddress)
        {
            if (handler == null) return NF_STATUS.NF_STATUS_FAIL;
            if (len < 0 || (buf == IntPtr.Zero && len > 0)) return NF_STATUS.NF_STATUS_IO_ERROR;
            NF_POSTED pkt = new NF_POSTED() { call = call, id = id, data = new byte[len] };
            Marshal.Copy(buf, pkt.data, 0, len);
            if (remoteAddress != IntPtr.Zero)
            {
                pkt.remoteAddress = new byte[28];
                Marshal.Copy(remoteAddress, pkt.remoteAddress, 0, 28);
            }
            posted.Enqueue(pkt);
            return NF_STATUS.NF_STATUS_SUCCESS;
        }
    }
}
