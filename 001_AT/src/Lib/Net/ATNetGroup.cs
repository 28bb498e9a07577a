/*
 * Defines a traffic group that matches programs, IP addresses or company names and applies a block
 * or per-direction byte-limit rule to them. Callers ask IsLimit whether a packet must wait and, if
 * so, queue it through EnqueueLimitBuffer. A background thread drains that queue whenever the QoS
 * timer callback signals that packets are waiting. Drained packets are counted, then either routed
 * to the shared priority buffer or post-processed at once. Draining pauses as soon as the byte
 * count for a direction passes its limit again.
 */
using nfapinet;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace AT.Lib.Net
{
    public class ATNetGroup
    {
        /// <summary>
        /// Enum name counts; DIRECTIONS sizes the limit array, which is indexed by casting a
        /// direction to int.
        /// </summary>
        public static int GROUP_TYPES = Enum.GetNames(typeof(AT_NET_GROUP_TYPE)).Length;
        public static int DIRECTIONS = Enum.GetNames(typeof(AT_NET_DIRECTION)).Length;

        public bool speed_enabled;
        public bool block_enabled;

        public AT_NET_GROUP_TYPE type;
        public string group_name;
        public bool group_enabled = true;

        public bool priority_enabled = true;
        public AT_NET_RULE_TYPE rule = AT_NET_RULE_TYPE.LIMIT;
        /// <summary>
        /// Byte limit per direction, filled by SetRule; zero means that direction is not limited.
        /// </summary>
        public ulong[] limit = new ulong[DIRECTIONS];
        public AT_NET_PRIORITY_TYPE priority = AT_NET_PRIORITY_TYPE.MEDIUM;

        public ATHashSet<string> exes = new ATHashSet<string>();
        public ATHashSet<string> ips = new ATHashSet<string>();
        public ATList<string> corps = new ATList<string>();

        /// <summary>
        /// Static, so every group shares the same map and lock object.
        /// </summary>
        public static ConcurrentDictionary<string, ATNetExeInfo> exe_infos = new ConcurrentDictionary<string, ATNetExeInfo>();
        public static object exe_infos_locker = new Object();

        /// <summary>
        /// Soft cap on queued packets: when the queue is full, EnqueueLimitBuffer either refuses
        /// the packet or, if buffer_full_suspended is set, changes the connection state and queues
        /// the packet anyway, so the count can exceed this value.
        /// </summary>
        public int buffer_size = 100;
        ConcurrentQueue<ATNetPacket> buffer = new ConcurrentQueue<ATNetPacket>();
        /// <summary>
        /// Manual-reset event: only TimerElapsedCallback sets it, and the drain thread resets it
        /// after each pass.
        /// </summary>
        ManualResetEvent buffer_event = new ManualResetEvent(false);
        public bool buffer_full_suspended = false;

        public ATNetQoS qos = new ATNetQoS();

        public Dictionary<AT_NET_PKT_TYPE, ATList<ulong>> block_suspended = new Dictionary<AT_NET_PKT_TYPE, ATList<ulong>> {
            { AT_NET_PKT_TYPE.TCP, new ATList<ulong>() },
            { AT_NET_PKT_TYPE.UDP, new ATList<ulong>() },
        };

        public ATNetRoute route = new ATNetRoute();
        private Thread buffer_handler;

        public int net_index;

        public ATNetGroup(string name, AT_NET_GROUP_TYPE type, AT_NET_RULE_TYPE rule = AT_NET_RULE_TYPE.LIMIT, ulong limit_send = 0, ulong limit_recv = 0)
        {
            group_name = name;
            this.type = type;

            SetRule(rule, limit_send, limit_recv);

            // Background thread, so it does not keep the process alive; it loops forever waiting
            // on buffer_event.
            buffer_handler = new Thread(LimitBufferHandlerThread);
            buffer_handler.IsBackground = true;
            buffer_handler.Start();

            qos.timer_elapsed_cb = TimerElapsedCallback;
        }

        ~ATNetGroup()
        {
            ATNetQoS.buffers_enabled = false;
            ATNetQoS.queue_enabled = false;
        }

        /// <summary>
        /// スレッド生成数を減らすために、流量制限系処理はまとめて処理する
        /// </summary>
        void LimitBufferHandlerThread()
        {
            while (true)
            {
                buffer_event.WaitOne();

                while (CountBuffer() > 0)
                {
                    ATNetPacket pkt;
                    if (!DequeueLimitBuffer(out pkt)) break;

                    // Under BLOCK, queued packets are dequeued and dropped without being counted
                    // or forwarded.
                    if (rule == AT_NET_RULE_TYPE.BLOCK)
                    {
                        pkt = null;
                        continue;
                    }

                    AT_NET_DIRECTION direction = pkt.Direction;

                    qos.CountPkt(pkt.Type, direction, pkt.Len);
                    pkt.exe.CountPkt(pkt.Type, qos.Pointer, direction, pkt.Len);

                    // Packets from the foreground program skip the priority buffer and are
                    // post-processed directly, as are all packets when priority or QoS is
                    // disabled.
                    if (priority_enabled
                        && qos.Enabled
                        && (ATNetExeInfo.foreground_name == null || ATNetExeInfo.foreground_name != pkt.exe.name))
                    {
                        ATNetQoS.EnqueuePriorityBuffer(pkt, priority);
                    }
                    else
                    {
                        pkt.PostProcess();
                    }
                    
                    // The check runs after the packet is already forwarded, so one packet may
                    // overshoot: with a limit of 1000 and 900 counted, a 200-byte packet brings
                    // the count to 1100 and goes out, then draining stops until the next timer
                    // tick.
                    if (rule == AT_NET_RULE_TYPE.LIMIT && limit[(int)direction] > 0 && qos.GetByte(direction) > limit[(int)direction])
                    {
                        break;
                    }
                }

                buffer_event.Reset();
            }
        }
        /// <summary>
        /// The pointer argument is unused; the event is only raised when packets are waiting.
        /// </summary>
        void TimerElapsedCallback(ulong pointer)
        {
            if (buffer.Count() > 0)
            {
                buffer_event.Set();
            }
        }

        public void AddIP(string ip)
        {
            ips.Add(ip);
        }

        public bool ExistIP(string ip)
        {
            return ips.Contains(ip);
        }

        public void RemoveIP(string ip)
        {
            ips.Remove(ip);
        }

        public void AddExe(string exe_name)
        {
            exes.Add(ATUtil.NormalizeFileName(exe_name));
        }

        public void AddExe(string[] exe_names)
        {
            foreach (var exe_name in exe_names)
            {
                AddExe(exe_name);
            }
        }

        /// <summary>
        /// Expects a name already passed through ATUtil.NormalizeFileName, as AddExe stores them
        /// normalized.
        /// </summary>
        public bool ExistExe(string normalized)
        {
            if (null == normalized || exes.Count <= 0) return false;
            return exes.Contains(normalized);
        }

        public void RemoveExe(string exe_name)
        {
            exes.Remove(ATUtil.NormalizeFileName(exe_name));
        }

        public void AddCorp(string corp_name)
        {
            corps.Add(ATUtil.NormalizeFileName(corp_name));
        }

        public void AddCorp(string[] corp_names)
        {
            foreach (var corp_name in corp_names)
            {
                AddCorp(corp_name);
            }
        }

        /// <summary>
        /// Substring match: true if any stored name appears anywhere in the input, so a stored
        /// "abc" matches "xabcy".
        /// </summary>
        public bool ExistCorp(string normalized)
        {
            if (null == normalized || corps.Count <= 0) return false;

            foreach (var name in corps.List)
            {
                if (normalized.IndexOf(name) >= 0) return true;
            }
            return false;
        }

        /// <summary>
        /// Reports false when the group has no programs, IPs or company names, even if
        /// group_enabled is true; the setter changes only group_enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                if ((exes.Count <= 0 && ips.Count <= 0 && corps.Count <= 0) || !group_enabled) return false;
                return true;
            }
            set
            {
                group_enabled = value;
            }
        }

        public static string GetGroupTypeName(AT_NET_GROUP_TYPE type)
        {
            return Enum.GetName(typeof(AT_NET_GROUP_TYPE), type);
        }

        public void SetRule(AT_NET_RULE_TYPE rule, ulong limit_send = 0, ulong limit_recv = 0)
        {
            this.rule = rule;
            limit[(int)AT_NET_DIRECTION.RECV] = limit_recv;
            limit[(int)AT_NET_DIRECTION.SEND] = limit_send;
        }

        /// <summary>
        /// Packets must queue while anything is already buffered, so they keep their order behind
        /// earlier ones; otherwise they queue only when the direction's byte count is over its
        /// limit.
        /// </summary>
        public bool IsLimit(AT_NET_DIRECTION direction, int len)
        {
            if (rule == AT_NET_RULE_TYPE.LIMIT && len > 0 && limit[(int)direction] != 0)
            {
                if (CountBuffer() > 0 || qos.GetByte(direction) > limit[(int)direction]) return true;
            }

            return false;
        }

        /// <summary>
        /// UDP form. False means the queue is full and the packet was not taken.
        /// </summary>
        public bool EnqueueLimitBuffer(ATNetExeInfo exe, AT_NET_DIRECTION direction, ulong id, ref IntPtr buf, int len, ref IntPtr remote_address, ref IntPtr options, int optionsLen) 
        {
            if (CountBuffer() >= buffer_size)
            {
                if (buffer_full_suspended)
                {
                    NFAPI.nf_udpSetConnectionState(id, 1);
                }
                else
                {
                    return false;
                }
            }
            buffer.Enqueue(new ATNetPacket(exe, direction, id, buf, len, remote_address, options, optionsLen));
            return true;
        }

        /// <summary>
        /// TCP form, with the same full-queue handling through the TCP connection-state call.
        /// </summary>
        public bool EnqueueLimitBuffer(ATNetExeInfo exe, AT_NET_DIRECTION direction, ulong id, ref IntPtr buf, int len)
        {
            if (CountBuffer() >= buffer_size)
            {
                if (buffer_full_suspended)
                {
                    NFAPI.nf_tcpSetConnectionState(id, 1);
                }
                else
                {
                    return false;
                }
            }
            buffer.Enqueue(new ATNetPacket(exe, direction, id, buf, len));
            return true;
        }

        /// <summary>
        /// Returns false when the queue is empty.
        /// </summary>
        public bool DequeueLimitBuffer(out ATNetPacket pkt)
        {
            return buffer.TryDequeue(out pkt);
        }

        /// <summary>
        /// A snapshot only; other threads may enqueue or dequeue immediately afterwards.
        /// </summary>
        public int CountBuffer()
        {
            return buffer.Count();
        }
    }
}
