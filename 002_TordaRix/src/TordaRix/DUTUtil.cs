using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TordaRix
{
    public partial class DUTUtil
    {
        /// <summary>
        /// The login limits match the native length limits. The text passed in is not checked
        /// against them here.
        /// </summary>
        public const int MAX_USERID_LENGTH = 64;
        public const int MAX_PASSWD_LENGTH = 64;

        // wlan
        public const int WLAN_MAX_SSID_LENGTH = 64;
        public const int WLAN_MAX_BSSID_BYTES = 6;
        public const int WLAN_MAX_WEPKEY_LENGTH = 26;
        public const int WLAN_MAX_WPAKEY_LENGTH = 64;
        public const int WLAN_MAX_WEPKEY_INDEX = 4;

        public const int MAX_DNSNAME_LENGTH = 132;
        public const int MAX_MODELNAME_LENGTH = 32;

        // Connection setting
        public const int PROTOCOL_TYPE_HTTP = 0;
        public const int PROTOCOL_TYPE_HTTPS = 1;
        public const int SMARTSYNC_PATHNAME_MAXLEN = 4096;
        public const int SMARTSYNC_LOGMSG_MAXLEN = 1024;
        public const int SMARTSYNC_USERID_MAXLEN = 128;
        public const int SMARTSYNC_PASSWD_MAXLEN = 128;

        public const byte SMARTSYNC_CLOUDTYPE_UNKNOWN = 0;
        public const byte SMARTSYNC_CLOUDTYPE_WEBSTORAGE = 1;

        public const byte SMARTSYNC_RULE_UNKNOWN = 0;
        public const byte SMARTSYNC_RULE_DOWNLOAD_UPLOAD = 1;
        public const byte SMARTSYNC_RULE_DOWNLOAD_ONLY = 2;
        public const byte SMARTSYNC_RULE_UPLOAD_ONLY = 3;

        public const byte SMARTSYNC_STATUS_NONE = 0;
        public const byte SMARTSYNC_STATUS_INITIAL = 1;
        public const byte SMARTSYNC_STATUS_FINISH = 2;
        public const byte SMARTSYNC_STATUS_UPDOWNLOAD = 3;
        public const byte SMARTSYNC_STATUS_UPLOAD = 4;
        public const byte SMARTSYNC_STATUS_DOWNLOAD = 5;
        public const byte SMARTSYNC_STATUS_STOP = 6;
        public const byte SMARTSYNC_STATUS_ERROR = 7;

        //wlan capabilities
        public const ushort EXTEND_CAP_WEBDAV = (0x01);
        public const ushort EXTEND_CAP_SYNC = (0x02);
        public const ushort EXTEND_CAP_MEDIA = (0x04);
        public const ushort EXTEND_CAP_AMAS = (0x08);
        public const ushort EXTEND_CAP_AAE_BASIC = (0x10);
        public const ushort EXTEND_CAP_HWCTRL = (0x20);
        public const ushort EXTEND_CAP_SWCTRL = (0x40);
        public const ushort EXTEND_CAP_MASTER = (0x80);
        public const ushort EXTEND_CAP_AMAS_BDL = (0x100);

        // sw_mode
        public const byte OPERATION_MODE_WB = (0);
        public const byte OPERATION_MODE_AP = (1);
        public const byte OPERATION_MODE_GATEWAY = (2);
        public const byte OPERATION_MODE_ROUTER = (3);
        public const byte OPERATION_MODE_PAIRING = (4);

        // START_SERVICE
        public const ulong START_SERVICE_NONE = 0;
        public const ulong START_SERVICE_WIRELESS = 0x00000001;
        public const ulong START_SERVICE_WAN_IF = 0x00000002;
        public const ulong START_SERVICE_TIME = 0x00000004;
        public const ulong START_SERVICE_FIREWALL = 0x00000008;
        public const ulong START_SERVICE_WRS = 0x00000010;
        public const ulong START_SERVICE_QOS = 0x00000020;
        public const ulong START_SERVICE_REBOOT = 0x00000040;
        public const ulong START_SERVICE_ECO_GUARD = 0x00000080;
        public const ulong START_SERVICE_WAN_IF_0 = 0x00000100;
        public const ulong START_SERVICE_WAN_IF_1 = 0x00000200;
        public const ulong START_SERVICE_RESTART_HTTPD = 0x00000400;
        public const ulong START_SERVICE_DDNS = 0x00000800;
        public const ulong START_SERVICE_VPNC = 0x00001000;
        public const ulong START_SERVICE_NETWORKMAP = 0x00002000;
        public const ulong START_SERVICE_SUBNET = 0x00004000;
        public const ulong START_SERVICE_LAN_IF = 0x00008000;
        public const ulong START_SERVICE_RESTART_CFGSYNC = 0x00010000;
        public const ulong START_SERVICE_SAMBA_FORCE = 0x00020000;
        public const ulong START_SERVICE_SAMBA_STOP = 0x00040000;
        public const ulong START_SERVICE_FTPD_FORCE = 0x00080000;
        public const ulong START_SERVICE_FTPD_STOP = 0x00100000;
        public const ulong START_SERVICE_UPNP = 0x00200000;
        public const ulong START_SERVICE_CHG_SWMODE = 0x00400000;
        public const ulong START_SERVICE_BHBLOCK = 0x00800000;
        public const ulong START_SERVICE_LED_RESET = 0x01000000;
        public const ulong START_SERVICE_RESTART_SENDMAIL = 0x02000000;
        public const ulong START_SERVICE_STOPDBLOG = 0x04000000;

        /// <summary>
        /// This is the native session handle. The constructor creates it and the finalizer frees
        /// it. Every instance method passes it as the first argument.
        /// </summary>
        private IntPtr hDUT;
        /// <summary>
        /// The callback delegates are kept in fields so they stay reachable while native code holds
        /// a pointer to them. A delegate built inline at the call site could be collected while the
        /// library still calls it.
        /// </summary>
        private HTTPTrackCallback httpTrackCB;
        private FileTransferProgressCallback syslogDownloadProgressCB;
        private FileTransferProgressCallback configUploadProgressCB;
        private FileTransferProgressCallback configDownloadProgressCB;
        private FileTransferProgressCallback firmwareUploadProgressCB;

        /// <summary>
        /// RtlZeroMemory fills unmanaged buffers with zeros before the native call. Whatever the
        /// library writes then reads back as a NUL-terminated ANSI string.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "RtlZeroMemory")]
        static extern void RtlZeroMemory(IntPtr dst, int length);

        // Handles an HTTP conversation event.
        // INPUT <info> is the coversation status: request or response
        // INPUT <infotext> is Text message
        // INPUT <data> is the raw data transferred in the conversation
        // INPUT <usrdata> is pointer to a custom user defined object
        // OUTPUT None
        // NOTE If <enable> is set to False, this event is never called
        //void* <usrdata> dut_httptrack_data
        public event HTTPTrackEventHandler HTTPTrackEvent;

        /// <summary>
        /// This is the native trampoline for HTTP tracking. It turns the text and data pointers
        /// into managed strings before raising the event. The data is read as ANSI text of the
        /// given size.
        /// </summary>
        private void OnHTTPTrack(System.IntPtr handle, int info, System.IntPtr infotext, System.IntPtr data, uint size, System.IntPtr usrdata)
        {
            // Without subscribers the callback still fires but does nothing.
            if (HTTPTrackEvent != null)
                HTTPTrackEvent(info, Marshal.PtrToStringAnsi(infotext), Marshal.PtrToStringAnsi(data, (int)size), usrdata);
        }

        public event FileTransferProgressEventHandler FileTransferProgressEvent;

        /// <summary>
        /// This is shared by all four file-transfer callbacks. Subscribers cannot tell from the
        /// arguments which transfer is reporting, only through usrdata.
        /// </summary>
        private void OnFileTransferProgress(double totalbytes, double nowbytes, System.IntPtr usrdata)
        {
            if (FileTransferProgressEvent != null)
                FileTransferProgressEvent(totalbytes, nowbytes, usrdata);
        }

        // ~DUTUtil
        // Destructor
        ~DUTUtil()
        {
            // The handle is released only here, when the garbage collector finalizes the object.
            // Nothing in this class frees it earlier.
            DUTUtil.NativeMethods.DUTUtil_FreeHandle(hDUT);
        }

        // DUTUtil
        // Constructor of the class
        public DUTUtil()
        {
            // The session is created with no arguments at all. The host, port and protocol are
            // supplied later through hostAddress.
            hDUT = DUTUtil.NativeMethods.DUTUtil_Init(null, 0, 0, IntPtr.Zero);
            // All delegate fields are assigned once here and never changed. This keeps the same
            // delegate instance alive for the whole life of the handle.
            httpTrackCB = OnHTTPTrack;
            configUploadProgressCB = OnFileTransferProgress;
            configDownloadProgressCB = OnFileTransferProgress;
            syslogDownloadProgressCB = OnFileTransferProgress;
            firmwareUploadProgressCB = OnFileTransferProgress;
        }

        // INPUT <inaddr> The address presented in host byte order.
        // OUTPUT The string representation of the Internet address inaddr
        public static string inetNtoA(uint inaddr)
        {
            char[] inline = new char[16];
            return Marshal.PtrToStringAnsi(DUTUtil.NativeMethods.DUTUtil_InetNtoA(inaddr, inline));
        }

        // INPUT <inaddr> The address presented in host byte order.
        // OUTPUT The 32-bit number representation of the Internet address inaddr
        public static uint inetAtoN(string inaddr)
        {
            // A trailing NUL ends the text, as in the padded strings of hostAddress and
            // authorization.
            return DUTUtil.NativeMethods.DUTUtil_InetAtoN((inaddr + "\0").ToCharArray());
        }

        // INPUT <json> is the json text to check
        // OUTPUT 0: false, 1: true
        public static uint isJsonValid(string json)
        {
            return DUTUtil.NativeMethods.DUTUtil_IsJsonValid((json + "\0").ToCharArray());
        }

        // INPUT <enable> 0: disable, 1: enable
        // OUTPUT None
        public static void debug(bool enable)
        {
            // The bool is mapped to the 0/1 flag the native call expects.
            DUTUtil.NativeMethods.DUTUtil_Debug((uint)(enable ? 1 : 0));
        }

        // OUTPUT The lib version text
        public static string libVersionText()
        {
            return Marshal.PtrToStringAnsi(DUTUtil.NativeMethods.DUTUtil_LibVersionText());
        }

        // INPUT <code> error code
        // OUTPUT The error message text
        public static string strError(int code)
        {
            return Marshal.PtrToStringAnsi(DUTUtil.NativeMethods.DUTUtil_StrError(code));
        }

        // INPUT <code> last error code
        // OUTPUT <code> error code
        public int getLastError(ref int code)
        {
            // The error code comes back through code. The return value is the call's own status.
            return DUTUtil.NativeMethods.DUTUtil_GetLastError(hDUT, ref code);
        }

        // INPUT <s> string buffer
        // OUTPUT string end padding
        public void stringEndPadding(ref char[] s)
        {
            // The array is grown in place, and the caller's reference is replaced by the longer
            // array. For example, "abc" has length 3, becomes length 11, and indexes 3 to 10 are
            // NUL.
            int origlen = s.Length;
            // Eight terminating chars give the native side a NUL whatever character width it reads
            // the buffer with.
            Array.Resize(ref s, origlen + 8);

            // end up with 8 cahr '\0'
            for (int i = 0; i < 8; i++)
                s[origlen + i] = (char)0;
        }

        // INPUT <HostIP> is the Host IP or Device's IP
        // INPUT <HostPort> is the Server Port of the DUT
        // INPUT <ProtocolType> is the communication protocol - PROTOCOL_TYPE_HTTP Or PROTOCOL_TYPE_HTTPS
        // OUTPUT 0 or errno
        public int hostAddress(string HostIP, uint HostPort, uint ProtocolType)
        {
            // The host string is padded so the native side finds a terminator after the last
            // character.
            char[] host = HostIP.ToCharArray();
            stringEndPadding(ref host);
            return DUTUtil.NativeMethods.DUTUtil_HostAddress(hDUT, host, HostPort, ProtocolType);
        }

        // INPUT <timeout_sec> is the timeout value in seconds to waiting for connected the DUT
        // OUTPUT 0 or errno
        public int connectTimeout(uint timeout_sec)
        {
            return DUTUtil.NativeMethods.DUTUtil_ConnectTimeout(hDUT, timeout_sec);
        }

        // INPUT <userid> is the username of web management interface
        // INPUT <passwd> is the password of web management interface
        // OUTPUT 0 or errno
        public int authorization(string userid, string passwd)
        {
            // Both the user name and the password get the same NUL padding as the host address.
            char[] usr = userid.ToCharArray();
            stringEndPadding(ref usr);
            char[] pwd = passwd.ToCharArray();
            stringEndPadding(ref pwd);
            return DUTUtil.NativeMethods.DUTUtil_Authorization(hDUT, usr, pwd);
        }

        // INPUT <userid> is the username of web management interface
        // INPUT <passwd> is the password of web management interface
        // OUTPUT 0 or errno
        public int authorization(string userid, string passwd, ref byte auth_base)
        {
            // This overload passes the char arrays without the NUL padding that the two-argument
            // overload adds. auth_base is written by the native call.
            return DUTUtil.NativeMethods.DUTUtil_AuthorizationExt(hDUT, userid.ToCharArray(), passwd.ToCharArray(), ref auth_base);
        }

        // INPUT <usrdata> is pointer of user data
        // OUTPUT 0 or errno
        public int setUserData(IntPtr usrdata)
        {
            return DUTUtil.NativeMethods.DUTUtil_SetUserData(hDUT, usrdata);
        }

        // OUTPUT pointer of user data
        public IntPtr getUserData()
        {
            return DUTUtil.NativeMethods.DUTUtil_GetUserData(hDUT);
        }

        // INPUT <enable> tracks the socket conversation if set True
        // OUTPUT 0 or errno
        public int httpTrack(bool enable)
        {
            // -1 is overwritten by the first native call. It is never returned as is.
            int ret = -1;
            
            // The callback is registered before tracking is switched on, so no event fires before
            // a handler exists. When disabling, a null callback is registered first, and tracking
            // is switched off only if that succeeds.
            ret = DUTUtil.NativeMethods.DUTUtil_HTTPTrackEvent(hDUT, enable ? httpTrackCB : null);
            // The first non-zero status is returned, and in that case the tracking flag is left
            // untouched.
            if (ret == 0)
                ret = DUTUtil.NativeMethods.DUTUtil_HTTPTrack(hDUT, (uint)(enable ? 1 : 0));

            return ret;
        }

        /// <summary>
        /// This is the upper limit on entries the discovery and AP-list buffers can hold. Each
        /// buffer is sized as the struct size times 1024.
        /// </summary>
        private const int MAX_INFOSV_DISCOVER = 1024;


        // INPUT <waitfor_msec> The maximum time in milliseconds to wait for reply of discover.
        // OUTPUT <retJsonBuffer> json text buffer to return.
        // OUTPUT 0 or errno.
        static public int infosvDiscover(uint waitfor_msec, ref string retJsonBuffer)
        {
            // needLen is a byte count in the JSON discovery calls. In the struct-array calls it is
            // used as an entry count.
            uint needLen = 0;
            int buflen = 0;
            int ret = -1;
            // Discovery runs first and blocks for up to waitfor_msec. The result is fetched
            // afterwards in two steps.
            ret = DUTUtil.NativeMethods.DUTUtil_BriveriaDiscover(waitfor_msec);
            if (ret != 0)
            {
                return ret;
            }
            
            // The first result call uses a null buffer of length 0 only to learn the required
            // length in needLen.
            ret = DUTUtil.NativeMethods.DUTUtil_BriveriaDiscoverResult(System.IntPtr.Zero, 0, ref needLen);
            if (ret != 0)
            {
                return ret;
            }

            buflen = (int)needLen;
            // One extra byte is allocated and zeroed. The native call is told the buffer is buflen
            // long, so the last byte always stays NUL and PtrToStringAnsi stops there. If needLen
            // is 0, a 1-byte buffer gives an empty string.
            System.IntPtr pBuffer = Marshal.AllocHGlobal(buflen+1);
            RtlZeroMemory(pBuffer, buflen+1);
            // The status of this second call is returned. The string is read back even when that
            // call fails.
            ret = DUTUtil.NativeMethods.DUTUtil_BriveriaDiscoverResult(pBuffer, (uint)buflen, ref needLen);
            retJsonBuffer = Marshal.PtrToStringAnsi(pBuffer);
            // The buffer is freed right after the copy into a managed string. Unlike the
            // struct-array methods, there is no try/finally, so an exception between allocation
            // and this line leaves the buffer allocated.
            Marshal.FreeHGlobal(pBuffer);
            return ret;
        }

        // INPUT <waitfor_msec> The maximum time in milliseconds to wait for reply of discover.
        // INPUT <transmits> supply one positive integer that statement how many times for broadcasting to do discover to LAN.
        // OUTPUT <retJsonBuffer> json text buffer to return.
        // OUTPUT 0 or errno.
        static public int infosvDiscovers(uint waitfor_msec, uint transmits, ref string retJsonBuffer)
        {
            uint needLen = 0;
            int buflen = 0;
            int ret = -1;
            // This is the same two-step size-then-fetch pattern as infosvDiscover, with transmits
            // broadcast rounds.
            ret = DUTUtil.NativeMethods.DUTUtil_BriveriaDiscovers(waitfor_msec, transmits);
            if (ret != 0)
            {
                return ret;
            }

            ret = DUTUtil.NativeMethods.DUTUtil_BriveriaDiscoverResult(System.IntPtr.Zero, 0, ref needLen);
            if (ret != 0)
            {
                return ret;
            }

            buflen = (int)needLen;
            // The extra zeroed byte keeps the string terminated, as in infosvDiscover.
            System.IntPtr pBuffer = Marshal.AllocHGlobal(buflen + 1);
            RtlZeroMemory(pBuffer, buflen+1);
            ret = DUTUtil.NativeMethods.DUTUtil_BriveriaDiscoverResult(pBuffer, (uint)buflen, ref needLen);
            retJsonBuffer = Marshal.PtrToStringAnsi(pBuffer);
            Marshal.FreeHGlobal(pBuffer);
            return ret;
        }

        // INPUT <waitfor_msec> The maximum time in milliseconds to wait for reply of discover.
        // INPUT <transmits> Supply one positive integer that statement how many times for broadcasting to do discover to LAN.
        // INPUT <broadcastip> The supplicants broadcast_ip is used to point the discover packets to a specific
        //      LAN with the subnet to which the broadcast_address belongs.This can be useful in a situation
        //      where the configuration host is attached to some LAN other than the target device for configuration.
        // OUTPUT <retJsonBuffer> json text buffer to return.
        // OUTPUT 0 or errno.
        static public int infosvDiscoverBySubnet(uint waitfor_msec, uint transmits, string broadcast_ip, ref string retJsonBuffer)
        {
            uint needLen = 0;
            int buflen = 0;
            int ret = -1;
            // broadcast_ip is passed as a managed string here. The struct-array variant passes a
            // char array.
            ret = DUTUtil.NativeMethods.DUTUtil_BriveriaDiscoverBySubnet(waitfor_msec, transmits, broadcast_ip);
            if (ret != 0)
            {
                return ret;
            }

            ret = DUTUtil.NativeMethods.DUTUtil_BriveriaDiscoverResult(System.IntPtr.Zero, 0, ref needLen);
            if (ret != 0)
            {
                return ret;
            }

            buflen = (int)needLen;
            // The extra zeroed byte keeps the string terminated, as in infosvDiscover.
            System.IntPtr pBuffer = Marshal.AllocHGlobal(buflen + 1);
            RtlZeroMemory(pBuffer, buflen+1);
            ret = DUTUtil.NativeMethods.DUTUtil_BriveriaDiscoverResult(pBuffer, (uint)buflen, ref needLen);
            retJsonBuffer = Marshal.PtrToStringAnsi(pBuffer);
            Marshal.FreeHGlobal(pBuffer);
            return ret;
        }

        // INPUT <waitfor_msec> The maximum time in milliseconds to wait for reply of discover.
        // OUTPUT <result> pkt_get_info respond by device.
        // OUTPUT 0 or errno.
        public static int deviceDiscover(uint waitfor_msec, ref List<DUT_PKT_GET_INFO> result)
        {
            // The buffer is fixed, not size-queried. It holds at most 1024 replies.
            const int maxcnt = MAX_INFOSV_DISCOVER;
            uint needLen = 0;
            int ret = -1;
            // The size comes from the marshaled layout of DUT_PKT_GET_INFO, so it matches what the
            // native side writes.
            int buflen = Marshal.SizeOf(typeof(DUT_PKT_GET_INFO)) * maxcnt;
            System.IntPtr buffer = Marshal.AllocHGlobal(buflen);

            // This array only stages each parsed entry on its way into the list.
            DUT_PKT_GET_INFO[] pkt_info = new DUT_PKT_GET_INFO[maxcnt];

            try
            {
                // Entries are parsed only when the call returns 0. On failure, result is left
                // unchanged.
                if ((ret = DUTUtil.NativeMethods.DUTUtil_DeviceDiscover(waitfor_msec, buffer, (uint)buflen, ref needLen)) == 0)
                {
                    // needLen is read as a number of structs here. Each entry sits at buffer + i *
                    // struct size. For example, with a 100-byte struct, entry 3 starts at offset
                    // 300.
                    for (int i = 0; i < needLen; i++)
                    {
                        IntPtr pItem = (IntPtr)((long)buffer + i * Marshal.SizeOf(typeof(DUT_PKT_GET_INFO)));
                        pkt_info[i] = (DUT_PKT_GET_INFO)Marshal.PtrToStructure(pItem, typeof(DUT_PKT_GET_INFO));
                        // Entries are appended, so existing items in result are kept. The caller
                        // must clear the list to get only this run's replies.
                        result.Add(pkt_info[i]);
                    }
                }
            }
            finally
            {
                // The buffer is freed even if parsing an entry throws.
                Marshal.FreeHGlobal(buffer);
            }
            return ret;
        }

        // INPUT <port> is supplicants local port used to send discover packets. The default value is zero, which 
        //      the infosvr will apply a random number for UDP socket bind. This is only for special situation on
        //      iOS/Android and Linux kernel that able to be applied for another specified port free for using.
        // INPUT <waitfor_msec> The maximum time in milliseconds to wait for reply of discover.
        // OUTPUT <result> pkt_get_info respond by device.
        // OUTPUT 0 or errno.
        public static int deviceDiscover(UInt16 port, uint waitfor_msec, ref List<DUT_PKT_GET_INFO> result)
        {
            // This is the same as deviceDiscover, except that the local UDP port is chosen by the
            // caller.
            const int maxcnt = MAX_INFOSV_DISCOVER;
            uint needLen = 0;
            int ret = -1;
            int buflen = Marshal.SizeOf(typeof(DUT_PKT_GET_INFO)) * maxcnt;
            System.IntPtr buffer = Marshal.AllocHGlobal(buflen);

            DUT_PKT_GET_INFO[] pkt_info = new DUT_PKT_GET_INFO[maxcnt];

            try
            {
                // port 0 leaves the choice of local port to the library.
                if ((ret = DUTUtil.NativeMethods.DUTUtil_DeviceDiscoverExt(port, waitfor_msec, buffer, (uint)buflen, ref needLen)) == 0)
                {
                    for (int i = 0; i < needLen; i++)
                    {
                        IntPtr pItem = (IntPtr)((long)buffer + i * Marshal.SizeOf(typeof(DUT_PKT_GET_INFO)));
                        pkt_info[i] = (DUT_PKT_GET_INFO)Marshal.PtrToStructure(pItem, typeof(DUT_PKT_GET_INFO));
                        result.Add(pkt_info[i]);
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return ret;
        }

        // INPUT <waitfor_msec> The maximum time in milliseconds to wait for reply of discover.
        // INPUT <transmits> Supply one positive integer that statement how many times for broadcasting to do discover to LAN.
        // OUTPUT <result> pkt_get_info respond by device.
        // OUTPUT 0 or errno.
        public static int deviceDiscovers(uint waitfor_msec, uint transmits, ref List<DUT_PKT_GET_INFO> result)
        {
            // This is the same layout and parsing as deviceDiscover, with transmits broadcast
            // rounds.
            const int maxcnt = MAX_INFOSV_DISCOVER;
            uint needLen = 0;
            int ret = -1;
            int buflen = Marshal.SizeOf(typeof(DUT_PKT_GET_INFO)) * maxcnt;
            System.IntPtr buffer = Marshal.AllocHGlobal(buflen);

            DUT_PKT_GET_INFO[] pkt_info = new DUT_PKT_GET_INFO[maxcnt];

            try
            {
                if ((ret = DUTUtil.NativeMethods.DUTUtil_DeviceDiscovers(waitfor_msec, transmits, buffer, (uint)buflen, ref needLen)) == 0)
                {
                    for (int i = 0; i < needLen; i++)
                    {
                        IntPtr pItem = (IntPtr)((long)buffer + i * Marshal.SizeOf(typeof(DUT_PKT_GET_INFO)));
                        pkt_info[i] = (DUT_PKT_GET_INFO)Marshal.PtrToStructure(pItem, typeof(DUT_PKT_GET_INFO));
                        result.Add(pkt_info[i]);
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return ret;
        }

        // INPUT <port> is supplicants local port used to send discover packets. The default value is zero, which 
        //      the infosvr will apply a random number for UDP socket bind. This is only for special situation on
        //      iOS/Android and Linux kernel that able to be applied for another specified port free for using.
        // INPUT <waitfor_msec> The maximum time in milliseconds to wait for reply of discover.
        // INPUT <transmits> Supply one positive integer that statement how many times for broadcasting to do discover to LAN.
        // OUTPUT <result> pkt_get_info respond by device.
        // OUTPUT 0 or errno.
        public static int deviceDiscovers(UInt16 port, uint waitfor_msec, uint transmits, ref List<DUT_PKT_GET_INFO> result)
        {
            // This combines a chosen local port with repeated broadcasts. The parsing is otherwise
            // identical.
            const int maxcnt = MAX_INFOSV_DISCOVER;
            uint needLen = 0;
            int ret = -1;
            int buflen = Marshal.SizeOf(typeof(DUT_PKT_GET_INFO)) * maxcnt;
            System.IntPtr buffer = Marshal.AllocHGlobal(buflen);

            DUT_PKT_GET_INFO[] pkt_info = new DUT_PKT_GET_INFO[maxcnt];

            try
            {
                if ((ret = DUTUtil.NativeMethods.DUTUtil_DeviceDiscoversExt(port, waitfor_msec, transmits, buffer, (uint)buflen, ref needLen)) == 0)
                {
                    for (int i = 0; i < needLen; i++)
                    {
                        IntPtr pItem = (IntPtr)((long)buffer + i * Marshal.SizeOf(typeof(DUT_PKT_GET_INFO)));
                        pkt_info[i] = (DUT_PKT_GET_INFO)Marshal.PtrToStructure(pItem, typeof(DUT_PKT_GET_INFO));
                        result.Add(pkt_info[i]);
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return ret;
        }

        // INPUT <waitfor_msec> The maximum time in milliseconds to wait for reply of discover.
        // INPUT <transmits> Supply one positive integer that statement how many times for broadcasting to do discover to LAN.
        // INPUT <broadcastip> The supplicants broadcast_ip is used to point the discover packets to a specific
        //      LAN with the subnet to which the broadcast_address belongs.This can be useful in a situation
        //      where the configuration host is attached to some LAN other than the target device for configuration.
        // OUTPUT <result> pkt_get_info respond by device.
        // OUTPUT 0 or errno.
        public static int deviceDiscoverBySubnet(uint waitfor_msec, uint transmits, string broadcast_ip, ref List<DUT_PKT_GET_INFO> result)
        {
            // The subnet broadcast address goes in as a char array with no added terminator.
            const int maxcnt = MAX_INFOSV_DISCOVER;
            uint needLen = 0;
            int ret = -1;
            int buflen = Marshal.SizeOf(typeof(DUT_PKT_GET_INFO)) * maxcnt;
            System.IntPtr buffer = Marshal.AllocHGlobal(buflen);

            DUT_PKT_GET_INFO[] pkt_info = new DUT_PKT_GET_INFO[maxcnt];

            try
            {
                // Only the return value of 0 leads to parsing. needLen is again a count of
                // entries.
                if ((ret = DUTUtil.NativeMethods.DUTUtil_DeviceDiscoverBySubnet(waitfor_msec, transmits, broadcast_ip.ToCharArray(), buffer, (uint)buflen, ref needLen)) == 0)
                {
                    for (int i = 0; i < needLen; i++)
                    {
                        IntPtr pItem = (IntPtr)((long)buffer + i * Marshal.SizeOf(typeof(DUT_PKT_GET_INFO)));
                        pkt_info[i] = (DUT_PKT_GET_INFO)Marshal.PtrToStructure(pItem, typeof(DUT_PKT_GET_INFO));
                        result.Add(pkt_info[i]);
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return ret;
        }

        //----------------------
        //--- Repeater function
        //----------------------
        public int getAPList(ref List<SCANRESULT_INFO> result)
        {
            // Scan results use the same fixed 1024-entry buffer, sized by SCANRESULT_INFO.
            const int maxcnt = MAX_INFOSV_DISCOVER;
            uint needLen = 0;
            int ret = -1;
            int buflen = Marshal.SizeOf(typeof(SCANRESULT_INFO)) * maxcnt;
            System.IntPtr buffer = Marshal.AllocHGlobal(buflen);

            SCANRESULT_INFO[] pkt_info = new SCANRESULT_INFO[maxcnt];

            try
            {
                // On success, needLen gives the number of SCANRESULT_INFO entries written.
                if ((ret = DUTUtil.NativeMethods.DUT_GetAPList(hDUT, buffer, (uint)buflen, ref needLen)) == 0)
                {
                    for (int i = 0; i < needLen; i++)
                    {
                        IntPtr pItem = (IntPtr)((long)buffer + i * Marshal.SizeOf(typeof(SCANRESULT_INFO)));
                        pkt_info[i] = (SCANRESULT_INFO)Marshal.PtrToStructure(pItem, typeof(SCANRESULT_INFO));
                        // Results are appended to whatever result already holds.
                        result.Add(pkt_info[i]);
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return ret;
        }

        /// <summary>
        /// The struct is copied into unmanaged memory for the call and freed right after. The
        /// native side must not keep the pointer once the call returns.
        /// </summary>
        public int checkPAPAuth(int band, int channel, PAP_INFO pap)
        {
            int ret = -1;
            IntPtr pap_ref = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PAP_INFO)));
            try
            {
                // false is passed because the fresh AllocHGlobal block holds no earlier marshaled
                // structure whose fields would need freeing.
                Marshal.StructureToPtr(pap, pap_ref, false);
                ret = DUTUtil.NativeMethods.DUT_CheckPAPAuth(hDUT, band, channel, pap_ref);
            }
            finally
            {
                Marshal.FreeHGlobal(pap_ref);
            }
            return ret;
        }

        /// <summary>
        /// This reads the outcome of the check started by checkPAPAuth.
        /// </summary>
        public int checkPAPAuthResult(ref int result)
        {
            return DUTUtil.NativeMethods.DUT_CheckPAPAuthResult(hDUT, ref result);
        }

        public int detectPAPConnected(ref uint pap0, ref uint pap1)
        {
            return DUTUtil.NativeMethods.DUT_DetectPAPConnected(hDUT, ref pap0, ref pap1);
        }

        /// <summary>
        /// All four structures are copied into unmanaged memory before the call. The finally block
        /// frees all four even if the native call or a copy throws.
        /// </summary>
        public int setupRepeater(PAP_INFO pap0, PAP_INFO pap1, AP_INFO ap0, AP_INFO ap1, char[] new_username, char[] new_password)
        {
            int ret = -1;
            IntPtr pPap0 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PAP_INFO)));
            IntPtr pPap1 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PAP_INFO)));
            IntPtr pAp0 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AP_INFO)));
            IntPtr pAp1 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AP_INFO)));
            try
            {
                // fDeleteOld is false because each block is freshly allocated.
                Marshal.StructureToPtr(pap0, pPap0, false);
                Marshal.StructureToPtr(pap1, pPap1, false);
                Marshal.StructureToPtr(ap0, pAp0, false);
                Marshal.StructureToPtr(ap1, pAp1, false);
                // The new account arrays are passed as given, with no padding added here.
                ret = DUTUtil.NativeMethods.DUT_SetupRepeater(hDUT, pPap0, pPap1, pAp0, pAp1, new_username, new_password);
            }
            finally
            {
                Marshal.FreeHGlobal(pPap0);
                Marshal.FreeHGlobal(pPap1);
                Marshal.FreeHGlobal(pAp0);
                Marshal.FreeHGlobal(pAp1);
            }
            return ret;
        }

        /// <summary>
        /// This is the client-mode counterpart of setupRepeater, with only the two PAP structures.
        /// </summary>
        public int setupClientMode(PAP_INFO pap0, PAP_INFO pap1, char[] new_username, char[] new_password)
        {
            int ret = -1;
            IntPtr pPap0 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PAP_INFO)));
            IntPtr pPap1 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PAP_INFO)));
            try
            {
                Marshal.StructureToPtr(pap0, pPap0, false);
                Marshal.StructureToPtr(pap1, pPap1, false);
                // The new credentials are passed through unchanged.
                ret = DUTUtil.NativeMethods.DUT_SetupClientMode(hDUT, pPap0, pPap1, new_username, new_password);
            }
            finally
            {
                Marshal.FreeHGlobal(pPap0);
                Marshal.FreeHGlobal(pPap1);
            }
            return ret;
        }

        public int linkQuality(ref uint pap0, ref uint pap1)
        {
            return DUTUtil.NativeMethods.DUT_LinkQuality(hDUT, ref pap0, ref pap1);
        }

        public int setRoamingAssist(int band, int rssi)
        {
            return DUTUtil.NativeMethods.DUT_SetRoamingAssist(hDUT, band, rssi);
        }

        public int getRoamingAssist(int band, ref int rssi)
        {
            return DUTUtil.NativeMethods.DUT_GetRoamingAssist(hDUT, band, ref rssi);
        }

        public int changeLoginAccount(string new_username, string new_password)
        {
            // This passes the new account without NUL padding.
            return DUTUtil.NativeMethods.DUT_ChangeLoginAccount(hDUT, new_username.ToCharArray(), new_password.ToCharArray());
        }

        public int getRadioOnOff(int band, ref uint flag)
        {
            return DUTUtil.NativeMethods.DUT_GetRadioOnOff(hDUT, band, ref flag);
        }

        /// <summary>
        /// The buffer has a fixed size of 1024 bytes. It is zeroed first so any unwritten tail
        /// reads as the end of the string.
        /// </summary>
        public int RT_getSystemStatus(ref string result_json)
        {
            int ret = -1;
            IntPtr pBuffer = Marshal.AllocHGlobal(1024);
            try
            {
                RtlZeroMemory(pBuffer, 1024);
                // The string is read back whatever the status is, so on failure it may be empty.
                ret = DUTUtil.NativeMethods.DUT_RT_GetSystemStatus(hDUT, pBuffer, 1024);
                result_json = Marshal.PtrToStringAnsi(pBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pBuffer);
            }
            return ret;
        }

        /// <summary>
        /// SMARTSYNC_PATHNAME_MAXLEN (4096) is used here only as the buffer size for the JSON
        /// result.
        /// </summary>
        public int RT_securityAssessment(ref string result_json)
        {
            int ret = -1;
            IntPtr pBuffer = Marshal.AllocHGlobal(SMARTSYNC_PATHNAME_MAXLEN);

            try
            {
                RtlZeroMemory(pBuffer, SMARTSYNC_PATHNAME_MAXLEN);
                ret = DUTUtil.NativeMethods.DUT_RT_SecurityAssessment(hDUT, pBuffer, SMARTSYNC_PATHNAME_MAXLEN);
                result_json = Marshal.PtrToStringAnsi(pBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pBuffer);
            }
            return ret;
        }

        /// <summary>
        /// This is a two-step query. The first call with a null buffer reports the required byte
        /// count in needLen. It returns early with that status if the call fails.
        /// </summary>
        public int RT_clientList(ref string result_json)
        {
            uint needLen = 0;
            int buflen = 0;
            int ret = -1;
            ret = DUTUtil.NativeMethods.DUT_RT_ClientList(hDUT, System.IntPtr.Zero, 0, ref needLen);
            if (ret != 0)
            {
                return ret;
            }

            buflen = (int)needLen;
            // The buffer is exactly needLen bytes, with no extra byte, unlike the discovery
            // methods.
            IntPtr pBuffer = Marshal.AllocHGlobal(buflen);

            try
            {
                // Zeroing makes any bytes the native call leaves unwritten read as string
                // terminators.
                RtlZeroMemory(pBuffer, buflen);
                ret = DUTUtil.NativeMethods.DUT_RT_ClientList(hDUT, pBuffer, (uint)buflen, ref needLen);
                result_json = Marshal.PtrToStringAnsi(pBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pBuffer);
            }
            return ret;
        }

        /// <summary>
        /// The same size-query-then-fetch pattern is used as in RT_clientList.
        /// </summary>
        public int RT_getAllClientList(ref string retJsonBuffer)
        {
            uint needLen = 0;
            int buflen = 0;
            int ret = -1;
            ret = DUTUtil.NativeMethods.DUT_RT_GetAllClientList(hDUT, System.IntPtr.Zero, 0, ref needLen);
            if (ret != 0)
            {
                return ret;
            }

            buflen = (int)needLen;
            // The buffer has the exact reported length, with no spare terminator byte.
            System.IntPtr pBuffer = Marshal.AllocHGlobal(buflen);
            try
            {
                RtlZeroMemory(pBuffer, buflen);
                ret = DUTUtil.NativeMethods.DUT_RT_GetAllClientList(hDUT, pBuffer, (uint)buflen, ref needLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(pBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pBuffer);
            }
            return ret;
        }

        public int RT_setSecurity(string json)
        {
            return DUTUtil.NativeMethods.DUT_RT_SetSecurity(hDUT, json.ToCharArray());
        }

        public int RT_queryRestartServices(ref UInt32 services)
        {
            // services returns a bit mask. The START_SERVICE_* constants define bits for it.
            return DUTUtil.NativeMethods.DUT_RT_QueryRestartServices(hDUT, ref services);
        }

        /// <summary>
        /// The service is passed by reference, and the native side may write it back.
        /// </summary>
        public int RT_startSingleService(ref UInt32 service)
        {
            return DUTUtil.NativeMethods.DUT_RT_StartSingleService(hDUT, ref service);
        }

        public int RT_restartService()
        {
            // This restarts the services on the router, with no arguments beyond the session
            // handle.
            return DUTUtil.NativeMethods.DUT_RT_RestartService(hDUT);
        }

        public int RT_setWirelessTxPower(string jsonBuffer)
        {
            return DUTUtil.NativeMethods.DUT_RT_SetWirelessTxPower(hDUT, jsonBuffer.ToCharArray());
        }

        public int RT_getWirelessTxPower(ref string retJsonBuffer)
        {
            int ret = -1;
            // The JSON buffer for transmit power has a fixed size of 8192 bytes, zeroed so the
            // text ends with a NUL.
            IntPtr pBuffer = Marshal.AllocHGlobal(8192);
            try
            {
                RtlZeroMemory(pBuffer, 8192);
                ret = DUTUtil.NativeMethods.DUT_RT_GetWirelessTxPower(hDUT, pBuffer, 8192);
                retJsonBuffer = Marshal.PtrToStringAnsi(pBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pBuffer);
            }
            return ret;
        }

        /// <summary>
        /// Both enable flags and the client-list text are passed straight through, with no padding
        /// added.
        /// </summary>
        public int RT_setPPTPServer(UInt32 enable_vpn_server, UInt32 enable_pptp_server, string clientList)
        {
            return DUTUtil.NativeMethods.DUT_RT_SetPPTPServer(hDUT, enable_vpn_server, enable_pptp_server, clientList.ToCharArray());
        }

        public int RT_getPPTPServer(ref UInt32 enable_vpn_server, ref UInt32 enable_pptp_server, ref string retClientListBuffer)
        {
            int ret = -1;
            // The client list is returned in a fixed, zeroed 8192-byte buffer. The two flags come
            // back through the ref parameters.
            IntPtr pBuffer = Marshal.AllocHGlobal(8192);
            try
            {
                RtlZeroMemory(pBuffer, 8192);
                ret = DUTUtil.NativeMethods.DUT_RT_GetPPTPServer(hDUT, ref enable_vpn_server, ref enable_pptp_server, pBuffer, 8192);
                retClientListBuffer = Marshal.PtrToStringAnsi(pBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pBuffer);
            }
            return ret;
        }

        public int RT_getGuestWireless(uint wlanif_index, uint guestif_index, ref string result_json)
        {
            int ret = -1;
            // The guest network is chosen by the WLAN interface index plus the guest interface
            // index. Its result uses a fixed, zeroed 8192-byte buffer.
            System.IntPtr buffer = Marshal.AllocHGlobal(8192);
            try
            {
                RtlZeroMemory(buffer, 8192);
                ret = DUTUtil.NativeMethods.DUT_RT_GetGuestWireless(hDUT, wlanif_index, guestif_index, buffer, 8192);
                result_json = Marshal.PtrToStringAnsi(buffer);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return ret;
        }
    }
}
