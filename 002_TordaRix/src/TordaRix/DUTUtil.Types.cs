/*
 * Declares, inside the partial DUTUtil class, the enumerations, packed structs and delegate types
 * that carry data between managed code and a native library through platform invoke. Result codes
 * are negative integers with zero for success. Every struct uses sequential layout with Pack = 1
 * and fixed-size MarshalAs buffers, so its byte layout follows field order and declared sizes
 * exactly; reordering or resizing a field shifts every later offset. Larger structs embed smaller
 * ones inline: WEBDAV_INFO, HWCTRL_INFO and SWCTRL_INFO make up DEVICE_INFO, which goes into
 * STORAGE_INFO, which goes into DUT_PKT_GET_INFO. Cdecl callback delegates let native code call
 * managed methods, and the public handler delegates give the signatures that callers supply.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.InteropServices;

namespace TordaRix
{
    public partial class DUTUtil
    {
        /// <summary>
        /// Values run without gaps from -60 up to 0, and every failure is negative, so a test of
        /// result &lt; 0 catches each named error. Casting an int outside that range gives an
        /// unnamed enum value rather than an exception.
        /// </summary>
        public enum DUT_RESULT
        {
            DUT_RESULT_UNSUPPORT_AMAS_RE_MODE_SETUP = -60,
            DUT_RESULT_API_DEPRECATED = -59,
            DUT_RESULT_SET_AVS_AUTH_CODE_FAIL = -58,
            DUT_RESULT_MODEL_NAME_NOT_MATCH = -57,
            DUT_RESULT_PROCESS_BUSY_NOT_READY = -56,
            DUT_RESULT_TIMEZONE_OFFSET_OUT_OF_RANGE = -55,
            DUT_RESULT_NO_WIRELESS_INTERFACE = -54,
            DUT_RESULT_NO_WAN_INTERFACE = -53,
            DUT_RESULT_NO_DATA = -52,
            DUT_RESULT_BUFFER_TOO_SMALL = -51,
            DUT_RESULT_REGION_CODE_NOT_SUPPORT = -50,
            DUT_RESULT_APIMETHOD_NOT_SUPPORT = -49,
            DUT_RESULT_LOGIN_AUTH_NOLOGIN = -48,
            DUT_RESULT_LOGIN_AUTH_ISLOGOUT = -47,
            DUT_RESULT_LOGIN_AUTH_LOGINLOCK = -46,
            DUT_RESULT_LOGIN_AUTH_REFERERFAIL = -45,
            DUT_RESULT_LOGIN_AUTH_WEB_NOREFERER = -44,
            DUT_RESULT_LOGIN_AUTH_NOREFERER = -43,
            DUT_RESULT_LOGIN_AUTH_ACCOUNTFAIL = -42,
            DUT_RESULT_LOGIN_AUTH_AUTHFAIL = -41,
            DUT_RESULT_LOGIN_AUTH_NOTOKEN = -40,
            DUT_RESULT_LIST_IS_FULL = -39,
            DUT_RESULT_LIST_IS_EMPTY = -38,
            DUT_RESULT_INDEX_OUT_OF_RANGE = -37,
            DUT_RESULT_CURLE_ESCAPE_FAILED = -36,
            DUT_RESULT_JSON_C_ALLOCATE_FAILED = -35,
            DUT_RESULT_SETUP_PARENT_AP_FAILED = -34,
            DUT_RESULT_MEM_ALLOCATE_FAILED = -33,
            DUT_RESULT_NOT_FOUND_DATA = -32,
            DUT_RESULT_NOT_SUPPORT_APIMETHOD = -31,
            DUT_RESULT_FILE_TRANSFER_ABORTED = -30,
            DUT_RESULT_FILE_OPERATE_FAILED = -29,
            DUT_RESULT_FILE_OPEN_FAILED = -28,
            DUT_RESULT_JSON_UNABLE_TO_PARSE = -27,
            DUT_RESULT_ASUSTOKEN_AUTH_FAILED = -26,
            DUT_RESULT_NOT_LOGGED = -25,
            DUT_RESULT_INFOSV_INIT_FAILED = -24,
            DUT_RESULT_SOCKET_SENDTO_ERROR = -23,
            DUT_RESULT_SOCKET_SETOPT_ERROR = -22,
            DUT_RESULT_SOCKET_BIND_ERROR = -21,
            DUT_RESULT_SOCKET_CREATE_ERROR = -20,
            DUT_RESULT_LOGIN_DUT_EXECPTION = -19,
            DUT_RESULT_LOGIN_DUT_FAIL = -18,
            DUT_RESULT_CURL_GOT_NOTHING = -17,
            DUT_RESULT_LOGIN_DENIED = -16,
            DUT_RESULT_SSL_CONNECT_ERROR = -15,
            DUT_RESULT_HTTP_POST_ERROR = -14,
            DUT_RESULT_OPERATION_TIMEDOUT = -13,
            DUT_RESULT_CURLE_OUT_OF_MEMORY = -12,
            DUT_RESULT_HTTP_RETURNED_ERROR = -11,
            DUT_RESULT_REMOTE_ACCESS_DENIED = -10,
            DUT_RESULT_COULDNT_CONNECT = -9,
            DUT_RESULT_COULDNT_RESOLVE_HOST = -8,
            DUT_RESULT_COULDNT_RESOLVE_PROXY = -7,
            DUT_RESULT_URL_MALFORMAT = -6,
            DUT_RESULT_CURL_FAILED_INIT = -5,
            DUT_RESULT_UNABLE_PARSE_CONTENT = -4,
            DUT_RESULT_INVALID_VALUE = -3,
            DUT_RESULT_INVALID_HANDLE = -2,
            DUT_RESULT_FAILED = -1,
            DUT_RESULT_SUCCESS = 0,
        };

        /// <summary>
        /// Underscores are needed because a C# identifier cannot start with a digit; with no
        /// explicit values, _2GHZ is 0 and _5GHZ is 1.
        /// </summary>
        public enum WLAN_BAND
        {
            _2GHZ,
            _5GHZ
        };

        /// <summary>
        /// Positional values run 0 to 4. The auth fields in the structs below are plain ints, so
        /// reading one as this enum needs a cast, and any value above 4 has no name.
        /// </summary>
        public enum WLAN_AUTH
        {
            OPEN,
            SHARED,
            WPAPSK,
            WPA2PSK,
            UNKNOWN
        };

        /// <summary>
        /// Positional values from NONE = 0 to UNKNOWN = 4; these values come from member order, so
        /// inserting a member renumbers every later one.
        /// </summary>
        public enum WLAN_ENCRYPT
        {
            NONE,
            WEP,
            TKIP,
            AES,
            UNKNOWN
        };

        /// <summary>
        /// Members are not in numeric order of the standards: _11B is 3 and _11N is 7, with
        /// _UNKNOWN at 8.
        /// </summary>
        public enum WLAN_MODE
        {
            _11A,      /* Mode A */
            _11AN,     /* Mixed A and 802.11n */
            _11AC,     /* Mixed A/N/AC */
            _11B,      /* Mode B */
            _11BG,     /* Mixed B/G */
            _11BGN,    /* Mixed B/G/N */
            _11G,      /* Mode G */
            _11N,      /* Mixed G and 802.11n */
            _UNKNOWN,
        };

        /// <summary>
        /// _NONE is 0, _64BIT is 1 and _128BIT is 2; the numbers are positions, not key lengths.
        /// </summary>
        public enum WLAN_WEP_TYPE
        {
            _NONE,
            _64BIT,
            _128BIT,
        };

        /// <summary>
        /// DISCONNECTED is 0, so the default value of this enum reads as disconnected.
        /// </summary>
        public enum WLAN_IF_STATE
        {
            DISCONNECTED,
            CONNECTED,
        };

        /// <summary>
        /// PPTP is 3 here, while VPNC_TYPE.PPTP is 0; shared names across these enums do not mean
        /// shared values.
        /// </summary>
        public enum WAN_TYPE
        {
            PPPOE,
            STATIC,
            DHCP,
            PPTP,
            L2TP,
            UNKNOWN
        };

        public enum VPNC_TYPE
        {
            PPTP,
            L2TP,
            OPENVPN
        };

        /// <summary>
        /// The first three members match WAN_DETECT_STATUS by name and value (0 to 2), but from 3
        /// on they differ: DHCP is 3 here while PPPOE_AUTH_FAIL is 3 there.
        /// </summary>
        public enum WAN_DETECT_TYPE
        {
            DETECTION = 0,
            IPCONFICT,
            ETHERNET_NOPLUG,
            DHCP,
            PPPOE,
            PPPOE_DHCP,
            L2PT_PPTP,
            NEED_REBOOT_PAP,
            UNKNOWN
        };

        public enum WAN_DETECT_STATUS
        {
            DETECTION = 0,
            IPCONFICT,
            ETHERNET_NOPLUG,
            PPPOE_AUTH_FAIL,
            CONNECTED,
            DISCONNECTED
        };

        /// <summary>
        /// TRADITIONAL is 0 and UNKNOWN is 3.
        /// </summary>
        public enum QOS_TYPE
        {
            TRADITIONAL = 0,
            ADAPTIVE,
            BANDWIDTH_LIMITER,
            UNKNOWN
        };

        /// <summary>
        /// Four presets from 0 to 3; CUSTOMIZATION is 3.
        /// </summary>
        public enum QOS_ADAPTIVE_TYPE
        {
            GAMEMODE = 0,
            MEDIASTREAMING,
            WEBSURFING,
            CUSTOMIZATION
        };

        /// <summary>
        /// Six categories numbered 0 to 5, from GAME to OTHERS.
        /// </summary>
        public enum QOS_ADAPTIVE_CUSTOMIZE
        {
            GAME = 0,
            STREAM,
            MESSAGE,
            WEBSURF,
            FILETRANSFER,
            OTHERS
        };

        /// <summary>
        /// NOT_ENABLED is 0, so a zeroed value reads as not enabled; UNKNOWN is 7.
        /// </summary>
        public enum WPS_STATUS
        {
            NOT_ENABLED = 0,
            PROCESS,
            SUCCESS,
            ERROR,
            TIMEOUT,
            PBCOVERLAP,
            IDLE,
            UNKNOWN
        };

        /// <summary>
        /// JPG and JPEG are separate members, 0 and 1, so comparing against one does not match the
        /// other.
        /// </summary>
        public enum IMAGE_TYPE
        {
            JPG = 0,
            JPEG,
            GIF,
            PNG,
            BMP,
            ICO,
            UNKNOWN
        };

        /// <summary>
        /// BOTH is 2, a member of its own, not TCP and UDP combined as flags.
        /// </summary>
        public enum PORT_FORWARD_PROTOCOL
        {
            TCP = 0,
            UDP,
            BOTH,
            OTHER,
            UNKNOWN
        };

        public enum WEBDAV_PROTOCOLS
        {
            HTTP,
            HTTPS,
            BOTH,
        };

        /// <summary>
        /// The trailing numbers record each member's position: TEXT is 0 and END is 7.
        /// </summary>
        public enum HTTPTRACK_INFO
        {
            TEXT,
            HEADER_IN,    /* 1 */
            HEADER_OUT,   /* 2 */
            DATA_IN,      /* 3 */
            DATA_OUT,     /* 4 */
            SSL_DATA_IN,  /* 5 */
            SSL_DATA_OUT, /* 6 */
            END
        };

        /// <summary>
        /// Numbering starts at 1, so default(HIVE_SW_MODE), which is 0, has no name. The values 1
        /// to 3 match the sw_mode comment in PKT_GET_INFO.
        /// </summary>
        public enum HIVE_SW_MODE
        {
            ROUTER = 1,
            REPEATER = 2,
            AP = 3
        };

        /// <summary>
        /// Values 0 to 7 pair a port with a connection type, for example 5 is PORT1_DHCP;
        /// STATUS_UNKNOWN is 255, the largest value a byte holds.
        /// </summary>
        public enum HIVE_WAN_STATUS
        {
            ALL_DISCONN = 0,
            ALL_UNKNOWN = 1,
            PORT0_DHCP = 2,
            PORT0_PPPOE = 3,
            PORT0_UNKNOWN = 4,
            PORT1_DHCP = 5,
            PORT1_PPPOE = 6,
            PORT1_UNKNOWN = 7,
            STATUS_UNKNOWN = 255
        };

        /// <summary>
        /// Behaviors use 300 to 303 and colors use 100 to 110, so the two ranges never overlap.
        /// BREATHE appears in both enums with different values, 303 here and 100 in the color enum.
        /// </summary>
        public enum HIVE_LED_BEHAVIOR
        {
            FIXED = 300,
            BLINK = 301,
            _3_ON_1_OFF = 302,
            BREATHE = 303
        };

        /// <summary>
        /// Eleven colors numbered 100 to 110; ALL_OFF is 101.
        /// </summary>
        public enum HIVE_LED_COLOR
        {
            BREATHE = 100,
            ALL_OFF = 101,
            WHITE = 102,
            RED = 103,
            LIGHT_CYAN = 104,
            ORANGE = 105,
            PURPLE = 106,
            NIAGARA_BLUE = 107,
            PALE_DOGWOOD = 108,
            GREENERY = 109,
            PRIMROSE_YELLO = 110,
        };

        /// <summary>
        /// NONE is 0 and the later members count up to DO_UPGRADE at 8.
        /// </summary>
        public enum HIVE_FIRMWARE_UPGRADE_STATUS
        {
            NONE = 0,
            START_UPGRADE,
            FAIL_TO_RETRIEVE,
            FAIL_TO_DOWNLOAD,
            IS_WRONG,
            DOWNLOADING,
            DOWNLOAD_SUCCESSFUL,
            NO_NEED_UPGRADE,
            DO_UPGRADE,
        };

        /// <summary>
        /// ERR_WEP is 1, CORRECT is 2 and ERR_WPA is 3; 0 has no name.
        /// </summary>
        public enum PAP_AUTH
        {
            ERR_WEP = 1,
            CORRECT,
            ERR_WPA
        };

        /// <summary>
        /// _40 and _128 are positions 2 and 3, not the numbers 40 and 128; AUTO is 0.
        /// </summary>
        public enum MPPE_TYPE
        {
            AUTO,
            NONE,
            _40,
            _128
        };

        /// <summary>
        /// ROUTER is 0 here but 1 in HIVE_SW_MODE, so a direct cast between the two enums changes
        /// meaning: 0 here has no member there.
        /// </summary>
        public enum OPERATION_TYPE
        {
            ROUTER = 0,
            REPEATER,
            AP,
            MEDIA_BRIDGE,
            EXPRESS_WAY,
            HOTSPOT
        };

        /// <summary>
        /// Positional values 0 to 2; SMART_CONNECT_DISABLE is 0.
        /// </summary>
        public enum SMART_CONNECT_TYPE
        {
            SMART_CONNECT_DISABLE,
            SMART_CONNECT_UNLIMITED,
            SMART_CONNECT_5GONLY,
        };

        /// <summary>
        /// AVS_LANGUAGE_INIT is 0 and AVS_LANGUAGE_CHANGE is 1.
        /// </summary>
        public enum AVS_LANGUAGE_MODE
        {
            AVS_LANGUAGE_INIT,
            AVS_LANGUAGE_CHANGE,
        };

        /// <summary>
        /// Positional values 0 to 2.
        /// </summary>
        public enum AVS_VOICE_TIPS_TYPE
        {
            AVS_VOICE_TIPS_APP_CONNECT,
            AVS_VOICE_TIPS_APPLY_SETTINGS,
            AVS_VOICE_TIPS_WAN_CONNECT,
        };

        /* DUT data structure */
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SCANRESULT_INFO  /* struct for store scan result */
        {
            /// <summary>
            /// IntPtr is 4 bytes in a 32-bit process and 8 in a 64-bit one, so ssid starts at
            /// offset 4 or 8. The whole struct is 108 or 112 bytes: 8 + 68 + 5*4 + 8 + 4 + 4 = 112
            /// on 64-bit.
            /// </summary>
            public IntPtr reserved;      /* use for linklist */
            /// <summary>
            /// ByValTStr keeps a fixed inline buffer, with one byte per character under the default
            /// ANSI char set. A longer string is cut to SizeConst - 1 characters so the terminator
            /// fits.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
            public string ssid;          /* access-point name */
            public uint channel;         /* ch for 2.4G; ch+1000 for 5G, e.g, 36, ch (1036) */
            public int band;             /* 2.4G or 5G */
            public int auth;             /* authentication mode */
            public int encrypt;          /* encryption type */
            public int singal;           /* singal strength (dbm) */
            /// <summary>
            /// ByValArray fields need an array of exactly SizeConst elements when the struct is
            /// marshaled to native code; a shorter one makes the marshaler throw ArgumentException.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] bssid;         /* MAC address */
            public int wireless_mode;    /* mode 802.11b/g/n|ac ... */
            public int connect_status;   /* is parent */
        };

        /// <summary>
        /// The size is 4*4 + 68 + 8 + 68 + 512 = 672 bytes. AP_INFO below has no hidden_ssid or
        /// bssid, so the two layouts cannot be swapped.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PAP_INFO   /* Parent AP info */
        {
            public int auth;  /* authentication mode */
            public int encrypt;  /* encryption type */
            public int hidden_ssid;
            public int use_wepkey_index; /* index of wepkey */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
            public string ssid;   /* Access-point name */
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] bssid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
            public string wpakey; /* WPA-PSK key */
            /// <summary>
            /// Key n takes bytes n*128 to n*128+127 of this buffer, for example key 2 starts at
            /// offset 256.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4 * 128)]
            public byte[] wepkey;  /* array of 4 WEP key, 128 bytes each */
        };

        /// <summary>
        /// The size is 3*4 + 68 + 68 + 512 = 660 bytes; auth, encrypt and use_wepkey_index line up
        /// with PAP_INFO only for the first two ints.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct AP_INFO    /* Parent AP info */
        {
            public int auth;  /* authentication mode */
            public int encrypt;  /* encryption type */
            public int use_wepkey_index; /* index of wepkey */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
            public string ssid;   /* Access-point name */
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
            public string wpakey; /* WPA-PSK key */
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4 * 128)]
            public byte[] wepkey;  /* array of 4 WEP key, 128 bytes each */
        };

        /// <summary>
        /// With Pack = 1 there is no padding: HttpPort sits at offset 2, HostName at 5, WANIPAddr
        /// at the unaligned offset 69 and HttpsPort at 75, for 77 bytes in total.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct WEBDAV_INFO
        {   /* file accesss */
            public byte EnableWebDav;   /* /0 : Disable/Enabled */
            /* /WebDav for Download
             *    [Host Name]/webdav
             * Username for Download : (Trusted)User Name/Admin
             * Password for Download : (Trusted)User Name/Admin
             * Mode :[Read/Write]
             *
             * /WebDav for Upload
             * [Host Name]:8081/webdav
             * Username for Download : Trusted User's Name
             * Password for Download : Trusted User's Password
             * Mode :[Read/Write]
             */
            public byte HttpType;         /* HTTP/HTTPS/BOTH(HTTP+HTTPS) */
            /// <summary>
            /// HttpType is stored as a byte, so treating it as WEBDAV_PROTOCOLS takes an explicit
            /// cast.
            /// </summary>
            public ushort HttpPort;       /* 1 ~ 65535(except Reserved Port) */
            public byte EnableDDNS;       /* 0/1/2 : Enabled /Disable/Enable and Nvserver told dut to Disable */
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] HostName;       /* [Host Name] */
            public uint WANIPAddr;        /* Internet IP */
            /* WAN status */
            public byte WANState;         /*
                                             * 0: WAN_STATE_DISCONN,
                                             * 1: WAN_STATE_CONNECTING,
                                             * 2: WAN_STATE_CONNECTED,
                                             * 3: WAN_STATE_STOPPED,
                                             * 4: WAN_STATE_INITIALIZING
                                             */
            public byte isNotDefault;     /* If not used default path */
            public ushort HttpsPort;      /* 1 ~ 65535(except Reserved Port) */
        };

        /// <summary>
        /// Two flag bytes plus 14 reserved bytes give a fixed 16-byte block.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct HWCTRL_INFO
        {
            public byte EnableLed;      /* 0 : Disable, otherwise:Enable */
            public byte EnableBuzz;     /* 0 : Disable, otherwise:Enable */
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
            public byte[] Reserved;     /* 14 */
        };

        /// <summary>
        /// Three level bytes plus 13 reserved bytes also give 16 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SWCTRL_INFO
        {
            public byte ROGAPILevel;       /* 1:unsupport bwdpi,roadblock,networktool,traffic_analyze; 2:support */
            public byte AiHOMEAPILevel;           /* 1:unsupport bwdpi,roadblock,networktool,traffic_analyze; 2:support */
            public byte AiProtectionAPILevel;     /* 1:unsupport bwdpi; 2; support */
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
            public byte[] Reserved;        /* 13 */
        };

        /// <summary>
        /// Embedded inline: 77 + 16 + 16 = 109 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DEVICE_INFO
        {   /* device capabilties */
            public WEBDAV_INFO wt;
            public HWCTRL_INFO hw;
            public SWCTRL_INFO sw;
        };

        /// <summary>
        /// Summing the fields gives 2 + 2 + 77 + 109 + 128 + 2 + 1 + 1 + 64 = 386 bytes, within the
        /// 512-byte limit noted below.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct STORAGE_INFO
        {
            /*Max length is 512 byte*/
            public ushort MagicWord; /*It's fixed 0x5A5A*/
            /// <summary>
            /// Each capability is one bit, so (ExtendCap &amp; 0x4) != 0 tests bit 2; for example
            /// 0x0A sets bits 1 and 3.
            /// </summary>
            public ushort ExtendCap; /*[Bit0]:UDB [Bit1]:PKT [Bit2]:AAE [Bit3]:HTTPS */
            public WEBDAV_INFO webdav_info;          /* WEBDAV_INFO: file access */
            public DEVICE_INFO dev;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] Reserved;
            public ushort AppHttpPort;   /*[AMesh]App connects dut via http port, Here for supporting port other than 80. The value of 0 mean setting is empty.*/
            public byte AppAPILevel;     /*[AMesh]1:not support AMAS, 2:support AMAS*/
            public byte EnableAAE;       /*0: not use IPTV. 1: use IPTV*/
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public byte[] AAEDeviceID;
        }

        /// <summary>
        /// Total size is 128 + 3*32 + 16 + 1 + 6 + 1 = 248 bytes. MacAddress needs exactly 6
        /// elements when marshaled out.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PKT_GET_INFO
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string PrinterInfo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string SSID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string NetMask;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string ProductID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string FirmwareVersion;
            public byte OperationMode; /* 0:Router mode, 1:others */
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] MacAddress; /* Router's MAC address */
            public byte sw_mode; /* 1:Router mode, 2:Repeater mode, 3:AP mode */
        };

        /// <summary>
        /// Total size is 4 + 2 + 248 + 386 = 640 bytes, with the nested structs laid out inline in
        /// this order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DUT_PKT_GET_INFO
        {
            public UInt32 ip;
            public UInt16 extend_cap;  /* Bit0: infosvBuf is storage_info */
            public PKT_GET_INFO pkt_get_info;
            public STORAGE_INFO storage_info;
        };

        /// <summary>
        /// Summing the fields gives 1 + 132 + 132 + 1 + 4100 + 1 + 1 + 4 + 1028 = 5400 bytes, so
        /// sync_path alone takes most of the layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SMARTSYNC_INFO
        {
            public byte cloud_type;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
            public string username;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
            public string password;
            public byte sync_rule;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4100)]
            public string sync_path;
            public byte enable;
            public byte sync_status;
            public uint disk_used_space;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1028)]
            public string log_message;
        };

        private partial class NativeMethods
        {
        };

        /// <summary>
        /// The Cdecl attribute fixes the calling convention native code uses to call back. A
        /// delegate instance handed to native code must stay referenced from managed code for as
        /// long as native code may call it, or the garbage collector may reclaim it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void HTTPTrackCallback(IntPtr handle, int info, IntPtr infotext, IntPtr data, UInt32 size, IntPtr usrdata);

        /// <summary>
        /// Progress comes as two doubles, so 512 of 2048 bytes gives 0.25. If totalbytes is 0, the
        /// division yields NaN or infinity instead of throwing.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void FileTransferProgressCallback(double totalbytes, double nowbytes, IntPtr usrdata);

        /// <summary>
        /// Every argument is a raw pointer, so the receiver has to marshal data itself, for example
        /// with Marshal.PtrToStructure.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void InfosvDiscoverCallback(IntPtr handle, IntPtr data, IntPtr usrdata);

        /* Event Handler */
        public delegate void FileTransferProgressEventHandler(double totalbytes, double nowbytes, IntPtr usrdata);
        /// <summary>
        /// Unlike HTTPTrackCallback, this handler has no handle or size parameter and takes
        /// infotext and data as strings rather than pointers.
        /// </summary>
        public delegate void HTTPTrackEventHandler(int info, string infotext, string data, IntPtr usrdata);
    }
}
