using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Newtonsoft.Json;
using TordaRix.Helpers;
using Xunit;
using static DUTUtil.DUTResultMsg;

namespace Tests
{
    // What TordaRix.exe's router helpers read: the JSON of out/DUTUtil.exe, deserialized as
    // Helpers/BriveriaRouter.cs does it, and the Wi-Fi list GWiFi gets from ScanWifi.exe, which
    // it runs from the folder of AT.dll (ATWin.ExeDir).
    public class RouterTests
    {
        const string Router = "127.0.0.2 admin admin";

        static readonly string[] Gateways = NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.OperationalStatus == OperationalStatus.Up && new[] { NetworkInterfaceType.Ethernet, NetworkInterfaceType.GigabitEthernet, NetworkInterfaceType.Wireless80211 }.Contains(n.NetworkInterfaceType))
            .SelectMany(n => n.GetIPProperties().GatewayAddresses).Select(g => g.Address)
            .Where(a => a.AddressFamily == AddressFamily.InterNetwork).Select(a => a.ToString()).Distinct().ToArray();

        // The example router and a router on each gateway of this machine
        static T Dut<T>(string args)
        {
            var routers = Run.TempFile();
            File.WriteAllText(routers, File.ReadAllText(Path.Combine(Run.Stubs, "routers.txt"))
                + string.Concat(Gateways.Select(gw => $"\n[{gw}]\nNetMask=255.255.255.0\nSSID=Gateway\nProductID=GW-1\nOperationMode=3\n")));
            return JsonConvert.DeserializeObject<T>(Run.Program("DUTUtil.exe", args, new Dictionary<string, string> { ["DUTUTIL_ROUTERS"] = routers }));
        }

        [Fact]
        public void AuthorizationGivesTheLoginAndTheRoutersQoS()
        {
            var login = Dut<BriveriaRouterAuthorization>("authorization " + Router);

            Assert.Equal(0, login.Result);
            Assert.False(login.QoSEnable);
            Assert.Equal(1, login.QoSType);
            Assert.Equal(0, login.Adaptive.Type);
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, login.Adaptive.Customize);
            Assert.Equal(102400, login.Traditional.Download);

            // The router item shows ResultMsg in its message box
            var failed = Dut<BriveriaRouterAuthorization>("authorization 127.0.0.2 admin wrong");
            Assert.Equal((int)DUT_RESULT.DUT_RESULT_LOGIN_AUTH_ACCOUNTFAIL, failed.Result);
            Assert.NotNull(failed.ResultMsg);
        }

        [Fact]
        public void GameBoostSwitchesOnAndOff()
        {
            // As the game boost window runs DUTUtil.exe through the helpers, then logs in again
            var routers = Run.TempFile();
            File.Copy(Path.Combine(Run.Stubs, "routers.txt"), routers);
            Environment.SetEnvironmentVariable("DUTUTIL_ROUTERS", routers);
            Func<BriveriaRouterAuthorization> login = () => JsonConvert.DeserializeObject<BriveriaRouterAuthorization>(
                Run.Program("DUTUtil.exe", "authorization " + Router, new Dictionary<string, string> { ["DUTUTIL_ROUTERS"] = routers }));

            BriveriaRouter.EnableQoSAdaptive("127.0.0.2", "admin", "admin", 0, 1000, 2000, "{\"customize\":[5,4,3,2,1,0]}", out DUT_RESULT result);
            Assert.Equal(DUT_RESULT.DUT_RESULT_SUCCESS, result);
            var on = login();
            Assert.Equal((true, 1, 0, 1000, 2000), (on.QoSEnable, on.QoSType, on.Adaptive.Type, on.Adaptive.Upload, on.Adaptive.Download));
            Assert.Equal(new[] { 5, 4, 3, 2, 1, 0 }, on.Adaptive.Customize);

            BriveriaRouter.DisableQoS("127.0.0.2", "admin", "admin", out result);
            Assert.Equal(DUT_RESULT.DUT_RESULT_SUCCESS, result);
            Assert.False(login().QoSEnable);
        }

        [Fact]
        public void DiscoverListsTheRoutersOnTheGateways()
        {
            var found = Dut<BriveriaRouterDiscover>("infosvDiscover").DUT_PKT_GET_INFO;

            Assert.Equal(Gateways.OrderBy(ip => ip), found.Select(r => r.ip).OrderBy(ip => ip));
            foreach (var router in found)
            {
                Assert.Equal("GW-1", router.ProductID);
                Assert.Equal(3, router.OperationMode);
                // The router list keeps its own objects and copies each scan onto them
                var kept = new BriveriaRouterInfo();
                router.CopyTo(kept);
                Assert.Equal(JsonConvert.SerializeObject(router), JsonConvert.SerializeObject(kept));
            }
        }

        [Fact]
        public void ChannelSpecListGivesWhatTheWifiSettingWindowReads()
        {
            var spec = Dut<BriveriaRouterSpec>("getChannelSpecListBCM " + Router);

            Assert.Equal(0, spec.Result);
            Assert.Equal("1", (string)spec.config["wl0_bw"]);
            Assert.Equal("3", (string)spec.config["wl1_bw"]);
            Assert.Equal(Enumerable.Range(1, 11).Select(c => c.ToString()), spec.spec.get_wl_channel_list_2g.chan_20m.chanlist.Cast<string>());
            var bw80 = spec.spec.get_wl_channel_list_5g.chan_80m;
            Assert.Equal("44/80", bw80.chanspec[bw80.chanlist.IndexOf("44")] as string);

            // The window shows a failed switch by its code's text
            var failed = Dut<BriveriaRouterResult>("setChannel 127.0.0.9 admin admin 1 44/80");
            Assert.Equal("Failed to connect() to host or proxy. ( Error Code: -9 )", GetDescription((DUT_RESULT)failed.Result));
        }

        [Fact]
        public void WifiListGivesTheCurrentConnectionAndAllNetworks()
        {
            Environment.SetEnvironmentVariable("SCANWIFI_NETWORKS", Path.Combine(Run.Stubs, "ScanWifi", "networks.txt"));
            GWifiInfoList wifi = GWiFi.GetWifiList();

            GWifiInfo current = Assert.Single(wifi.current);
            Assert.Equal("127.0.0.2", current.Gateway);
            Assert.Equal(2.4, current.Band);
            Assert.Equal(6, current.Channel);
            Assert.Equal(82, current.Signal);
            Assert.Equal(5, wifi.all.Count);
            Assert.Equal(new[] { true, false }, wifi.all.Where(w => w.Channel == 6).Select(w => w.Current));
            Assert.Equal(5.0, wifi.all.Single(w => w.SSID == "TordaRix-5G").Band);
        }
    }
}
