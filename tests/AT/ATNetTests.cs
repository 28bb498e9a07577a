/*
 * Drives the AT.Lib.Net pipeline by calling ATNetEvents the way the NFAPI driver calls its
 * handler, then reads what NFAPI recorded: posted packets, rules and suspended connections. A real
 * sleep process gives each connection a live pid, so the handler can look up a program named sleep
 * at /usr/bin/sleep. Groups, limits, the QoS timer, statistics, pass rules and host routes are
 * also checked on their own. NFAPI.posted is never cleared, so each test takes new ids from
 * next_id and reads only the packets with its own id. ROUTE_LOG names the file where the route
 * commands appear.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using AT.Lib;
using AT.Lib.Net;
using nfapinet;
using Xunit;

namespace Tests
{
    // The net jobs share the driver stand-in and the static queues, so they run one after another.
    public class ATNetTests : IDisposable
    {
        /// <summary>
        /// It is static and only grows, so ids stay unique across tests even though each test gets
        /// a new instance.
        /// </summary>
        static ulong next_id = 1000;
        /// <summary>
        /// This is the handler under test, and each test instance gets its own groups.
        /// </summary>
        readonly ATNetEvents events = new ATNetEvents();
        /// <summary>
        /// A new sleep is started for each test. Its pid is what the handler resolves to a program.
        /// </summary>
        readonly Process sleep = Process.Start("sleep", "60");

        public ATNetTests()
        {
            // Run.Stubs goes first in PATH so that the programs the library starts are found
            // there.
            Environment.SetEnvironmentVariable("PATH", Run.Stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
            // nf_init only stores the handler. It fails on an empty driver name or a null handler.
            Assert.Equal(NF_STATUS.NF_STATUS_SUCCESS, NFAPI.nf_init("tordarix", events));
        }

        public void Dispose()
        {
            sleep.Kill();
            // nf_free drops the handler, the rules and the suspended set, but not the posted
            // queue.
            NFAPI.nf_free();
        }

        static IntPtr Mem(byte[] data)
        {
            // At least one byte is allocated so an empty array still gets a real pointer to hand
            // over.
            IntPtr p = Marshal.AllocHGlobal(Math.Max(data.Length, 1));
            Marshal.Copy(data, 0, p, data.Length);
            return p;
        }

        static IntPtr Mem(string text) => Mem(Encoding.ASCII.GetBytes(text));

        // A socket address as the driver gives it: family 2 (IPv4), port, address.
        static byte[] Addr(string ip)
        {
            var a = new byte[28];
            // Bytes 2 and 3 hold the port in network order: 0x1F90 = 8080. The IPv4 address starts
            // at byte 4, so its last octet is byte 7.
            a[0] = 2; a[2] = 0x1F; a[3] = 0x90;
            System.Net.IPAddress.Parse(ip).GetAddressBytes().CopyTo(a, 4);
            return a;
        }

        static string[] Posted(ulong id, int count, int ms = 5000)
        {
            var watch = Stopwatch.StartNew();
            string[] got;
            // Polls every 20 ms until count packets with this id are posted or ms pass, and gives
            // them as "call:text" in queue order. On timeout it returns what arrived, so the
            // assertion shows it.
            while ((got = NFAPI.posted.Where(p => p.id == id).Select(p => p.call + ":" + Encoding.ASCII.GetString(p.data)).ToArray()).Length < count
                && watch.ElapsedMilliseconds < ms)
                Thread.Sleep(20);
            return got;
        }

        static void WaitTick(ATNetQoS qos)
        {
            // Pointer moves on each QoS timer tick. Waiting for a change starts the caller at a
            // fresh slot, so the counts that follow fall in one second.
            ulong p = qos.Pointer;
            while (qos.Pointer == p) Thread.Sleep(10);
        }

        ATNetExeInfo FirstSight()
        {
            // Forgetting the cached info and draining the new-process queue makes the next
            // connection a first sight of sleep.
            ATNetGroup.exe_infos.TryRemove("sleep", out _);
            while (ATNetEvents.PopNewProcess(out _)) { }
            var conn = new NF_TCP_CONN_INFO { processId = (uint)sleep.Id, remoteAddress = Addr("127.0.0.3") };
            // The id comes from next_id, so callers read next_id to get this connection's id.
            events.tcpConnected(++next_id, conn);
            return ATNetGroup.exe_infos["sleep"];
        }

        [Fact]
        public void EventsFollowAConnectionFromConnectToDelivery()
        {
            // The path is stored under its normalized name, sleep, which is the name the handler
            // finds for the process.
            events.groups[(int)AT_NET_GROUP_TYPE.GAME].AddExe("/usr/bin/sleep");
            ATNetGroup.exe_infos.TryRemove("sleep", out _);
            while (ATNetEvents.PopNewProcess(out _)) { }
            ulong id = ++next_id;
            var conn = new NF_TCP_CONN_INFO { processId = (uint)sleep.Id, remoteAddress = Addr("127.0.0.3") };

            // Request comes before connected, in the driver's order. The first connection of an
            // unseen program queues it as new exactly once.
            events.tcpConnectRequest(id, ref conn);
            events.tcpConnected(id, conn);
            Assert.Equal(1, ATNetEvents.GetNewProcessCount());
            Assert.True(ATNetEvents.PopNewProcess(out ATNetExeInfo info));
            Assert.False(ATNetEvents.PopNewProcess(out _));
            Assert.Equal(("sleep", "/usr/bin/sleep", AT_NET_GROUP_TYPE.GAME, 1), (info.name, info.path, info.group_type, info.conn_count));

            events.tcpSend(id, Mem("hello"), 5);
            events.tcpReceive(id, Mem("world"), 5);
            // With no rule in the way, both payloads are posted back unchanged and in order.
            Assert.Equal(new[] { "tcpSend:hello", "tcpReceive:world" }, Posted(id, 2));
            var game = events.groups[(int)AT_NET_GROUP_TYPE.GAME].qos;
            // The GAME group's QoS counted the 5 sent bytes in some slot of its history.
            Assert.Equal(5UL, game.GetBytes(AT_NET_DIRECTION.SEND).Aggregate(0UL, (s, b) => s + b));
            Assert.True(info.Visible);

            // Closing the only connection brings the count back to zero.
            events.tcpClosed(id, conn);
            Assert.Equal(0, info.conn_count);
            Assert.Equal(0, ATNetEvents.GetNewProcessCount());
        }

        [Fact]
        public void EventsApplyTheGroupRules()
        {
            // FirstSight leaves sleep with one open connection, whose id is next_id.
            ATNetExeInfo info = FirstSight();
            ulong id = next_id;
            var web = events.groups[(int)AT_NET_GROUP_TYPE.WEB];

            // BLOCK drops
            info.group_type = AT_NET_GROUP_TYPE.WEB;
            // Setting group_type directly reroutes sleep. Under BLOCK the packet is dropped, which
            // the later check of posted packets confirms.
            web.SetRule(AT_NET_RULE_TYPE.BLOCK);
            events.tcpSend(id, Mem("blocked"), 7);

            // LIMIT over the cap waits in the limit buffer
            web.SetRule(AT_NET_RULE_TYPE.LIMIT, 10, 0);
            // Right after a tick, 50 counted bytes put the group over its send cap of 10, so the
            // next packet is held in the buffer.
            WaitTick(web.qos);
            web.qos.CountPkt(AT_NET_PKT_TYPE.TCP, AT_NET_DIRECTION.SEND, 50);
            events.tcpSend(id, Mem("later"), 5);
            Assert.Equal(1, web.CountBuffer());

            // a group that lists the remote address takes the packet, even from a blocked program
            info.group_type = AT_NET_GROUP_TYPE.BLOCK;
            events.groups[(int)AT_NET_GROUP_TYPE.STREAM].AddIP("127.0.0.3");
            events.tcpSend(id, Mem("byip"), 4);
            // The held packet is released on a later tick while byip is posted at once, so the two
            // are compared sorted.
            Assert.Equal(new[] { "tcpSend:byip", "tcpSend:later" }, Posted(id, 2).OrderBy(p => p));

            // PASS: the process gets a driver pass rule on its next connect request
            info.group_type = AT_NET_GROUP_TYPE.PASS;
            var conn = new NF_TCP_CONN_INFO { processId = (uint)sleep.Id, remoteAddress = Addr("127.0.0.4") };
            // The PASS group makes the connect request put a driver rule for sleep's pid at the
            // head. ATNetRule.Clear removes it again.
            events.tcpConnectRequest(++next_id, ref conn);
            Assert.Equal((uint)sleep.Id, NFAPI.rules[0].processId);
            ATNetRule.Clear();

            // a connection the handler never saw passes as it is
            events.tcpSend(++next_id, Mem("unknown"), 7);
            Assert.Equal(new[] { "tcpSend:unknown" }, Posted(next_id, 1));
        }

        [Fact]
        public void EventsRouteAndDeliverUdp()
        {
            ATNetExeInfo info = FirstSight();
            info.group_type = AT_NET_GROUP_TYPE.GAME;
            var log = Run.TempFile();
            Environment.SetEnvironmentVariable("ROUTE_LOG", log);
            events.groups[(int)AT_NET_GROUP_TYPE.GAME].route.SetNetwork(7, "127.0.0.1");
            ulong id = ++next_id;
            events.udpCreated(id, new NF_UDP_CONN_INFO { processId = (uint)sleep.Id });
            // FirstSight's TCP connection already counts as one, so the UDP socket makes two.
            Assert.Equal(2, info.conn_count);

            // udpSend takes the remote address, data and options as pointers.
            events.udpSend(id, Mem(Addr("127.0.0.5")), Mem("ping"), 4, Mem(new byte[] { 9 }), 1);
            Assert.Equal(new[] { "udpSend:ping" }, Posted(id, 1));
            Assert.Equal(5, NFAPI.posted.First(p => p.id == id).remoteAddress[7]);
            // The all-ones mask makes this a route for that one host, through the gateway on
            // interface 7.
            Assert.Equal("route ADD 127.0.0.5 MASK 255.255.255.255 127.0.0.1 METRIC 1 IF 7", File.ReadAllText(log).Trim());
            events.groups[(int)AT_NET_GROUP_TYPE.GAME].route.SetNetwork(0);
            events.udpClosed(id, new NF_UDP_CONN_INFO { processId = (uint)sleep.Id });
            // Closing the UDP socket drops the count back to the TCP connection alone.
            Assert.Equal(1, info.conn_count);
        }

        [Fact]
        public void GroupMembership()
        {
            var group = new ATNetGroup("g", AT_NET_GROUP_TYPE.GAME);
            // A new group is disabled until it has a member.
            Assert.False(group.IsEnabled);
            group.AddExe(new[] { "/games/Foo.EXE", "bar" });
            // Stored names are normalized, so Foo.EXE becomes foo. ExistExe looks up what it is
            // given, so only the normalized form is found, and null is not.
            Assert.True(group.ExistExe("foo") && group.ExistExe("bar") && !group.ExistExe("Foo.EXE") && !group.ExistExe(null));
            Assert.True(group.IsEnabled);
            // The flag can be turned off while members exist.
            group.IsEnabled = false;
            Assert.False(group.IsEnabled);
            // RemoveExe normalizes its argument, so foo.exe removes foo.
            group.RemoveExe("foo.exe");
            Assert.False(group.ExistExe("foo"));
            group.AddIP("127.0.0.9");
            Assert.True(group.ExistIP("127.0.0.9"));
            group.RemoveIP("127.0.0.9");
            Assert.False(group.ExistIP("127.0.0.9"));
            group.AddCorp(" Valve ");
            // The padded, capitalised name still matches a longer lowercase corporation name that
            // starts with it. An unrelated name does not match.
            Assert.True(group.ExistCorp("valve corporation"));
            Assert.False(group.ExistCorp("steam"));
        }

        [Fact]
        public void LimitCapsEachDirection()
        {
            var group = new ATNetGroup("g", AT_NET_GROUP_TYPE.GAME, AT_NET_RULE_TYPE.LIMIT, 100, 0);
            // limit holds the send and the receive cap, here 100 and 0.
            Assert.Equal(new ulong[] { 100, 0 }, group.limit);
            Assert.False(group.IsLimit(AT_NET_DIRECTION.SEND, 10));
            group.qos.CountPkt(AT_NET_PKT_TYPE.UDP, AT_NET_DIRECTION.SEND, 101);
            group.qos.CountPkt(AT_NET_PKT_TYPE.UDP, AT_NET_DIRECTION.RECV, 1000);
            // 101 sent bytes exceed 100, so a 10-byte packet is limited. A zero-length packet is
            // not, and receive with cap 0 stays unlimited despite 1000 bytes.
            Assert.True(group.IsLimit(AT_NET_DIRECTION.SEND, 10));
            Assert.False(group.IsLimit(AT_NET_DIRECTION.SEND, 0));
            Assert.False(group.IsLimit(AT_NET_DIRECTION.RECV, 10));
            // Under ALLOW the caps stay stored but are not applied.
            group.SetRule(AT_NET_RULE_TYPE.ALLOW, 100, 0);
            Assert.False(group.IsLimit(AT_NET_DIRECTION.SEND, 10));
        }

        [Fact]
        public void LimitBufferReleasesInOrderOnTheTimer()
        {
            // With priority queues off, released packets are posted in buffer order.
            var group = new ATNetGroup("g", AT_NET_GROUP_TYPE.GAME, AT_NET_RULE_TYPE.LIMIT, 100, 0) { priority_enabled = false };
            var exe = new ATNetExeInfo("x");
            ulong id = ++next_id;
            // Starting at a fresh tick means the next tick releases against a send count of zero.
            WaitTick(group.qos);
            foreach (var text in new[] { "1".PadRight(60), "2".PadRight(60), "3".PadRight(60) })
            {
                IntPtr buf = Mem(text);
                Assert.True(group.EnqueueLimitBuffer(exe, AT_NET_DIRECTION.SEND, id, ref buf, 60));
            }
            // one tick releases until the cap is passed: 60, then 120 > 100
            Assert.Equal(2, Posted(id, 2).Length);
            // One slot of the send history holds the 120 bytes released on that tick.
            Assert.Single(group.qos.GetBytes(AT_NET_DIRECTION.SEND), b => b == 120);
            // The third packet waits for the next tick.
            Assert.Equal(1, group.CountBuffer());
            Assert.Equal(new[] { "1", "2", "3" }, Posted(id, 3).Select(p => p.Split(':')[1].Trim()));
            // The program's statistics counted all 180 bytes. Summing slots 0 to 59 covers the
            // whole minute, whichever slot was current.
            Assert.Equal(180UL, exe.GetByte(0, AT_NET_DIRECTION.SEND) + Enumerable.Range(1, 59).Aggregate(0UL, (s, i) => s + exe.GetByte((ulong)i, AT_NET_DIRECTION.SEND)));
        }

        [Fact]
        public void LimitBufferDropsWhenBlockedAndWhenFull()
        {
            var group = new ATNetGroup("g", AT_NET_GROUP_TYPE.GAME, AT_NET_RULE_TYPE.LIMIT, 100, 0) { buffer_size = 1 };
            ulong id = ++next_id;
            IntPtr buf = Mem("x"), remote = Mem(Addr("127.0.0.6")), options = Mem(new byte[0]);
            WaitTick(group.qos);
            // The buffer accepts a packet even with no program info.
            Assert.True(group.EnqueueLimitBuffer(null, AT_NET_DIRECTION.SEND, id, ref buf, 1));
            // A second packet finds the one-packet buffer full and is refused.
            Assert.False(group.EnqueueLimitBuffer(null, AT_NET_DIRECTION.SEND, id, ref buf, 1));
            group.buffer_full_suspended = true;
            // With buffer_full_suspended set, this UDP packet is accepted, and the driver records
            // its connection as suspended under the udp: key.
            Assert.True(group.EnqueueLimitBuffer(null, AT_NET_DIRECTION.SEND, id, ref buf, 1, ref remote, ref options, 0));
            Assert.Contains("udp:" + id, NFAPI.suspended);
            group.SetRule(AT_NET_RULE_TYPE.BLOCK);
            // Two ticks make sure one full tick ran under BLOCK. The held packets are then emptied
            // without being posted, which the 200 ms wait confirms.
            WaitTick(group.qos);
            WaitTick(group.qos);
            Assert.Equal(0, group.CountBuffer());
            Assert.Empty(Posted(id, 1, 200));
        }

        [Fact]
        public void PriorityQueuesDeliverEveryLevel()
        {
            // weights as documented: (PRIORITIES - priority) * 10, HIGHEST 50 ... LOWEST 10
            Assert.Equal(new[] { 50, 10 }, new[] { AT_NET_PRIORITY_TYPE.HIGHEST, AT_NET_PRIORITY_TYPE.LOWEST }.Select(p => (ATNetQoS.PRIORITIES - (int)p) * 10));
            ulong id = ++next_id;
            // Thirty packets for each priority level, all on one id, go into the static queues
            // that all groups share.
            foreach (AT_NET_PRIORITY_TYPE p in Enum.GetValues(typeof(AT_NET_PRIORITY_TYPE)))
                for (int i = 0; i < 30; i++)
                    ATNetQoS.EnqueuePriorityBuffer(new ATNetPacket(null, AT_NET_DIRECTION.RECV, id, Mem(p.ToString()), p.ToString().Length), p);
            // Every packet of every level comes out, and each queue ends empty.
            Assert.Equal(180, Posted(id, 180).Length);
            Assert.All(Enum.GetValues(typeof(AT_NET_PRIORITY_TYPE)).Cast<AT_NET_PRIORITY_TYPE>(), p => Assert.Equal(0, ATNetQoS.CountBuffer(p)));
        }

        [Fact]
        public void StatisticsCountPerSecondSlot()
        {
            var stat = new ATNetStatistics();
            // Slot 59 is the last of the minute. TCP and UDP add into the same slot and direction:
            // 100 + 50 = 150.
            stat.CountPkt(AT_NET_PKT_TYPE.TCP, 59, AT_NET_DIRECTION.SEND, 100);
            stat.CountPkt(AT_NET_PKT_TYPE.UDP, 59, AT_NET_DIRECTION.SEND, 50);
            Assert.Equal((150UL, 0UL, 0UL), (stat.GetByte(59, AT_NET_DIRECTION.SEND), stat.GetByte(59, AT_NET_DIRECTION.RECV), stat.GetByte(0, AT_NET_DIRECTION.SEND)));
            // Reset clears only the slot it is given.
            stat.Reset(59);
            Assert.Equal(0UL, stat.GetByte(59, AT_NET_DIRECTION.SEND));

            // the QoS timer moves to a cleared slot every second; GetBytes starts with the last full second
            var qos = new ATNetQoS();
            WaitTick(qos);
            // Counting right after a tick keeps the 500 bytes in one slot.
            qos.CountPkt(AT_NET_PKT_TYPE.TCP, AT_NET_DIRECTION.RECV, 500);
            Assert.Equal(500UL, qos.GetByte(AT_NET_DIRECTION.RECV));
            WaitTick(qos);
            // The next tick moves to a cleared slot, and the 500 bytes become the previous second.
            Assert.Equal(0UL, qos.GetByte(AT_NET_DIRECTION.RECV));
            Assert.Equal(500UL, qos.GetBytePrevious(AT_NET_DIRECTION.RECV));
            ulong[] history = qos.GetBytes(AT_NET_DIRECTION.RECV);
            Assert.Equal((int)ATNetStatistics.SECONDS, history.Length);
            // The history is SECONDS long, starts with that full second and holds nothing else.
            Assert.Equal(500UL, history[0]);
            Assert.Equal(500UL, history.Aggregate(0UL, (s, b) => s + b));
        }

        [Fact]
        public void ProgramInfoVisibilityAndConnections()
        {
            var exe = new ATNetExeInfo("sleep.exe", "/usr/bin/sleep");
            // Created with an existing path, the program is visible at once. With a name alone it
            // is not, and a missing path sets is_path_exist false.
            Assert.True(exe.Visible && exe.is_path_exist);
            Assert.False(new ATNetExeInfo("a.exe").Visible);
            Assert.False(new ATNetExeInfo("b.exe", "/no/such/b.exe").is_path_exist);
            // Sixteen seconds without access hide it. A counted packet shows it again, and Visible
            // can also be switched off directly.
            exe.latest_access = DateTime.Now.AddSeconds(-16);
            Assert.False(exe.Visible);
            exe.CountPkt(AT_NET_PKT_TYPE.TCP, 0, AT_NET_DIRECTION.SEND, 1);
            Assert.True(exe.Visible);
            exe.Visible = false;
            Assert.False(exe.Visible);
            // Array items run left to right: two increments reach 2, then decrements stop at 0
            // instead of going negative.
            Assert.Equal(new[] { 1, 2, 1, 0, 0 }, new[] { exe.IncConnectionCount(), exe.IncConnectionCount(), exe.DecConnectionCount(), exe.DecConnectionCount(), exe.DecConnectionCount() });
        }

        [Fact]
        public void PassRulesGoAheadOfTheBaseRules()
        {
            ATNetRule.Clear();
            ATNetRule.AddPass(10);
            // Each pass rule goes to the head, so 11 ends up before 10. The repeated AddPass(10)
            // adds nothing.
            ATNetRule.AddPass(11);
            ATNetRule.AddPass(10);
            Assert.Equal(new uint[] { 11, 10 }, NFAPI.rules.Select(r => r.processId));
            ATNetRule.DelPass(10);
            ATNetRule.Reset();
            Assert.Equal(new uint[] { 11, 0, 0 }, NFAPI.rules.Select(r => r.processId));
            Assert.Equal(new[] { 127, 0, 0, 1 }, NFAPI.rules[1].remoteIpAddress.Select(b => (int)b));
            Assert.Equal((uint)(NF_FILTERING_FLAG.NF_FILTER | NF_FILTERING_FLAG.NF_INDICATE_CONNECT_REQUESTS), NFAPI.rules[2].filteringFlag);
            // Clear empties both the driver rules and rule_pass.
            ATNetRule.Clear();
            Assert.Empty(NFAPI.rules);
            Assert.Empty(ATNetRule.rule_pass);
        }

        [Fact]
        public void RoutesFollowTheChosenAdapter()
        {
            var log = Run.TempFile();
            Environment.SetEnvironmentVariable("ROUTE_LOG", log);
            // Each command the route object runs shows up in the ROUTE_LOG file, so the log is its
            // full history.
            var route = new ATNetRoute();
            route.Route("127.0.0.7");                       // no adapter chosen: nothing
            route.SetNetwork(3, "127.0.0.1");
            route.Route("127.0.0.7");
            route.Route("127.0.0.7");                       // once per address
            route.Route("127.0.0.8 DELETE 0.0.0.0");        // not an address: kept, no command
            route.SetNetwork(3, "127.0.0.2");               // same adapter: routes stay
            route.Route("127.0.0.9");
            // Change rewrites an existing route to a new gateway and interface.
            route.list["127.0.0.9"].Change("127.0.0.1", 4);
            // Remove deletes a route by its address alone.
            route.Remove("127.0.0.7");
            route.SetNetwork(5);                            // another adapter: all removed
            Assert.Empty(route.list);
            Assert.Equal(new[] {
                "route ADD 127.0.0.7 MASK 255.255.255.255 127.0.0.1 METRIC 1 IF 3",
                "route ADD 127.0.0.9 MASK 255.255.255.255 127.0.0.2 METRIC 1 IF 3",
                "route CHANGE 127.0.0.9 MASK 255.255.255.255 127.0.0.1 METRIC 1 IF 4",
                "route DELETE 127.0.0.7",
                "route DELETE 127.0.0.9" }, File.ReadAllLines(log));
        }
    }
}
