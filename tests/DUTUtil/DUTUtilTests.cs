using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    public class DUTUtilTests
    {
        // The example router of stubs/routers.txt and its login
        const string Router = "127.0.0.2 admin admin";

        static string Routers(string text = null)
        {
            var path = Run.TempFile();
            File.WriteAllText(path, text ?? File.ReadAllText(Path.Combine(Run.Stubs, "routers.txt")));
            return path;
        }

        static JObject Dut(string routers, string args)
        {
            return JObject.Parse(Run.Program("DUTUtil.exe", args, new Dictionary<string, string> { ["DUTUTIL_ROUTERS"] = routers }));
        }

        [Fact]
        public void InfosvDiscoverListsTheRoutersOnThisMachinesGateways()
        {
            // The gateways this machine reports, as the program itself asks for them
            var gateways = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && new[] { NetworkInterfaceType.Ethernet, NetworkInterfaceType.GigabitEthernet, NetworkInterfaceType.Wireless80211 }.Contains(n.NetworkInterfaceType))
                .SelectMany(n => n.GetIPProperties().GatewayAddresses).Select(g => g.Address)
                .Where(a => a.AddressFamily == AddressFamily.InterNetwork).Distinct().ToList();
            var text = File.ReadAllText(Path.Combine(Run.Stubs, "routers.txt"));
            var expected = new List<string>();
            foreach (var gw in gateways)
            {
                var near = gw.GetAddressBytes();
                near[3] = (byte)(near[3] == 2 ? 3 : 2);
                var neighbour = string.Join(".", near);
                // The gateway's router does not answer discovery, so only the direct query finds it
                text += $"\n[{gw}]\nNetMask=255.255.255.0\nSSID=gateway\nMacAddress=0A:0B:0C:0D:0E:0F\ninfosvr=0\n[{neighbour}]\nNetMask=255.255.255.0\nSSID=neighbour\nOperationMode=3\n";
                expected.Add(neighbour);
                expected.Add(gw.ToString());
            }

            var found = (JArray)Dut(Routers(text), "infosvDiscover 100")["DUT_PKT_GET_INFO"];

            Assert.Equal(expected.OrderBy(ip => ip), found.Select(r => (string)r["ip"]).OrderBy(ip => ip));
            foreach (var r in found)
                if ((string)r["SSID"] == "gateway")
                    Assert.Equal("0a:0b:0c:0d:0e:0f", (string)r["MacAddress"]);
                else
                    Assert.Equal(3, (int)r["OperationMode"]);
        }

        [Fact]
        public void AuthorizationReportsTheRoutersQoS()
        {
            var r = Dut(Routers(), "authorization " + Router);

            Assert.Equal(0, (int)r["Result"]);
            Assert.Equal("Success", (string)r["ResultMsg"]);
            Assert.False((bool)r["QoSEnable"]);
            Assert.Equal(1, (int)r["QoSType"]);
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, r["Adaptive"]["Customize"].ToObject<int[]>());
            Assert.Equal(102400, (int)r["Traditional"]["Download"]);
        }

        [Fact]
        public void EnableQoSAdaptiveStoresTheSettings()
        {
            var routers = Routers();

            Assert.Equal(0, (int)Dut(routers, "enableQoSAdaptive " + Router + " 3 1000 2000 \"{\\\"customize\\\":[5,4,3,2,1,0]}\"")["Result"]);

            var r = Dut(routers, "authorization " + Router);
            Assert.True((bool)r["QoSEnable"]);
            Assert.Equal(1, (int)r["QoSType"]);
            Assert.Equal(3, (int)r["Adaptive"]["Type"]);
            Assert.Equal(1000, (int)r["Adaptive"]["Upload"]);
            Assert.Equal(2000, (int)r["Adaptive"]["Download"]);
            Assert.Equal(new[] { 5, 4, 3, 2, 1, 0 }, r["Adaptive"]["Customize"].ToObject<int[]>());
        }

        [Fact]
        public void EnableQoSAdaptiveWithANonNumberStoresNoValues()
        {
            var routers = Routers();

            Assert.Equal(-3, (int)Dut(routers, "enableQoSAdaptive " + Router + " 3 1000 fast {}")["Result"]);

            // QoS was switched on before the numbers were read; the adaptive values stay
            var r = Dut(routers, "authorization " + Router);
            Assert.True((bool)r["QoSEnable"]);
            Assert.Equal(0, (int)r["Adaptive"]["Type"]);
        }

        [Fact]
        public void DisableQoSTurnsQoSOffAndKeepsItsType()
        {
            var routers = Routers(File.ReadAllText(Path.Combine(Run.Stubs, "routers.txt")).Replace("qos_enable=0", "qos_enable=1").Replace("qos_type=1", "qos_type=2"));

            Assert.Equal(0, (int)Dut(routers, "disableQoS " + Router)["Result"]);
            var r = Dut(routers, "authorization " + Router);
            Assert.False((bool)r["QoSEnable"]);
            Assert.Equal(2, (int)r["QoSType"]);
            // Already off
            Assert.Equal(0, (int)Dut(routers, "disableQoS " + Router)["Result"]);
        }

        [Fact]
        public void GetChannelSpecListBCMGivesWhatTheAppReads()
        {
            var r = Dut(Routers(), "getChannelSpecListBCM " + Router);

            Assert.Equal(0, (int)r["Result"]);
            Assert.Equal(JTokenType.String, r["config"]["wl0_bw"].Type);
            Assert.Equal("3", (string)r["config"]["wl1_bw"]);
            var list = r["spec"]["get_wl_channel_list_5g"]["chan_80m"];
            Assert.Equal("44", (string)list["chanlist"][2]);
            Assert.Equal("44/80", (string)list["chanspec"][2]);
            Assert.NotNull(r["spec"]["get_wl_channel_list_2g"]["auto"]);
            // The router has no third band, and the channel and tx power still follow
            Assert.NotNull(r["channel"]);
            Assert.NotNull(r["txpower"]);
        }

        [Fact]
        public void SetChannelIsShownByTheNextChannelList()
        {
            var routers = Routers();

            Assert.Equal(0, (int)Dut(routers, "setChannel " + Router + " 1 44/80")["Result"]);

            Assert.Equal("44/80", (string)Dut(routers, "getChannelSpecListBCM " + Router)["channel"]["wl1_chanspec"]);
        }

        [Fact]
        public void StartSingleServiceSucceedsAfterLogin()
        {
            var r = Dut(Routers(), "startSingleService " + Router);

            Assert.Equal(0, (int)r["Result"]);
            Assert.Equal("Success", (string)r["ResultMsg"]);
        }

        [Theory]
        [InlineData("authorization 127.0.0.2 admin wrong", -42)]
        [InlineData("authorization 127.0.0.9 admin admin", -9)]
        [InlineData("authorization 127.0.0.2 admin", -3)]
        [InlineData("enableQoSAdaptive 127.0.0.2 admin admin 3 1000 2000", -3)]
        [InlineData("disableQoS 127.0.0.2 admin wrong", -42)]
        [InlineData("getChannelSpecListBCM 127.0.0.2 admin wrong", -42)]
        [InlineData("setChannel 127.0.0.2 admin admin 1", -3)]
        [InlineData("setChannel 127.0.0.2 admin admin 5GHz 44/80", -3)]
        [InlineData("startSingleService 127.0.0.2 admin wrong", -42)]
        public void AFailedStepGivesOnlyItsResult(string args, int result)
        {
            var r = Dut(Routers(), args);

            Assert.Equal(result, (int)r["Result"]);
            Assert.NotNull((string)r["ResultMsg"]);
            Assert.Equal(2, r.Count);
        }
    }
}
