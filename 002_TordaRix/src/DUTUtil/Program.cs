/*
 * Runs one command against a network device per process and prints the outcome as a single line of
 * compact JSON. Main picks the command from the first argument. Connect builds the shared dut
 * session, and each command adds its keys to the shared jdata object, calls Logout and then prints
 * jdata. The device commands read and change QoS settings. Discovery instead sends per-subnet
 * queries, one for each active gateway, and merges the devices it finds.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using static TordaRix.DUTUtil;

namespace DUTUtil
{
    class Program
    {
        /// <summary>
        /// Session created by Connect and dropped by Logout. Commands that use it must call Connect
        /// first and only touch it after a successful result.
        /// </summary>
        private static TordaRix.DUTUtil dut = null;
        /// <summary>
        /// The one output object for the process. Each command adds every key at most once on any
        /// path, because adding a key that already exists would throw.
        /// </summary>
        private static JObject jdata = new JObject();
        /// <summary>
        /// Last device result, shared by the command methods. Each overwrites it, so the JSON
        /// "Result" key holds the outcome that was reported, not necessarily this field's final
        /// value.
        /// </summary>
        private static DUT_RESULT result = DUT_RESULT.DUT_RESULT_COULDNT_CONNECT;
        static void Main(string[] args)
        {
            // With no arguments, or with a command name not listed below, nothing is printed and
            // the process exits.
            if (args.Length == 0)
                return;
            switch (args[0])
            {
                case "infosvDiscover":
                    DiscoverInfosv2(args);
                    break;
                case "authorization":
                    Authorization(args);
                    break;
                case "enableQoSAdaptive":
                    EnableQoSAdaptive(args);
                    break;
                case "disableQoS":
                    DisableQoS(args);
                    break;
            }
        }

        private static void Logout()
        {
            dut = null;
        }

        private static List<string> GetGateways()
        {
            List<string> gateways = new List<string>();
            // Only wired Ethernet, gigabit Ethernet and Wi-Fi adapters are considered, so
            // loopback, tunnel and other adapter types contribute no gateways.
            var nics = NetworkInterface.GetAllNetworkInterfaces().Where((NetworkInterface nic) => new NetworkInterfaceType[] { NetworkInterfaceType.Ethernet, NetworkInterfaceType.GigabitEthernet, NetworkInterfaceType.Wireless80211 }.Contains(nic.NetworkInterfaceType));
            foreach (NetworkInterface nic in nics)
            {
                // Adapters that are down are skipped even if they still list gateway addresses.
                if (nic.OperationalStatus == OperationalStatus.Up)
                {
                    foreach (var gateway in nic.GetIPProperties()?.GatewayAddresses)
                    {
                        // Addresses are added as text, IPv4 or IPv6. The same gateway can appear
                        // twice if two adapters report it.
                        gateways.Add(gateway.Address.ToString());
                    }
                }
            }
            return gateways;
        }

        /// <summary>
        /// Returns the device's authorization result, or COULDNT_CONNECT when the library throws at
        /// any step. On that path dut may be left as a half-configured instance.
        /// </summary>
        private static DUT_RESULT Connect(string ip, string account, string password)
        {
            DUT_RESULT result = DUT_RESULT.DUT_RESULT_COULDNT_CONNECT;
            try
            {
                // Any earlier session is released before a new one is built, so the commands
                // always talk to the host given in this call.
                dut = null;
                dut = new TordaRix.DUTUtil();
                // Surrounding whitespace in the address argument is trimmed. The connection always
                // uses port 80 over HTTP.
                dut.hostAddress(ip.Trim(), 80, PROTOCOL_TYPE_HTTP);
                dut.connectTimeout(10);
                result = (DUT_RESULT)dut.authorization(account, password);
            }
            catch
            {
                result = DUT_RESULT.DUT_RESULT_COULDNT_CONNECT;
            }
            return result;
        }

        /// <summary>
        /// Expects args: command, host, account, password. Output always has "Result", the connect
        /// outcome. On success it adds QoS, adaptive, traditional and bandwidth-limiter sections. A
        /// failed read fills its section with placeholders and does not change "Result".
        /// </summary>
        private static void Authorization(string[] args)
        {
            if (args.Length < 4)
            {
                // With too few arguments no connection is attempted, and the output is just
                // {"Result": INVALID_VALUE}.
                jdata.Add("Result", (int)DUT_RESULT.DUT_RESULT_INVALID_VALUE);
            }
            else
            {
                //hostAddress  set the IP address or hostname of the device you want to connect
                result = Connect(args[1], args[2], args[3]);
                jdata.Add("Result", (int)result);
                if (result == DUT_RESULT.DUT_RESULT_SUCCESS)
                {
                    // QOS
                    uint enable = 0;
                    uint type = 0;
                    result = (DUT_RESULT)dut.RT_getQoS(ref enable, ref type);
                    if (result == DUT_RESULT.DUT_RESULT_SUCCESS)
                    {
                        // The device reports enable as a number. Only exactly 1 becomes true, so
                        // any other value is shown as false.
                        jdata.Add("QoSEnable", enable == 1);
                        jdata.Add("QoSType", type);
                    }
                    else
                    {
                        jdata.Add("QoSEnable", false);
                        // -1 marks a failed read, so consumers can tell it from a real type value.
                        jdata.Add("QoSType", -1);
                    }
                    // AdaptiveQoS
                    uint adaptiveType = 0;
                    uint upload = 0;
                    uint download = 0;
                    string customizeJson = null;
                    result = (DUT_RESULT)dut.RT_getQoSAdaptive(ref adaptiveType, ref upload, ref download, ref customizeJson);
                    if (result == DUT_RESULT.DUT_RESULT_SUCCESS)
                    {
                        JObject jQoSA = new JObject();
                        jQoSA.Add("Type", adaptiveType);
                        jQoSA.Add("Upload", upload);
                        jQoSA.Add("Download", download);
                        try
                        {
                            // If the customize string fails to parse, the exception is swallowed
                            // and "Customize" is left out of the adaptive section, while Type,
                            // Upload and Download are still reported.
                            var jCustomize = JObject.Parse(customizeJson);
                            jQoSA.Add("Customize", jCustomize.SelectToken("customize"));
                        }
                        catch { }
                        jdata.Add("Adaptive", jQoSA);
                    }
                    else
                    {
                        JObject jQoSA = new JObject();
                        jQoSA.Add("Type", -1);
                        jQoSA.Add("Upload", 0);
                        jQoSA.Add("Download", 0);
                        jQoSA.Add("Customize", null);
                        jdata.Add("Adaptive", jQoSA);
                    }
                    // Traditional QoS
                    result = (DUT_RESULT)dut.RT_getQoSTraditional(ref upload, ref download);
                    if (result == DUT_RESULT.DUT_RESULT_SUCCESS)
                    {
                        JObject jQoST = new JObject();
                        jQoST.Add("Upload", upload);
                        jQoST.Add("Download", download);
                        jdata.Add("Traditional", jQoST);
                    }
                    else
                    {
                        JObject jQoST = new JObject();
                        jQoST.Add("Upload", 0);
                        jQoST.Add("Download", 0);
                        jdata.Add("Traditional", jQoST);
                    }
                    // Bandwidth Limiter
                    string bandwidthLimiter = null;
                    result = (DUT_RESULT)dut.RT_getQoSBandwidthLimiter(ref bandwidthLimiter);
                    if (result == DUT_RESULT.DUT_RESULT_SUCCESS)
                    {
                        jdata.Add("BandwidthLimiter", bandwidthLimiter);
                    }
                    else
                    {
                        jdata.Add("BandwidthLimiter", null);
                    }
                }
            }
            // The session is dropped before printing, so output is written after the device work
            // is finished.
            Logout();
            Console.WriteLine(jdata.ToString(Formatting.None));
        }

        /// <summary>
        /// Expects args: command, host, account, password, adaptive type, upload, download,
        /// customize string. It switches the device to adaptive QoS if needed, writes the adaptive
        /// settings, then restarts the service. The first failure ends the chain and becomes
        /// "Result".
        /// </summary>
        private static void EnableQoSAdaptive(string[] args)
        {
            if (args.Length < 8)
            {
                jdata.Add("Result", (int)DUT_RESULT.DUT_RESULT_INVALID_VALUE);
            }
            else
            {
                //hostAddress  set the IP address or hostname of the device you want to connect
                result = Connect(args[1], args[2], args[3]);
                if (result != DUT_RESULT.DUT_RESULT_SUCCESS)
                {
                    jdata.Add("Result", (int)result);
                }
                else
                {
                    // QOS
                    uint enable = 0;
                    uint type = 0;
                    result = (DUT_RESULT)dut.RT_getQoS(ref enable, ref type);
                    if (result != DUT_RESULT.DUT_RESULT_SUCCESS)
                    {
                        jdata.Add("Result", (int)result);
                    }
                    else
                    {
                        // The QoS mode is written only when QoS is off or set to another type. For
                        // example, with enable=1 and type already ADAPTIVE, no write happens and
                        // result stays SUCCESS from the read.
                        if (enable == 0 || type != (uint)QOS_TYPE.ADAPTIVE)
                        {
                            result = (DUT_RESULT)dut.RT_setQoS(1, (uint)QOS_TYPE.ADAPTIVE);
                            if (result != DUT_RESULT.DUT_RESULT_SUCCESS)
                            {
                                jdata.Add("Result", (int)result);
                            }
                        }
                        // The mode switch happens before the numeric arguments are checked. If,
                        // for example, args[5] is "abc", QoS is already set to adaptive but no
                        // settings are written and no restart is made.
                        if (result == DUT_RESULT.DUT_RESULT_SUCCESS)
                        {
                            uint Type;
                            // TryParse rejects negatives, fractions and values above
                            // uint.MaxValue, so "-1" or "1.5" give INVALID_VALUE.
                            if(!uint.TryParse(args[4],out Type))
                            {
                                jdata.Add("Result", (int)DUT_RESULT.DUT_RESULT_INVALID_VALUE);
                            }
                            else
                            {
                                uint Upload;
                                if (!uint.TryParse(args[5], out Upload))
                                {
                                    jdata.Add("Result", (int)DUT_RESULT.DUT_RESULT_INVALID_VALUE);
                                }
                                else
                                {
                                    uint Download;
                                    if (!uint.TryParse(args[6], out Download))
                                    {
                                        jdata.Add("Result", (int)DUT_RESULT.DUT_RESULT_INVALID_VALUE);
                                    }
                                    else
                                    {
                                        // The customize argument is passed through as given, with
                                        // no check on its format here.
                                        result = (DUT_RESULT)dut.RT_setQoSAdaptive(Type, Upload, Download, args[7]);
                                        if (result != DUT_RESULT.DUT_RESULT_SUCCESS)
                                        {
                                            jdata.Add("Result", (int)result);
                                        }
                                        else
                                        {
                                            // The settings are followed by a service restart. The
                                            // reported "Result" is the restart's outcome, SUCCESS
                                            // on the normal path.
                                            result = (DUT_RESULT)dut.RT_restartService();
                                            if(result!= DUT_RESULT.DUT_RESULT_SUCCESS)
                                            {
                                                jdata.Add("Result", (int)result);
                                            }
                                            else
                                            {
                                                jdata.Add("Result", (int)result);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            Logout();
            Console.WriteLine(jdata.ToString(Formatting.None));
        }

        /// <summary>
        /// Expects args: command, host, account, password. If QoS is already off, it reports
        /// SUCCESS without writing anything. Otherwise it turns QoS off and restarts the service.
        /// </summary>
        private static void DisableQoS(string[] args)
        {
            if (args.Length < 4)
            {
                jdata.Add("Result", (int)DUT_RESULT.DUT_RESULT_INVALID_VALUE);
            }
            else
            {
                //hostAddress  set the IP address or hostname of the device you want to connect
                result = Connect(args[1], args[2], args[3]);
                if (result != DUT_RESULT.DUT_RESULT_SUCCESS)
                {
                    jdata.Add("Result", (int)result);
                }
                else
                {
                    // QOS
                    uint enable = 0;
                    uint type = 0;
                    result = (DUT_RESULT)dut.RT_getQoS(ref enable, ref type);
                    if (result != DUT_RESULT.DUT_RESULT_SUCCESS)
                    {
                        jdata.Add("Result", (int)result);
                    }
                    else if (enable == 1)
                    {
                        // The current type is written back with enable=0, so the chosen QoS type
                        // is kept for when QoS is turned on again.
                        result = (DUT_RESULT)dut.RT_setQoS(0, type);
                        if (result != DUT_RESULT.DUT_RESULT_SUCCESS)
                        {
                            jdata.Add("Result", (int)result);
                        }
                        else
                        {
                            result = (DUT_RESULT)dut.RT_restartService();
                            if (result != DUT_RESULT.DUT_RESULT_SUCCESS)
                            {
                                jdata.Add("Result", (int)result);
                            }
                            else
                            {
                                jdata.Add("Result", (int)result);
                            }
                        }
                    }
                    else
                    {
                        // Covers every enable value other than 1, treating them all as already
                        // disabled.
                        jdata.Add("Result", (int)DUT_RESULT.DUT_RESULT_SUCCESS);
                    }
                }
            }
            Logout();
            Console.WriteLine(jdata.ToString(Formatting.None));
        }

        /// <summary>
        /// Runs a single broadcast-style discovery with a timeout from args[1], or 2000 if none is
        /// given, and writes the library's device text unchanged. On failure it prints nothing.
        /// </summary>
        private static void DiscoverInfosv(string[] args)
        {
            uint mTimeOut = 2000;
            string mDevicesInfo = string.Empty;
            if (args.Length >= 2)
            {
                try
                {
                    mTimeOut = UInt32.Parse(args[1]);
                }
                catch { }
                // The timeout is unsigned, so this only catches 0. Negative or non-numeric text
                // throws in Parse and keeps the 2000 default.
                if (mTimeOut <= 0)
                {
                    mTimeOut = 1500;
                }
            }
            var ret = (DUT_RESULT)TordaRix.DUTUtil.infosvDiscover(mTimeOut, ref mDevicesInfo);
            if (ret == DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                Console.Write(mDevicesInfo);
            }
        }


        /// <summary>
        /// Queries the subnet of each active gateway and merges the devices found into one
        /// "DUT_PKT_GET_INFO" array. If there are no gateways, or no replies, the output is an
        /// empty array.
        /// </summary>
        private static void DiscoverInfosv2(string[] args)
        {
            uint mTimeOut = 2000;
            if (args.Length >= 2)
            {
                try
                {
                    // A timeout that is not numeric or is negative throws here and keeps 2000. For
                    // example, "infosvDiscover abc" and "infosvDiscover 0" both end up with 2000.
                    mTimeOut = UInt32.Parse(args[1]);
                }
                catch { }
                if (mTimeOut <= 0)
                {
                    mTimeOut = 2000;
                }
            }
            List<string> gateways = GetGateways();
            JArray infosArray = new JArray();
            List<string> ipList = new List<string>();
            foreach (var gateway in gateways)
            {
                string mDevicesInfo = string.Empty;
                // Each gateway's query is independent. A failed result for one gateway only skips
                // its devices, and the loop goes on to the next.
                DUT_RESULT ret = (DUT_RESULT)TordaRix.DUTUtil.infosvDiscoverBySubnet(mTimeOut, 5, gateway, ref mDevicesInfo);
                if (ret == DUT_RESULT.DUT_RESULT_SUCCESS)
                {
                    var json = JObject.Parse(mDevicesInfo);
                    var infos = json?.SelectToken("DUT_PKT_GET_INFO");
                    if (infos != null)
                    {
                        // Only object entries under the key are read. Other token kinds in that
                        // array are ignored.
                        foreach (var jobject in infos.Children<JObject>())
                        {
                            string ip = jobject.SelectToken("ip")?.ToString();
                            // Devices are de-duplicated by their "ip" value across all gateways.
                            // The first gateway to report an address wins. Entries with no "ip"
                            // key share a single null slot, so only the first of them is kept.
                            if (!ipList.Contains(ip))
                            {
                                infosArray.Add(jobject);
                                ipList.Add(ip);
                            }
                        }
                    }
                }
            }
            // Unlike the device commands, discovery output has no "Result" key, only the merged
            // device array.
            jdata.Add("DUT_PKT_GET_INFO", infosArray);
            Console.WriteLine(jdata.ToString(Formatting.None));
        }

    }
}
