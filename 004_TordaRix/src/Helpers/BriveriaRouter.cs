/*
 * Holds the types for JSON printed by a DUTUtil.exe helper process, plus static wrappers that
 * build a quoted command line, run the tool through ATProcess.Execute, and read its output.
 * Discover, Authorization and GetChannelSpecList deserialize the whole output with Json.NET.
 * SetChannel, StartService, EnableQoSAdaptive and DisableQoS keep only the Result code through
 * GetResult. ShowMsgBox shows the text for such a code in a modal window.
 */
using AT.Lib;
using TordaRix.Pages;
using GameTurbo.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using static DUTUtil.DUTResultMsg;

namespace TordaRix.Helpers
{
    /// <summary>
    /// Json.NET fills these fields by matching their names to the output's keys, so renaming a
    /// field stops it from being filled.
    /// </summary>
    public class BriveriaRouterChanSpecs
    {
        public BriveriaRouterChanSpec auto;
        public BriveriaRouterChanSpec chan_20m;
        public BriveriaRouterChanSpec chan_40m;
        public BriveriaRouterChanSpec chan_80m;
    }
    public class BriveriaRouterChannelList
    {
        public BriveriaRouterChanSpecs get_wl_channel_list_2g;
        public BriveriaRouterChanSpecs get_wl_channel_list_5g;
        public BriveriaRouterChanSpecs get_wl_channel_list_5g_2;
    }
    /// <summary>
    /// config, channel and txpower stay as loose dictionaries whose values are what Json.NET
    /// produced for each key.
    /// </summary>
    public class BriveriaRouterSpec: BriveriaRouterResult
    {
        public IDictionary<string, object> config;
        public BriveriaRouterChannelList spec;
        public IDictionary<string, object> channel;
        public IDictionary<string, object> txpower;
    }

    public class BriveriaRouterInfo
    {
        // 路由器IP地址
        public string ip { get; set; }
        // 路由器的SSID
        public string SSID { get; set; }
        // 子网掩码
        public string NetMask { get; set; }
        // 路由器产品ID
        public string ProductID { get; set; }
        // 固件版本号
        public string FirmwareVersion { get; set; }
        // 操作模式 0(Wireless router) 1(Access Point) 2(Media bridge) 3(AiMesh router)
        public int OperationMode { get; set; }
        // 路由器MAC地址
        public string MacAddress { get; set; }
        // 当前操作模式，具体可参考sw_mode.7z定义
        public int sw_mode { get; set; }
        // 路由器对内开放http端口
        public int HttpPort { get; set; }
        // 路由器对内开放https端口
        public int HttpsPort { get; set; }
        // 路由器AiHome API Level信息
        public int AiHomeApiLevel { get; set; }
        // 路由器对外开放http端口
        public int AppHttpPort { get; set; }
        // 路由器对外Api Level信息
        public int AppApiLevel { get; set; }
        // 路由器的设备名称
        public string HostName { get; set; }
        // 路由器WAN口ip地址
        public string WANIPAddr { get; set; }
        // 路由器WAN口连接状态，0以下： 0：WAN口未连接，2：WAN口连接中 1：WAN有异常，3：WAN口成功连接
        public int WANState { get; set; }

        /// <summary>
        /// Copies these scan values onto target; a derived target keeps its own members.
        /// </summary>
        public void CopyTo(BriveriaRouterInfo target)
        {
            // Reflects over typeof(BriveriaRouterInfo) rather than GetType(), so only this class's
            // public properties are read and set, each through its own getter and setter.
            foreach (var property in typeof(BriveriaRouterInfo).GetProperties())
            {
                property.SetValue(target, property.GetValue(this));
            }
        }
    }

    public class BriveriaRouterDiscover : BriveriaRouterResult
    {
        /// <summary>
        /// The routers found, one entry each; the field name must match the output key.
        /// </summary>
        public IList<BriveriaRouterInfo> DUT_PKT_GET_INFO;
    }

    /// <summary>
    /// Result and ResultMsg are shared by every response type; GetResult reads the same Result key
    /// from raw output.
    /// </summary>
    public class BriveriaRouterResult
    {
        public int Result;
        public string ResultMsg;
    }


    public class BriveriaRouter : GHelper<BriveriaRouter>
    {
        BriveriaRouter()
        {

        }

        /// <summary>
        /// Escapes a value for the standard Windows command-line parsing used when the caller wraps
        /// it in quotes. Backslashes are literal unless they come before a quote, so a run before a
        /// quote is doubled and one more is added to escape the quote. `a\"b` becomes `a\\\"b`,
        /// which parses back to a\"b. Null or empty gives "", which quotes to an empty argument.
        /// </summary>
        static string EscapeArg(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    ++backslashes;
                    continue;
                }
                if (c == '"')
                {
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    sb.Append('\\', backslashes);
                }
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled because the caller appends a closing quote, so
            // `dir\` becomes `dir\\` and `"dir\\"` parses as dir\.
            sb.Append('\\', backslashes * 2);
            return sb.ToString();
        }

        public static BriveriaRouterAuthorization Authorization(string ip, string account, string password)
        {
            string res;
            // The output JSON maps to BriveriaRouterAuthorization, which carries the Result code
            // and the router's QoS state.
            ATProcess.Execute(ATWin.ExeDir + "\\DUTUtil.exe", string.Format("authorization \"{0}\" \"{1}\" \"{2}\"", EscapeArg(ip), EscapeArg(account), EscapeArg(password)), out res);
            return JsonConvert.DeserializeObject<BriveriaRouterAuthorization>(res);
        }

        public static BriveriaRouterDiscover Discover()
        {
            string resString;
            // Discovery takes no arguments; the output lists the routers found.
            ATProcess.Execute(ATWin.ExeDir + "\\DUTUtil.exe", "infosvDiscover", out resString);

            return JsonConvert.DeserializeObject<BriveriaRouterDiscover>(resString);
        }

        public static BriveriaRouterSpec GetChannelSpecList(string ip, string account, string password)
        {
            string resString;
            ATProcess.Execute(ATWin.ExeDir + "\\DUTUtil.exe", string.Format("getChannelSpecListBCM \"{0}\" \"{1}\" \"{2}\"", EscapeArg(ip), EscapeArg(account), EscapeArg(password)), out resString);

            return JsonConvert.DeserializeObject<BriveriaRouterSpec>(resString);
        }

        public static void SetChannel(string ip, string account, string password, int band, string channel, out DUT_RESULT error_code)
        {
            string resString;
            // band is an int, so it needs no escaping inside its quotes; the channel string is
            // escaped like the login.
            ATProcess.Execute(ATWin.ExeDir + "\\DUTUtil.exe", string.Format("setChannel \"{0}\" \"{1}\" \"{2}\" \"{3}\" \"{4}\"", EscapeArg(ip), EscapeArg(account), EscapeArg(password), band, EscapeArg(channel)), out resString);
            // Only the Result code is kept; the rest of the output is discarded.
            error_code = GetResult(resString);
        }
        
        public static void StartService(string ip, string account, string password, out DUT_RESULT error_code)
        {
            string resString;
            ATProcess.Execute(ATWin.ExeDir + "\\DUTUtil.exe", string.Format("startSingleService \"{0}\" \"{1}\" \"{2}\"", EscapeArg(ip), EscapeArg(account), EscapeArg(password)), out resString);
            error_code = GetResult(resString);
        }

        /// <summary>
        /// Game boost on: QoS on with type 1 and the given adaptive type, upload, download and
        /// customize JSON ({"customize":[...]}). DUTUtil.exe's path is built as GWiFi builds
        /// ScanWifi.exe's.
        /// </summary>
        public static void EnableQoSAdaptive(string ip, string account, string password, int type, int upload, int download, string customize, out DUT_RESULT error_code)
        {
            string resString;
            // The numbers go unquoted. The customize JSON is escaped so its quotes survive:
            // {"customize":[1,2]} is passed as "{\"customize\":[1,2]}".
            ATProcess.Execute(Path.Combine(ATWin.ExeDir, "DUTUtil.exe"), string.Format("enableQoSAdaptive \"{0}\" \"{1}\" \"{2}\" {3} {4} {5} \"{6}\"", EscapeArg(ip), EscapeArg(account), EscapeArg(password), type, upload, download, EscapeArg(customize)), out resString);
            error_code = GetResult(resString);
        }

        public static void DisableQoS(string ip, string account, string password, out DUT_RESULT error_code)
        {
            string resString;
            ATProcess.Execute(Path.Combine(ATWin.ExeDir, "DUTUtil.exe"), string.Format("disableQoS \"{0}\" \"{1}\" \"{2}\"", EscapeArg(ip), EscapeArg(account), EscapeArg(password)), out resString);
            error_code = GetResult(resString);
        }

        /// <summary>
        /// The output's Result; UNKNOWN when the output is missing, is not JSON, or has no
        /// integer Result.
        /// </summary>
        static DUT_RESULT GetResult(string resString)
        {
            try
            {
                int res;
                // Reads only the top-level Result token. {"Result": 0, ...} gives 0, while "1.5"
                // fails TryParse and yields UNKNOWN. A null input throws at Trim and is caught.
                // The cast accepts any integer, even one with no named DUT_RESULT member.
                if (int.TryParse(JObject.Parse(resString.Trim())?.SelectToken("Result")?.ToString(), out res))
                {
                    return (DUT_RESULT)res;
                }
            }
            catch
            {
            }
            return DUT_RESULT.DUT_RESULT_RESPONSE_STATUS_UNKNOWN;
        }


        public void ShowMsgBox(DUT_RESULT code)
        {
            // GetDescription comes from DUTUtil.DUTResultMsg through the using static import.
            var window = new MsgBoxWindow(GetDescription(code));
            window.ShowDialog();
        }
    }


}
