/*
 * Runs one device-management command per process and prints its outcome as a single-line JSON
 * object on standard output. Main picks a handler from the first argument. Most handlers sign in
 * through Connect using the address, account and password in the next three arguments, call
 * SelnoNia.DUTUtil operations on the shared client, then drop it with Logout. They collect keys in
 * one shared JObject and end at a NotDone label that adds a ResultMsg text for the numeric Result
 * code before printing. Discovery instead finds devices through the default gateways of active
 * wired and wireless interfaces.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace TordaRix.ASUSDUTUtil
{
    class Program
    {
        /// <summary>
        /// Client for the current command. Connect replaces it and Logout clears it, so the
        /// handlers use it only between a successful Connect and NotDone.
        /// </summary>
        private static SelnoNia.DUTUtil dut = null;
        /// <summary>
        /// The single response object for the process. JObject.Add throws on a repeated name, so
        /// each path may add "Result" only once, and "ResultMsg" only after it.
        /// </summary>
        private static JObject jdata = new JObject();
        /// <summary>
        /// Last status code from the client. It starts as COULDNT_CONNECT, which is what
        /// getChannelSpecListBCM reports if it never changes it.
        /// </summary>
        private static SelnoNia.DUTUtil.DUT_RESULT result = SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_COULDNT_CONNECT; 

        /// <summary>
        /// Handles one command per run. With no arguments it exits silently, and an unrecognised
        /// command name prints nothing.
        /// </summary>
        static void Main(string[] args)
        {
            if (args.Length <= 0) { return; }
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
                case "setChannel":
                    setChannel(args);
                    break;
                case "getChannelSpecListBCM":
                    getChannelSpecListBCM(args);
                    break;
                case "startSingleService":
                    startSingleService(args);
                    break;
            }
            GetGateways();
        }

        /// <summary>
        /// Only clears the static reference. No call is made on the client, so nothing is sent to
        /// the device here.
        /// </summary>
        static void Logout()
        {
            dut = null;
        }

        /// <summary>
        /// Collects every gateway address on interfaces of the three listed types that are
        /// operationally up. Addresses are added as strings, in interface order and with no
        /// de-duplication, so a gateway shared by two interfaces appears twice.
        /// </summary>
        static List<string> GetGateways()
        {
            List<string> gws = new List<string>();
            var nics = NetworkInterface.GetAllNetworkInterfaces().Where(
                nic =>
                new NetworkInterfaceType[] { NetworkInterfaceType.Ethernet, NetworkInterfaceType.GigabitEthernet, NetworkInterfaceType.Wireless80211 }.Contains(nic.NetworkInterfaceType)
                );
            foreach (var n in nics)
            {
                if (n.OperationalStatus == OperationalStatus.Up)
                {
                    var props = n.GetIPProperties();
                    foreach (var gw in props?.GatewayAddresses)
                    {
                        gws.Add(gw.Address.ToString());

                    }
                }

            }
            return gws;
        }

        /// <summary>
        /// Any exception during setup or sign-in becomes COULDNT_CONNECT, so the caller only ever
        /// sees a result code. The router is always reached on port 80 with a 10-second timeout.
        /// </summary>
        static SelnoNia.DUTUtil.DUT_RESULT Connect(string ip, string account, string password)
        {
            SelnoNia.DUTUtil.DUT_RESULT result = SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_COULDNT_CONNECT;
            try
            {
                // The client is assigned before authorization so that, once this returns SUCCESS,
                // the handlers can use dut for the same session.
                dut = null;
                dut = new SelnoNia.DUTUtil();
                dut.hostAddress(ip.Trim(), 80, SelnoNia.DUTUtil.PROTOCOL_TYPE_HTTP);
                dut.connectTimeout(10);
                result = (SelnoNia.DUTUtil.DUT_RESULT)dut.authorization(account, password);
            }
            catch
            {
                result = SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_COULDNT_CONNECT;
            }
            return result;
        }

        /// <summary>
        /// Signs in, then reports the QoS settings read from the device. "Result" holds only the
        /// sign-in status; each later read that fails is written with its fallback values (type -1,
        /// zero rates, null) and does not change "Result".
        /// </summary>
        static void Authorization(string[] args)
        {
            if (args.Length < 4)
            {
                //參數不足
                jdata.Add("Result", (int)SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_INVALID_VALUE);
                goto NotDone;
            }

            result = Connect(args[1], args[2], args[3]);
            jdata.Add("Result", (int)result);
            if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {                
                goto NotDone;
            }

            uint QoSEnable = 0;
            uint QoSType = 0;

            result = (SelnoNia.DUTUtil.DUT_RESULT)dut.RT_getQoS(ref QoSEnable, ref QoSType);
            if (result == SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                // The device reports enablement as a number; only 1 becomes true, so any other
                // value reads as disabled.
                jdata.Add("QoSEnable", QoSEnable == 1);
                jdata.Add("QoSType", QoSType);
            } else {
                jdata.Add("QoSEnable", false);
                jdata.Add("QoSType", -1);
            }

            uint adaptive_type = 0, adaptive_upload = 0, adaptive_download = 0;
            string adaptive_customize = null;
            result = (SelnoNia.DUTUtil.DUT_RESULT)dut.RT_getQoSAdaptive(ref adaptive_type, ref adaptive_upload, ref adaptive_download, ref adaptive_customize);
            if (result == SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                JObject jAdaptive = new JObject();
                jAdaptive.Add("Type", adaptive_type);
                jAdaptive.Add("Upload", adaptive_upload);
                jAdaptive.Add("Download", adaptive_download);
                try
                {
                    // Only the "customize" property of the returned JSON is kept. If the string is
                    // null or not valid JSON, Parse throws and the "Customize" key is left out. If
                    // it parses but lacks that property, SelectToken yields null.
                    JToken jCustomize = JObject.Parse(adaptive_customize);
                    jAdaptive.Add("Customize", jCustomize.SelectToken("customize"));
                }
                catch { }
                                
                jdata.Add("Adaptive", jAdaptive);
            } else
            {
                JObject jAdaptive = new JObject();
                jAdaptive.Add("Type", -1);
                jAdaptive.Add("Upload", 0);
                jAdaptive.Add("Download", 0);
                jAdaptive.Add("Customize", null);

                jdata.Add("Adaptive", jAdaptive);
            }

            // This call reuses the adaptive rate variables as its out values. On failure the
            // fallback writes literal zeros, so the values from the adaptive read never reach
            // "Traditional".
            result = (SelnoNia.DUTUtil.DUT_RESULT)dut.RT_getQoSTraditional(ref adaptive_upload, ref adaptive_download);
            if (result == SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                JObject jTraditional = new JObject();
                jTraditional.Add("Upload", adaptive_upload);
                jTraditional.Add("Download", adaptive_download);

                jdata.Add("Traditional", jTraditional);
            }
            else
            {
                JObject jTraditional = new JObject();
                jTraditional.Add("Upload", 0);
                jTraditional.Add("Download", 0);

                jdata.Add("Traditional", jTraditional);
            }

            string bandwidth_limiter = null;
            result = (SelnoNia.DUTUtil.DUT_RESULT)dut.RT_getQoSBandwidthLimiter(ref bandwidth_limiter);
            if (result == SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                // Stored as the raw string from the device, not parsed into JSON.
                jdata.Add("BandwidthLimiter", bandwidth_limiter);
            } else
            {
                jdata.Add("BandwidthLimiter", null);
            }


NotDone:
            Logout();
            if (jdata.ContainsKey("Result"))
            {
                // Turns the numeric code into its message text through the library, so ResultMsg
                // always matches the code in "Result".
                jdata.Add("ResultMsg", SelnoNia.DUTUtil.strError((int)jdata["Result"]));
            }
            Console.WriteLine(jdata.ToString(Newtonsoft.Json.Formatting.None));
        }

        /// <summary>
        /// Needs eight arguments. Its steps are: sign in, make sure QoS is on in adaptive mode,
        /// write the adaptive settings, then restart the service so they apply. The first failing
        /// step's code becomes "Result", and later steps are skipped.
        /// </summary>
        static void EnableQoSAdaptive(string[] args)
        {
            //主程式名稱 0:3 args[0]
            //IP address args[1]
            //account args[2]
            //password args[3]
            //QoS Adaptive Type
            //Upload
            //Download
            //Customize

            if (args.Length < 8)
            {
                //參數不足
                jdata.Add("Result", (int)SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_INVALID_VALUE);
                goto NotDone;
            }

            result = Connect(args[1], args[2], args[3]);
            if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                jdata.Add("Result", (int)result);
                goto NotDone;
            }

            uint QoSEnable = 0;
            uint QoSType = 0;
            result = (SelnoNia.DUTUtil.DUT_RESULT)dut.RT_getQoS(ref QoSEnable, ref QoSType);
            if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                jdata.Add("Result", (int)result);
                goto NotDone;
            }

            // setQoS is sent only when QoS is off, or on with another type. Example: enable 1 and
            // type ADAPTIVE skip the write, while enable 1 with any other type switches to
            // ADAPTIVE. An enable value other than 0 or 1 also skips it.
            if ((QoSEnable == 0) || (QoSEnable == 1 && QoSType != (uint)SelnoNia.DUTUtil.QOS_TYPE.ADAPTIVE))
            {
                result = (SelnoNia.DUTUtil.DUT_RESULT)dut.RT_setQoS(1, (uint)SelnoNia.DUTUtil.QOS_TYPE.ADAPTIVE);
                if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
                {
                    jdata.Add("Result", (int)result);
                    goto NotDone;
                }
            }


            uint adaptive_type = 0;
            if (!uint.TryParse(args[4], out adaptive_type))
            {
                jdata.Add("Result", (int)SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_INVALID_VALUE);
                goto NotDone;
            }

            uint adaptive_upload = 0;
            if (!uint.TryParse(args[5], out adaptive_upload))
            {
                jdata.Add("Result", (int)SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_INVALID_VALUE);
                goto NotDone;
            }

            uint adaptive_download = 0;
            if (!uint.TryParse(args[6], out adaptive_download))
            {
                jdata.Add("Result", (int)SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_INVALID_VALUE);
                goto NotDone;
            }

            // The customize argument goes through unchanged as a string; only type, upload and
            // download are checked as unsigned integers.
            result = (SelnoNia.DUTUtil.DUT_RESULT)dut.RT_setQoSAdaptive(adaptive_type, adaptive_upload, adaptive_download, args[7]);
            if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                jdata.Add("Result", (int)result);
                goto NotDone;
            }

            // The settings take effect only after this restart. A restart failure is reported even
            // though the settings were already written.
            result = (SelnoNia.DUTUtil.DUT_RESULT)dut.RT_restartService();
            if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                jdata.Add("Result", (int)result);
                goto NotDone;
            }
            jdata.Add("Result", (int)result);


NotDone:

            Logout();
            if (jdata.ContainsKey("Result"))
            {
                jdata.Add("ResultMsg", SelnoNia.DUTUtil.strError((int)jdata["Result"]));
            }
            Console.WriteLine(jdata.ToString(Newtonsoft.Json.Formatting.None));

            return;
        }

        /// <summary>
        /// Turns QoS off and restarts the service. If QoS is not reported as enabled, it answers
        /// SUCCESS without writing or restarting anything.
        /// </summary>
        static void DisableQoS(string[] args)
        {
            //主程式名稱 0:3 args[0]
            //IP address args[1]
            //account args[2]
            //password args[3]

            if (args.Length < 4)
            {
                //參數不足
                jdata.Add("Result", (int)SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_INVALID_VALUE);
                goto NotDone;
            }

            result = Connect(args[1], args[2], args[3]);
            if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                jdata.Add("Result", (int)result);
                goto NotDone;
            }

            uint QoSEnable = 0;
            uint QoSType = 0;
            result = (SelnoNia.DUTUtil.DUT_RESULT)dut.RT_getQoS(ref QoSEnable, ref QoSType);
            if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                jdata.Add("Result", (int)result);
                goto NotDone;
            }

            if (QoSEnable != 1)
            {
                jdata.Add("Result", (int)SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS);
                goto NotDone;
            }

            // Sends the current type back with enable 0, so only the on/off state changes.
            result = (SelnoNia.DUTUtil.DUT_RESULT)dut.RT_setQoS(0, QoSType);
            if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                jdata.Add("Result", (int)result);
                goto NotDone;
            }

            result = (SelnoNia.DUTUtil.DUT_RESULT)dut.RT_restartService();
            if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                jdata.Add("Result", (int)result);
                goto NotDone;
            }
            jdata.Add("Result", (int)result);
NotDone:

            Logout();
            if (jdata.ContainsKey("Result"))
            {
                jdata.Add("ResultMsg", SelnoNia.DUTUtil.strError((int)jdata["Result"]));
            }

            Console.WriteLine(jdata.ToString(Newtonsoft.Json.Formatting.None));
            return;
        }

        static void DiscoverInfosv(string[] args)
        {
            uint timeout = 2000;
            string jData = string.Empty;

            if(args.Length >= 2)
            {
                try { timeout = uint.Parse(args[1]); } catch { }
                if(timeout <= 0) { timeout = 1500; }
            }
            
            
            if (SelnoNia.DUTUtil.infosvDiscover(timeout, ref jData)==0) { Console.Write(jData); }

        }

        /// <summary>
        /// Finds devices in two passes over the gateways. First it runs a subnet discovery from
        /// each gateway and keeps entries with an IP not seen before. Then it asks any gateway
        /// address not yet listed for its info directly over HTTP on port 80. The output has only
        /// "DUT_PKT_GET_INFO", an array that may be empty, and no "Result".
        /// </summary>
        static void DiscoverInfosv2(string[] args)
        {
            uint timeout = 2000;
            if (args.Length >= 2)
            {
                // uint.Parse throws on text, negative numbers or overflow before assigning, so
                // timeout keeps 2000. A parsed 0 is also reset to 2000, because for a uint "<= 0"
                // means exactly 0.
                try { timeout = uint.Parse(args[1]); } catch { }
                if (timeout <= 0) { timeout = 2000; }
            }

            List<string> gateways = GetGateways();
            JArray jArray = new JArray(); //List<JObject>
            List<string> jItemIp = new List<string>(); //List<string>

            foreach (var gw in gateways)
            {
                string jData = string.Empty;
                if (SelnoNia.DUTUtil.infosvDiscoverBySubnet(timeout, 5, gw, ref jData) == 0)
                {
                    JToken jToken = JObject.Parse(jData)?.SelectToken("DUT_PKT_GET_INFO");
                    if (jToken != null)
                    {
                        foreach (JObject item in jToken.Children<JObject>())
                        {
                            string ip = item?.SelectToken("ip")?.ToString();
                            // De-duplicates by the "ip" text across gateways. An entry without
                            // "ip" yields null, so only the first such entry is kept.
                            if (jItemIp.Contains(ip) == false)
                            {
                                jArray.Add(item);
                                jItemIp.Add(ip);
                            }
                        }
                    }
                }
            }

            foreach (var gw in gateways)
            {
                // A gateway that discovery already listed under its own address is not queried
                // again.
                if (jItemIp.Contains(gw)) { continue; }
                SelnoNia.DUTUtil.APP_GET_INFO app_get_info = new SelnoNia.DUTUtil.APP_GET_INFO();
                if (SelnoNia.DUTUtil.RT_getInfo(gw, 80, SelnoNia.DUTUtil.PROTOCOL_TYPE_HTTP, 15, ref app_get_info) == 0)
                {
                    JObject jItem = new JObject();
                    var ipbytes = app_get_info.DutPktGetInfo.ip;
                    string ip = ((ipbytes >> 24) & 0xff).ToString() + "." + ((ipbytes >> 16) & 0xff).ToString() + "." + ((ipbytes >> 8) & 0xff).ToString() + "." + ((ipbytes) & 0xff).ToString();

                    jItem.Add("ip", ip);
                    jItem.Add("SSID", app_get_info.DutPktGetInfo.pkt_get_info.SSID);
                    jItem.Add("NetMask", app_get_info.DutPktGetInfo.pkt_get_info.NetMask);
                    jItem.Add("ProductID", app_get_info.DutPktGetInfo.pkt_get_info.ProductID);
                    jItem.Add("FirmwareVersion", app_get_info.DutPktGetInfo.pkt_get_info.FirmwareVersion);
                    byte[] mac = app_get_info.DutPktGetInfo.pkt_get_info.MacAddress;
                    // BitConverter gives upper-case hex pairs joined by dashes, for example
                    // "0A-1B-2C". This becomes "0a:1b:2c".
                    string macString = BitConverter.ToString(mac).Replace("-", ":").ToLower();
                    jItem.Add("MacAddress", macString);
                    jArray.Add(jItem);
                }
            }

            jdata.Add("DUT_PKT_GET_INFO", jArray);
            Console.WriteLine(jdata.ToString(Newtonsoft.Json.Formatting.None));

        }

        /// <summary>
        /// Reads the wireless configuration, channel-spec lists, current channel and transmit power
        /// into "config", "spec", "channel" and "txpower". Unlike the other handlers, "Result" is
        /// set once at NotDone from the last status, unless the argument check already set it.
        /// </summary>
        static void getChannelSpecListBCM(string[] args)
        {
            if (args.Length < 4)
            {
                //參數不足
                jdata.Add("Result", (int)SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_INVALID_VALUE);
                goto NotDone;
            }

            result = Connect(args[1], args[2], args[3]);
            if (result == SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {

                try
                {
                    string config = string.Empty;
                    result = (SelnoNia.DUTUtil.DUT_RESULT)dut.RT_getWirelessConfig(ref config);
                    // Leaving through goto from inside try is allowed. It skips the spec, channel
                    // and txpower reads, and the failing code becomes "Result".
                    if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS) { goto NotDone; }

                    JToken jToken = JObject.Parse(config.Trim());
                    jdata.Add("config", jToken);

                }
                catch { }

                JObject jSpec = new JObject();
                
                // "spec" is added before it is filled. The merges below change this same object,
                // so their content appears in the output.
                jdata.Add("spec", jSpec);
                // Asks for lists with indexes 0, 1 and 2 and merges each returned JSON object into
                // "spec". The first failure stops the loop, so "spec" keeps the earlier indexes
                // while that failure code becomes "Result".
                for (uint i = 0; i <= 2; i++)
                {
                    string channelSpecListBCM = string.Empty;
                    result = (SelnoNia.DUTUtil.DUT_RESULT)dut.RT_getChannelSpecListBCM(i, ref channelSpecListBCM);
                    // A list that is not valid JSON is skipped silently, but its SUCCESS status
                    // still lets the loop and the later reads go on.
                    if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS) { break; }
                    try
                    {
                        JToken jToken = JObject.Parse(channelSpecListBCM.Trim());
                        jSpec.Merge(jToken);
                    }
                    catch { }
                }

                

                // Channel and transmit power are read only if every spec request succeeded.
                if (result == SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
                {
                    try
                    {
                        string chanspec = string.Empty;
                        result = (SelnoNia.DUTUtil.DUT_RESULT)dut.RT_getChannelSpec(ref chanspec);
                        if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS) { goto NotDone; }

                        JToken jToken = JObject.Parse(chanspec.Trim());
                        jdata.Add("channel", jToken);

                    }
                    catch { }

                    try
                    {
                        string txpower = string.Empty;
                        result = (SelnoNia.DUTUtil.DUT_RESULT)dut.RT_getWirelessTxPower(ref txpower);
                        if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS) { goto NotDone; }

                        JToken jToken = JObject.Parse(txpower.Trim());
                        jdata.Add("txpower", jToken);
                    }
                    catch { }
                }
            }

        NotDone:
            Logout();
            if (jdata.ContainsKey("Result") == false)
            {
                jdata.Add("Result", (int)result);
            }

            if (jdata.ContainsKey("Result"))
            {
                jdata.Add("ResultMsg", SelnoNia.DUTUtil.strError((int)jdata["Result"]));
            }
            Console.WriteLine(jdata.ToString(Newtonsoft.Json.Formatting.None));
            return;
        }

        /// <summary>
        /// Needs six arguments: the sign-in triple, then a channel type as an unsigned integer and
        /// a channel-spec string passed through unchanged. Only the code from the device's write is
        /// reported; no restart follows.
        /// </summary>
        static void setChannel(string[] args)
        {

            if (args.Length < 6)
            {
                //參數不足
                jdata.Add("Result", (int)SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_INVALID_VALUE);
                goto NotDone;
            }

            result = Connect(args[1], args[2], args[3]);
            if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                jdata.Add("Result", (int)result);
                goto NotDone;
            }


            uint ch_type = 0;
            if (!uint.TryParse(args[4], out ch_type))
            {
                jdata.Add("Result", (int)SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_INVALID_VALUE);
                goto NotDone;
            }

            result = (SelnoNia.DUTUtil.DUT_RESULT)dut.RT_setChannelSpec(ch_type, args[5]);
            if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                jdata.Add("Result", (int)result);
                goto NotDone;
            }

            jdata.Add("Result", (int)result);


NotDone:
            Logout();
            if (jdata.ContainsKey("Result"))
            {
                jdata.Add("ResultMsg", SelnoNia.DUTUtil.strError((int)jdata["Result"]));
            }
            Console.WriteLine(jdata.ToString(Newtonsoft.Json.Formatting.None));
            return;

        }

        /// <summary>
        /// Always starts the wireless service type. Any arguments after the sign-in triple are
        /// ignored.
        /// </summary>
        static void startSingleService(string[] args)
        {
            ulong type = SelnoNia.DUTUtil.START_SERVICE_WIRELESS;


            if (args.Length < 4)
            {
                //參數不足
                jdata.Add("Result", (int)SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_INVALID_VALUE);
                goto NotDone;
            }

            result = Connect(args[1], args[2], args[3]);
            if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                jdata.Add("Result", (int)result);
                goto NotDone;
            }


            result = (SelnoNia.DUTUtil.DUT_RESULT)dut.RT_startSingleService(type);
            if (result != SelnoNia.DUTUtil.DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                jdata.Add("Result", (int)result);
                goto NotDone;
            }

            jdata.Add("Result", (int)result);


        NotDone:
            Logout();
            if (jdata.ContainsKey("Result"))
            {
                jdata.Add("ResultMsg", SelnoNia.DUTUtil.strError((int)jdata["Result"]));
            }
            Console.WriteLine(jdata.ToString(Newtonsoft.Json.Formatting.None));
            return;

        }
    }
}
