/*
 * Wraps a native device-control library. Each instance owns one native handle, created in the
 * constructor and released in the finalizer. Every instance method passes that handle and its
 * arguments to a NativeMethods entry point and returns the native status code unchanged. Static
 * members cover calls that take no handle, such as address conversion, debug switching, version
 * and error text, and broadcast discovery. Results come back through ref parameters or as ANSI
 * text copied out of unmanaged buffers that this class allocates, zeroes and frees around each
 * call. Native HTTP activity and transfer progress reach managed code through delegates held in
 * fields and re-raised as .NET events.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SelnoNia
{
    internal partial class DUTUtil
    {
        /// <summary>
        /// Length limits for credentials and wireless fields; the methods here pass strings through
        /// without checking them against these values.
        /// </summary>
        public const int MAX_USERID_LENGTH = 64;
        public const int MAX_PASSWD_LENGTH = 64;
        public const int WLAN_MAX_SSID_LENGTH = 64;
        public const int WLAN_MAX_BSSID_BYTES = 6;
        public const int WLAN_MAX_WEPKEY_LENGTH = 26;
        public const int WLAN_MAX_WPAKEY_LENGTH = 64;
        public const int WLAN_MAX_WEPKEY_INDEX = 4;
        public const int MAX_DNSNAME_LENGTH = 132;
        public const int MAX_MODELNAME_LENGTH = 32;

        /// <summary>
        /// Values for the ProtocolType argument of hostAddress, which takes them as a uint.
        /// </summary>
        public const int PROTOCOL_TYPE_HTTP = 0;
        public const int PROTOCOL_TYPE_HTTPS = 1;

        /// <summary>
        /// Size limits for smart-sync fields; SMARTSYNC_PATHNAME_MAXLEN also serves as the
        /// 4096-byte buffer size in RT_securityAssessment.
        /// </summary>
        public const int SMARTSYNC_PATHNAME_MAXLEN = 4096;
        public const int SMARTSYNC_LOGMSG_MAXLEN = 1024;
        public const int SMARTSYNC_USERID_MAXLEN = 128;
        public const int SMARTSYNC_PASSWD_MAXLEN = 128;

        /// <summary>
        /// Byte codes for the cloud_type argument of RT_addSmartSync.
        /// </summary>
        public const byte SMARTSYNC_CLOUDTYPE_UNKNOWN = 0;
        public const byte SMARTSYNC_CLOUDTYPE_WEBSTORAGE = 1;

        /// <summary>
        /// Byte codes for the sync_rule argument of RT_addSmartSync, where zero marks an unknown
        /// rule.
        /// </summary>
        public const byte SMARTSYNC_RULE_UNKNOWN = 0;
        public const byte SMARTSYNC_RULE_DOWNLOAD_UPLOAD = 1;
        public const byte SMARTSYNC_RULE_DOWNLOAD_ONLY = 2;
        public const byte SMARTSYNC_RULE_UPLOAD_ONLY = 3;

        /// <summary>
        /// Sync status codes are sequential values from 0 to 7, not bit flags, so they are compared
        /// for equality rather than masked.
        /// </summary>
        public const byte SMARTSYNC_STATUS_NONE = 0;
        public const byte SMARTSYNC_STATUS_INITIAL = 1;
        public const byte SMARTSYNC_STATUS_FINISH = 2;
        public const byte SMARTSYNC_STATUS_UPDOWNLOAD = 3;
        public const byte SMARTSYNC_STATUS_UPLOAD = 4;
        public const byte SMARTSYNC_STATUS_DOWNLOAD = 5;
        public const byte SMARTSYNC_STATUS_STOP = 6;
        public const byte SMARTSYNC_STATUS_ERROR = 7;

        /// <summary>
        /// Single-bit capability flags that combine with bitwise OR and are tested with AND; for
        /// example WEBDAV | SYNC gives 0x0003, and (mask &amp; EXTEND_CAP_MEDIA) != 0 tests the
        /// third bit.
        /// </summary>
        public const ushort EXTEND_CAP_WEBDAV = 0x0001;
        public const ushort EXTEND_CAP_SYNC = 0x0002;
        public const ushort EXTEND_CAP_MEDIA = 0x0004;
        public const ushort EXTEND_CAP_AMAS = 0x0008;
        public const ushort EXTEND_CAP_AAE_BASIC = 0x0010;
        public const ushort EXTEND_CAP_HWCTRL = 0x0020;
        public const ushort EXTEND_CAP_SWCTRL = 0x0040;
        public const ushort EXTEND_CAP_MASTER = 0x0080;
        public const ushort EXTEND_CAP_AMAS_BDL = 0x0100;

        /// <summary>
        /// Operation modes are sequential byte values rather than bit flags, so they cannot be
        /// combined with OR.
        /// </summary>
        public const byte OPERATION_MODE_WB = 0x00;       // WiFi Bridge mode
        public const byte OPERATION_MODE_AP = 0x01;       // AP mode
        public const byte OPERATION_MODE_GATEWAY = 0x02;  // Gateway mode
        public const byte OPERATION_MODE_ROUTER = 0x03;   // Router mode
        public const byte OPERATION_MODE_PAIRING = 0x04;  // Pairing mode

        /// <summary>
        /// One bit per service, forming the 64-bit mask that RT_queryRestartServices fills;
        /// WIRELESS | FIREWALL gives 0x9. The highest flag is bit 28 (0x10000000), so every value
        /// here also fits in the uint that RT_startSingleService passes on.
        /// </summary>
        public const ulong START_SERVICE_NONE = 0x000000000ul;
        public const ulong START_SERVICE_WIRELESS = 0x000000001ul;
        public const ulong START_SERVICE_WAN_IF = 0x000000002ul;
        public const ulong START_SERVICE_TIME = 0x000000004ul;
        public const ulong START_SERVICE_FIREWALL = 0x000000008ul;
        public const ulong START_SERVICE_WRS = 0x000000010ul;
        public const ulong START_SERVICE_QOS = 0x000000020ul;
        public const ulong START_SERVICE_REBOOT = 0x000000040ul;
        public const ulong START_SERVICE_ECO_GUARD = 0x000000080ul;
        public const ulong START_SERVICE_WAN_IF_0 = 0x000000100ul;
        public const ulong START_SERVICE_WAN_IF_1 = 0x000000200ul;
        public const ulong START_SERVICE_RESTART_HTTPD = 0x000000400ul;
        public const ulong START_SERVICE_DDNS = 0x000000800ul;
        public const ulong START_SERVICE_VPNC = 0x000001000ul;
        public const ulong START_SERVICE_NETWORKMAP = 0x000002000ul;
        public const ulong START_SERVICE_SUBNET = 0x000004000ul;
        public const ulong START_SERVICE_LAN_IF = 0x000008000ul;
        public const ulong START_SERVICE_RESTART_CFGSYNC = 0x000010000ul;
        public const ulong START_SERVICE_SAMBA_FORCE = 0x000020000ul;
        public const ulong START_SERVICE_SAMBA_STOP = 0x000040000ul;
        public const ulong START_SERVICE_FTPD_FORCE = 0x000080000ul;
        public const ulong START_SERVICE_FTPD_STOP = 0x000100000ul;
        public const ulong START_SERVICE_UPNP = 0x000200000ul;
        public const ulong START_SERVICE_CHG_SWMODE = 0x000400000ul;
        public const ulong START_SERVICE_BHBLOCK = 0x000800000ul;
        public const ulong START_SERVICE_LED_RESET = 0x001000000ul;
        public const ulong START_SERVICE_RESTART_SENDMAIL = 0x002000000ul;
        public const ulong START_SERVICE_STOPDBLOG = 0x004000000ul;
        public const ulong START_SERVICE_RESTART_AVS = 0x008000000ul;
        public const ulong START_SERVICE_VPND = 0x010000000ul;

        /// <summary>
        /// Used as the maximum number of access-point entries in getAPList, and multiplied by 8 to
        /// give the 8192-byte text buffers of the fixed-size RT_ getters.
        /// </summary>
        private const int MAX_INFOSV_DISCOVER = 1024;

        //
        // DllImport
        //
        [DllImport("kernel32.dll", EntryPoint = "RtlZeroMemory")]
        private static extern void RtlZeroMemory(IntPtr dst, int length);

        /// <summary>
        /// Native handle from DUTUtil_Init; every instance call passes it, so host, timeout and
        /// credentials set through this object apply to this handle.
        /// </summary>
        private IntPtr hDUT = IntPtr.Zero;

        /// <summary>
        /// Delegates handed to native code must stay reachable for as long as native code may call
        /// them. Keeping them in instance fields ties their lifetime to this object instead of to
        /// the call that registered them.
        /// </summary>
        private HTTPTrackCallback httpTrackCB;
        /// <summary>
        /// All four progress delegates wrap OnFileTransferProgress, so every transfer kind raises
        /// the same event, and the handler receives only byte counts and usrdata.
        /// </summary>
        private FileTransferProgressCallback syslogDownloadProgressCB;
        private FileTransferProgressCallback configUploadProgressCB;
        private FileTransferProgressCallback configDownloadProgressCB;
        private FileTransferProgressCallback firmwareUploadProgressCB;

        public event HTTPTrackEventHandler HTTPTrackEvent;

        /// <summary>
        /// Called from native code on HTTP activity. The text is read as a null-terminated ANSI
        /// string and the data as ANSI text of the given size, and the copies are taken before
        /// returning, since the native buffers belong to the library.
        /// </summary>
        private void OnHTTPTrack(IntPtr handle, int info, IntPtr infotext, IntPtr data, uint size, IntPtr usrdata)
        {
            if (HTTPTrackEvent != null)
            {
                HTTPTrackEvent(info, Marshal.PtrToStringAnsi(infotext), Marshal.PtrToStringAnsi(data, (int)size), usrdata);
            }
        }

        /// <summary>
        /// Single event shared by every transfer delegate that wraps OnFileTransferProgress.
        /// </summary>
        public event FileTransferProgressEventHandler FileTransferProgressEvent;

        /// <summary>
        /// Relays native progress as doubles, so byte counts beyond the 32-bit range arrive without
        /// overflow; for example nowbytes 512 of totalbytes 2048 is 25 percent. Nothing is raised
        /// when no handler is attached.
        /// </summary>
        private void OnFileTransferProgress(double totalbytes, double nowbytes, IntPtr usrdata)
        {
            if (FileTransferProgressEvent != null)
            {
                FileTransferProgressEvent(totalbytes, nowbytes, usrdata);
            }
        }

        /// <summary>
        /// Runs when the garbage collector finalizes the object and releases the native handle, so
        /// native state tied to this instance lasts until then.
        /// </summary>
        ~DUTUtil()
        {
            NativeMethods.DUTUtil_FreeHandle(hDUT);
        }

        public DUTUtil()
        {
            // The handle is created with null and zero arguments; the target device and
            // credentials are set afterwards through hostAddress and authorization.
            hDUT = NativeMethods.DUTUtil_Init(null, 0, 0, (IntPtr)0);
            // Delegate instances are built once here and reused, so repeated httpTrack calls
            // register the same object.
            httpTrackCB = new HTTPTrackCallback(OnHTTPTrack);
            configUploadProgressCB = new FileTransferProgressCallback(OnFileTransferProgress);
            configDownloadProgressCB = new FileTransferProgressCallback(OnFileTransferProgress);
            syslogDownloadProgressCB = new FileTransferProgressCallback(OnFileTransferProgress);
            firmwareUploadProgressCB = new FileTransferProgressCallback(OnFileTransferProgress);
        }

        public static string inetNtoA(uint inaddr)
        {
            int length = 16;
            IntPtr ip = Marshal.AllocHGlobal(length);
            try
            {
                // Zeroing first means the buffer holds a terminated string even before native code
                // writes to it.
                RtlZeroMemory(ip, length);
                // The text is copied out before the buffer is freed.
                return Marshal.PtrToStringAnsi(NativeMethods.DUTUtil_InetNtoA(inaddr, ip));
            }
            finally
            {
                Marshal.FreeHGlobal(ip);
            }
        }

        /// <summary>
        /// Reverse direction of inetNtoA, done in native code.
        /// </summary>
        public static uint inetAtoN(string inaddr)
        {
            return NativeMethods.DUTUtil_InetAtoN(inaddr);
        }

        public static uint isJsonValid(String json)
        {
            return NativeMethods.DUTUtil_IsJsonValid(json);
        }

        /// <summary>
        /// Maps true to 1 and false to 0 for the native debug switch, which takes no handle.
        /// </summary>
        public static void debug(bool enable)
        {
            if (enable)
            {
                NativeMethods.DUTUtil_Debug(1);
            }
            else
            {
                NativeMethods.DUTUtil_Debug(0);
            }
        }

        /// <summary>
        /// The returned native pointer is copied into a managed string and is not freed here;
        /// strError below handles its pointer the same way.
        /// </summary>
        public static String libVersionText()
        {
            return Marshal.PtrToStringAnsi(NativeMethods.DUTUtil_LibVersionText());
        }

        public static String strError(int code)
        {
            return Marshal.PtrToStringAnsi(NativeMethods.DUTUtil_StrError(code));
        }

        /// <summary>
        /// Returns the call status and writes the stored error code into code.
        /// </summary>
        public int getLastError(ref int code)
        {
            return NativeMethods.DUTUtil_GetLastError(hDUT, ref code);
        }

        /// <summary>
        /// Sets the target device on this handle; ProtocolType takes PROTOCOL_TYPE_HTTP (0) or
        /// PROTOCOL_TYPE_HTTPS (1).
        /// </summary>
        public int hostAddress(String HostIP, uint HostPort, uint ProtocolType)
        {
            return NativeMethods.DUTUtil_HostAddress(hDUT, HostIP, HostPort, ProtocolType);
        }

        public int connectTimeout(uint timeout_sec)
        {
            return NativeMethods.DUTUtil_ConnectTimeout(hDUT, timeout_sec);
        }

        /// <summary>
        /// This overload passes only the credentials; the one below calls the extended entry point,
        /// which can also write a byte back into auth_base.
        /// </summary>
        public int authorization(String userid, String passwd)
        {
            return NativeMethods.DUTUtil_Authorization(hDUT, userid, passwd);
        }

        public int authorization(String userid, String passwd, ref byte auth_base)
        {
            return NativeMethods.DUTUtil_AuthorizationExt(hDUT, userid, passwd, ref auth_base);
        }

        public int setUserData(IntPtr usrdata)
        {
            return NativeMethods.DUTUtil_SetUserData(hDUT, usrdata);
        }

        public IntPtr getUserData()
        {
            return NativeMethods.DUTUtil_GetUserData(hDUT);
        }

        /// <summary>
        /// Enabling registers httpTrackCB and then turns tracking on. Disabling first passes null
        /// to clear the callback and then turns tracking off. The second step runs only if
        /// registration returned 0, so the result is either the failed registration code or the
        /// status of the switch.
        /// </summary>
        public int httpTrack(bool enable)
        {
            int ret = -1;

            ret = NativeMethods.DUTUtil_HTTPTrackEvent(hDUT, enable ? httpTrackCB : null);
            if (ret == 0)
            {
                ret = NativeMethods.DUTUtil_HTTPTrack(hDUT, (uint)((enable) ? 1 : 0));
            }

            return ret;
        }

        /// <summary>
        /// Broadcast discovery without a handle, followed by a two-pass read of the collected JSON.
        /// A first result call with a null buffer and size 0 only reports the needed size in bufsz;
        /// a second call fills a buffer of that size. If either of the first two calls fails, its
        /// code is returned and retJsonBuffer is left untouched.
        /// </summary>
        public static int infosvDiscover(uint waitfor_msec, ref String retJsonBuffer)
        {
            uint bufsz = 0;
            int bufsz_len = 0;
            int ret = -1;

            ret = NativeMethods.DUTUtil_BriveriaDiscover(waitfor_msec);
            if (ret != (int)DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                return ret;
            }

            ret = NativeMethods.DUTUtil_BriveriaDiscoverResult(IntPtr.Zero, 0, ref bufsz);
            if (ret != (int)DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                return ret;
            }

            bufsz_len = (int)bufsz;
            // One extra zeroed byte beyond the reported size keeps the text terminated even if
            // native code fills all bufsz bytes; for a reported 300 bytes, 301 are allocated and
            // byte 300 stays zero.
            IntPtr retBuffer = Marshal.AllocHGlobal(bufsz_len + 1);
            RtlZeroMemory(retBuffer, bufsz_len + 1);
            ret = NativeMethods.DUTUtil_BriveriaDiscoverResult(retBuffer, (uint)bufsz_len, ref bufsz);
            // The text is read whatever the second call returned, and the buffer is freed right
            // after copying.
            retJsonBuffer = Marshal.PtrToStringAnsi(retBuffer);
            Marshal.FreeHGlobal(retBuffer);

            return ret;
        }

        /// <summary>
        /// Same size query and two-pass read as infosvDiscover; only the discovery step differs,
        /// taking a transmit count as well as the wait time.
        /// </summary>
        public static int infosvDiscovers(uint waitfor_msec, uint transmits, ref String retJsonBuffer)
        {
            uint bufsz = 0;
            int bufsz_len = 0;
            int ret = -1;

            ret = NativeMethods.DUTUtil_BriveriaDiscovers(waitfor_msec, transmits);
            if (ret != (int)DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                return ret;
            }

            ret = NativeMethods.DUTUtil_BriveriaDiscoverResult(IntPtr.Zero, 0, ref bufsz);
            if (ret != (int)DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                return ret;
            }

            bufsz_len = (int)bufsz;
            IntPtr retBuffer = Marshal.AllocHGlobal(bufsz_len + 1);
            RtlZeroMemory(retBuffer, bufsz_len + 1);
            ret = NativeMethods.DUTUtil_BriveriaDiscoverResult(retBuffer, (uint)bufsz_len, ref bufsz);
            retJsonBuffer = Marshal.PtrToStringAnsi(retBuffer);
            Marshal.FreeHGlobal(retBuffer);

            return ret;
        }

        /// <summary>
        /// Same flow again, with the discovery step aimed at the given broadcast address.
        /// </summary>
        public static int infosvDiscoverBySubnet(uint waitfor_msec, uint transmits, String broadcast_ip, ref String retJsonBuffer)
        {
            uint bufsz = 0;
            int bufsz_len = 0;
            int ret = -1;

            ret = NativeMethods.DUTUtil_BriveriaDiscoverBySubnet(waitfor_msec, transmits, broadcast_ip);
            if (ret != (int)DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                return ret;
            }

            ret = NativeMethods.DUTUtil_BriveriaDiscoverResult(IntPtr.Zero, 0, ref bufsz);
            if (ret != (int)DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                return ret;
            }

            bufsz_len = (int)bufsz;
            IntPtr retBuffer = Marshal.AllocHGlobal(bufsz_len + 1);
            RtlZeroMemory(retBuffer, bufsz_len + 1);
            ret = NativeMethods.DUTUtil_BriveriaDiscoverResult(retBuffer, (uint)bufsz_len, ref bufsz);
            retJsonBuffer = Marshal.PtrToStringAnsi(retBuffer);
            Marshal.FreeHGlobal(retBuffer);

            return ret;
        }

        /// <summary>
        /// Reads scan results into a native buffer sized for MAX_INFOSV_DISCOVER entries, then
        /// unmarshals retsz entries one by one. Entries are appended to result, which must already
        /// exist and is not cleared, so earlier entries are kept. Nothing is added unless the
        /// native call returns 0.
        /// </summary>
        public int getAPList(ref List<SCANRESULT_INFO> result)
        {
            uint retsz = 0;
            int ret = -1;
            // Whole buffer size is the marshaled struct size times 1024; a 100-byte struct, for
            // example, gives 102400 bytes.
            int bufsz = Marshal.SizeOf(typeof(SCANRESULT_INFO)) * MAX_INFOSV_DISCOVER;
            IntPtr buffer = Marshal.AllocHGlobal(bufsz);
            SCANRESULT_INFO[] retList = new SCANRESULT_INFO[MAX_INFOSV_DISCOVER];

            try
            {
                if ((ret = NativeMethods.DUT_GetAPList(hDUT, buffer, (uint)bufsz, ref retsz)) == 0)
                {
                    for (int i = 0; i < retsz; i++)
                    {
                        // Entry i starts at the buffer start plus i times the marshaled struct
                        // size; with a 100-byte struct, entry 2 starts 200 bytes in. Casting
                        // through long keeps the arithmetic 64-bit in 64-bit processes.
                        IntPtr p = (IntPtr)((long)buffer + i * Marshal.SizeOf(typeof(SCANRESULT_INFO)));
                        retList[i] = (SCANRESULT_INFO)Marshal.PtrToStructure(p, typeof(SCANRESULT_INFO));
                        // Each entry is also stored in retList, a local array that is discarded
                        // when the method returns.
                        result.Add(retList[i]);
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
        /// Copies pap into unmanaged memory for the native call and frees it afterwards;
        /// checkPAPAuthResult reads an outcome through the same handle in a separate call.
        /// </summary>
        public int checkPAPAuth(int band, int channel, PAP_INFO pap)
        {
            int ret = -1;
            IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PAP_INFO)));

            try
            {
                // false because the freshly allocated buffer holds no earlier structure whose
                // references would need releasing.
                Marshal.StructureToPtr(pap, buffer, false);
                ret = NativeMethods.DUT_CheckPAPAuth(hDUT, band, channel, buffer);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }

            return ret;
        }

        public int checkPAPAuthResult(ref int result)
        {
            return NativeMethods.DUT_CheckPAPAuthResult(hDUT, ref result);
        }

        public int detectPAPConnected(ref uint pap0, ref uint pap1)
        {
            return NativeMethods.DUT_DetectPAPConnected(hDUT, ref pap0, ref pap1);
        }

        /// <summary>
        /// Marshals two PAP_INFO and two AP_INFO structures into their own buffers and hands all
        /// four, with the new login, to one native call. Every buffer is freed in finally, even
        /// when marshaling or the call throws.
        /// </summary>
        public int setupRepeater(PAP_INFO pap0, PAP_INFO pap1, AP_INFO ap0, AP_INFO ap1, String new_username, String new_password)
        {
            int ret = -1;
            IntPtr buffer0 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PAP_INFO)));
            IntPtr buffer1 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PAP_INFO)));
            IntPtr buffer2 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AP_INFO)));
            IntPtr buffer3 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AP_INFO)));

            try
            {
                Marshal.StructureToPtr(pap0, buffer0, false);
                Marshal.StructureToPtr(pap1, buffer1, false);
                Marshal.StructureToPtr(ap0, buffer2, false);
                Marshal.StructureToPtr(ap1, buffer3, false);

                ret = NativeMethods.DUT_SetupRepeater(hDUT, buffer0, buffer1, buffer2, buffer3, new_username, new_password);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer0);
                Marshal.FreeHGlobal(buffer1);
                Marshal.FreeHGlobal(buffer2);
                Marshal.FreeHGlobal(buffer3);
            }

            return ret;
        }

        /// <summary>
        /// Same pattern as setupRepeater, with only the two PAP_INFO buffers.
        /// </summary>
        public int setupClientMode(PAP_INFO pap0, PAP_INFO pap1, String new_username, String new_password)
        {
            int ret = -1;
            IntPtr buffer0 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PAP_INFO)));
            IntPtr buffer1 = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PAP_INFO)));

            try
            {
                Marshal.StructureToPtr(pap0, buffer0, false);
                Marshal.StructureToPtr(pap1, buffer1, false);

                ret = NativeMethods.DUT_SetupClientMode(hDUT, buffer0, buffer1, new_username, new_password);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer0);
                Marshal.FreeHGlobal(buffer1);
            }

            return ret;
        }

        /// <summary>
        /// Native code writes both values through the ref parameters; the return value is the
        /// status.
        /// </summary>
        public int linkQuality(ref uint pap0, ref uint pap1)
        {
            return NativeMethods.DUT_LinkQuality(hDUT, ref pap0, ref pap1);
        }

        /// <summary>
        /// setRoamingAssist and getRoamingAssist take the same band argument; the getter writes the
        /// stored value into rssi.
        /// </summary>
        public int setRoamingAssist(int band, int rssi)
        {
            return NativeMethods.DUT_SetRoamingAssist(hDUT, band, rssi);
        }

        public int getRoamingAssist(int band, ref int rssi)
        {
            return NativeMethods.DUT_GetRoamingAssist(hDUT, band, ref rssi);
        }

        public int changeLoginAccount(String new_username, String new_password)
        {
            return NativeMethods.DUT_ChangeLoginAccount(hDUT, new_username, new_password);
        }

        public int getRadioOnOff(int band, ref uint flag)
        {
            return NativeMethods.DUT_GetRadioOnOff(hDUT, band, ref flag);
        }

        /// <summary>
        /// Reads system status into a fixed 1024-byte buffer, smaller than the 8192 bytes used by
        /// most other getters. Zeroing makes the copy an empty string when native code writes
        /// nothing.
        /// </summary>
        public int RT_getSystemStatus(ref String result_json)
        {
            int ret = -1;
            IntPtr result_p = Marshal.AllocHGlobal(1024);

            try
            {
                RtlZeroMemory(result_p, 1024);
                ret = NativeMethods.DUT_RT_GetSystemStatus(hDUT, result_p, 1024);
                result_json = Marshal.PtrToStringAnsi(result_p);
            }
            finally
            {
                Marshal.FreeHGlobal(result_p);
            }

            return ret;
        }

        /// <summary>
        /// Uses SMARTSYNC_PATHNAME_MAXLEN only as a size, giving a 4096-byte buffer for the
        /// assessment text.
        /// </summary>
        public int RT_securityAssessment(ref String result_json)
        {
            int ret = -1;
            IntPtr result_p = Marshal.AllocHGlobal(SMARTSYNC_PATHNAME_MAXLEN);

            try
            {
                RtlZeroMemory(result_p, SMARTSYNC_PATHNAME_MAXLEN);
                ret = NativeMethods.DUT_RT_SecurityAssessment(hDUT, result_p, SMARTSYNC_PATHNAME_MAXLEN);
                result_json = Marshal.PtrToStringAnsi(result_p);
            }
            finally
            {
                Marshal.FreeHGlobal(result_p);
            }

            return ret;
        }

        /// <summary>
        /// Two-pass read like infosvDiscover. A null buffer with size 0 asks for the needed size; a
        /// buffer of exactly that size is then zeroed and filled. A failed size query returns early
        /// and leaves result_json as it was.
        /// </summary>
        public int RT_clientList(ref String result_json)
        {
            uint bufsz = 0;
            int bufsz_len = 0;
            int ret = -1;

            ret = NativeMethods.DUT_RT_ClientList(hDUT, IntPtr.Zero, 0, ref bufsz);
            if (ret != (int)DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                return ret;
            }

            bufsz_len = (int)bufsz;
            IntPtr retBuffer = Marshal.AllocHGlobal(bufsz_len);

            try
            {
                RtlZeroMemory(retBuffer, bufsz_len);
                ret = NativeMethods.DUT_RT_ClientList(hDUT, retBuffer, (uint)bufsz_len, ref bufsz);
                // The text is copied before finally frees the buffer, and it is read even when the
                // second call returns an error code.
                result_json = Marshal.PtrToStringAnsi(retBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(retBuffer);
            }

            return ret;
        }

        /// <summary>
        /// Same two-pass read as RT_clientList.
        /// </summary>
        public int RT_getAllClientList(ref String retJsonBuffer)
        {
            uint bufsz = 0;
            int bufsz_len = 0;
            int ret = -1;

            // As in RT_clientList, retJsonBuffer keeps its old value when this size query fails.
            ret = NativeMethods.DUT_RT_GetAllClientList(hDUT, IntPtr.Zero, 0, ref bufsz);
            if (ret != (int)DUT_RESULT.DUT_RESULT_SUCCESS)
            {
                return ret;
            }

            bufsz_len = (int)bufsz;
            IntPtr retBuffer = Marshal.AllocHGlobal(bufsz_len);

            try
            {
                RtlZeroMemory(retBuffer, bufsz_len);
                ret = NativeMethods.DUT_RT_GetAllClientList(hDUT, retBuffer, (uint)bufsz_len, ref bufsz);
                retJsonBuffer = Marshal.PtrToStringAnsi(retBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(retBuffer);
            }

            return ret;
        }

        /// <summary>
        /// Setters like this one pass the JSON text straight to native code with no local check.
        /// </summary>
        public int RT_setSecurity(String json)
        {
            return NativeMethods.DUT_RT_SetSecurity(hDUT, json);
        }

        /// <summary>
        /// Native code writes a mask of START_SERVICE_ flags into services.
        /// </summary>
        public int RT_queryRestartServices(ref ulong services)
        {
            return NativeMethods.DUT_RT_QueryRestartServices(hDUT, ref services);
        }

        public int RT_startSingleService(ulong service)
        {
            // The cast keeps the low 32 bits, and every START_SERVICE_ flag defined above lies
            // within them.
            return NativeMethods.DUT_RT_StartSingleService(hDUT, (uint)service);
        }

        public int RT_restartService()
        {
            return NativeMethods.DUT_RT_RestartService(hDUT);
        }

        public int RT_setWirelessTxPower(String jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetWirelessTxPower(hDUT, jsonBuffer);
        }

        /// <summary>
        /// Fixed-size getter pattern used by the RT_ methods below. An 8192-byte buffer (1024 times
        /// 8) is zeroed, filled by native code given that size, copied out as ANSI text and freed
        /// in finally. No size query is made first.
        /// </summary>
        public int RT_getWirelessTxPower(ref String retJsonBuffer)
        {
            int ret = -1;
            IntPtr retBuffer = Marshal.AllocHGlobal(MAX_INFOSV_DISCOVER * 8);

            try
            {
                RtlZeroMemory(retBuffer, MAX_INFOSV_DISCOVER * 8);
                ret = NativeMethods.DUT_RT_GetWirelessTxPower(hDUT, retBuffer, MAX_INFOSV_DISCOVER * 8);
                retJsonBuffer = Marshal.PtrToStringAnsi(retBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(retBuffer);
            }

            return ret;
        }

        public int RT_setPPTPServer(uint enable_vpn_server, uint enable_pptp_server, String clientList)
        {
            return NativeMethods.DUT_RT_SetPPTPServer(hDUT, enable_vpn_server, enable_pptp_server, clientList);
        }

        /// <summary>
        /// Two flags come back through ref parameters, and the client list comes back as text
        /// through the same 8192-byte buffer pattern.
        /// </summary>
        public int RT_getPPTPServer(ref uint enable_vpn_server, ref uint enable_pptp_server, ref String retClientListBuffer)
        {
            int ret = -1;
            IntPtr retBuffer = Marshal.AllocHGlobal(MAX_INFOSV_DISCOVER * 8);

            try
            {
                RtlZeroMemory(retBuffer, MAX_INFOSV_DISCOVER * 8);
                ret = NativeMethods.DUT_RT_GetPPTPServer(hDUT, ref enable_vpn_server, ref enable_pptp_server, retBuffer, MAX_INFOSV_DISCOVER * 8);
                retClientListBuffer = Marshal.PtrToStringAnsi(retBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(retBuffer);
            }

            return ret;
        }

        /// <summary>
        /// Reads through the fixed-size buffer pattern for the given index pair;
        /// RT_setGuestWireless takes the same pair.
        /// </summary>
        public int RT_getGuestWireless(uint wlanif_index, uint guestif_index, ref String result_json)
        {
            int ret = -1;
            IntPtr result_p = Marshal.AllocHGlobal(MAX_INFOSV_DISCOVER * 8);

            try
            {
                RtlZeroMemory(result_p, MAX_INFOSV_DISCOVER * 8);
                ret = NativeMethods.DUT_RT_GetGuestWireless(hDUT, wlanif_index, guestif_index, result_p, MAX_INFOSV_DISCOVER * 8);
                result_json = Marshal.PtrToStringAnsi(result_p);
            }
            finally
            {
                Marshal.FreeHGlobal(result_p);
            }

            return ret;
        }

        public int RT_setGuestWireless(uint wlanif_index, uint guestif_index, String jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetGuestWireless(hDUT, wlanif_index, guestif_index, jsonBuffer);
        }

        /// <summary>
        /// Same 8192-byte read; RT_setWirelessConfig sends JSON the other way.
        /// </summary>
        public int RT_getWirelessConfig(ref string result_json)
        {
            int ret = -1;
            IntPtr result_p = Marshal.AllocHGlobal(MAX_INFOSV_DISCOVER * 8);

            try
            {
                RtlZeroMemory(result_p, MAX_INFOSV_DISCOVER * 8);
                ret = NativeMethods.DUT_RT_GetWirelessConfig(hDUT, result_p, MAX_INFOSV_DISCOVER * 8);
                result_json = Marshal.PtrToStringAnsi(result_p);
            }
            finally
            {
                Marshal.FreeHGlobal(result_p);
            }

            return ret;
        }

        public int RT_setWirelessConfig(string jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetWirelessConfig(hDUT, jsonBuffer);
        }

        /// <summary>
        /// Same fixed-size read; RT_setSambaService below sends JSON the other way.
        /// </summary>
        public int RT_getSambaService(ref string result_json)
        {
            int ret = -1;
            IntPtr result_p = Marshal.AllocHGlobal(MAX_INFOSV_DISCOVER * 8);

            try
            {
                RtlZeroMemory(result_p, MAX_INFOSV_DISCOVER * 8);
                ret = NativeMethods.DUT_RT_GetSambaService(hDUT, result_p, MAX_INFOSV_DISCOVER * 8);
                result_json = Marshal.PtrToStringAnsi(result_p);
            }
            finally
            {
                Marshal.FreeHGlobal(result_p);
            }

            return ret;
        }

        public int RT_setSambaService(string jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetSambaService(hDUT, jsonBuffer);
        }

        /// <summary>
        /// Firmware information comes back as text through the same 8192-byte buffer pattern.
        /// </summary>
        public int RT_firmwareInfo(ref string retJson)
        {
            int ret = -1;
            IntPtr result_p = Marshal.AllocHGlobal(MAX_INFOSV_DISCOVER * 8);

            try
            {
                RtlZeroMemory(result_p, MAX_INFOSV_DISCOVER * 8);
                ret = NativeMethods.DUT_RT_FirmwareInfo(hDUT, result_p, MAX_INFOSV_DISCOVER * 8);
                retJson = Marshal.PtrToStringAnsi(result_p);
            }
            finally
            {
                Marshal.FreeHGlobal(result_p);
            }

            return ret;
        }

        /// <summary>
        /// The check and upgrade calls only pass the handle; RT_liveUpdate_CheckResult below reads
        /// its text through the fixed-size buffer.
        /// </summary>
        public int RT_liveUpdate_CheckUpdate()
        {
            return NativeMethods.DUT_RT_LiveUpdate_CheckUpdate(hDUT);
        }

        public int RT_liveUpdate_DoUpgrade()
        {
            return NativeMethods.DUT_RT_LiveUpdate_DoUpgrade(hDUT);
        }

        public int RT_liveUpdate_CheckResult(ref string retJson)
        {
            int ret = -1;
            IntPtr result_p = Marshal.AllocHGlobal(MAX_INFOSV_DISCOVER * 8);

            try
            {
                RtlZeroMemory(result_p, MAX_INFOSV_DISCOVER * 8);
                ret = NativeMethods.DUT_RT_LiveUpdate_CheckResult(hDUT, result_p, MAX_INFOSV_DISCOVER * 8);
                retJson = Marshal.PtrToStringAnsi(result_p);
            }
            finally
            {
                Marshal.FreeHGlobal(result_p);
            }

            return ret;
        }

        /// <summary>
        /// Device name text is read through the same 8192-byte buffer pattern.
        /// </summary>
        public int RT_getDeviceName(ref string retJson)
        {
            int ret = -1;
            IntPtr result_p = Marshal.AllocHGlobal(MAX_INFOSV_DISCOVER * 8);

            try
            {
                RtlZeroMemory(result_p, MAX_INFOSV_DISCOVER * 8);
                ret = NativeMethods.DUT_RT_GetDeviceName(hDUT, result_p, MAX_INFOSV_DISCOVER * 8);
                retJson = Marshal.PtrToStringAnsi(result_p);
            }
            finally
            {
                Marshal.FreeHGlobal(result_p);
            }

            return ret;
        }

        /// <summary>
        /// Same fixed-size read; RT_setFTPService sends JSON the other way.
        /// </summary>
        public int RT_getFTPService(ref string result_json)
        {
            int ret = -1;
            IntPtr result_p = Marshal.AllocHGlobal(MAX_INFOSV_DISCOVER * 8);

            try
            {
                RtlZeroMemory(result_p, MAX_INFOSV_DISCOVER * 8);
                ret = NativeMethods.DUT_RT_GetFTPService(hDUT, result_p, MAX_INFOSV_DISCOVER * 8);
                result_json = Marshal.PtrToStringAnsi(result_p);
            }
            finally
            {
                Marshal.FreeHGlobal(result_p);
            }

            return ret;
        }

        public int RT_setFTPService(string jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetFTPService(hDUT, jsonBuffer);
        }

        /// <summary>
        /// Same fixed-size read; RT_setParentalControl sends JSON the other way.
        /// </summary>
        public int RT_getParentalControl(ref string result_json)
        {
            int ret = -1;
            IntPtr result_p = Marshal.AllocHGlobal(MAX_INFOSV_DISCOVER * 8);

            try
            {
                RtlZeroMemory(result_p, MAX_INFOSV_DISCOVER * 8);
                ret = NativeMethods.DUT_RT_GetParentalControl(hDUT, result_p, MAX_INFOSV_DISCOVER * 8);
                result_json = Marshal.PtrToStringAnsi(result_p);
            }
            finally
            {
                Marshal.FreeHGlobal(result_p);
            }

            return ret;
        }

        public int RT_setParentalControl(string jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetParentalControl(hDUT, jsonBuffer);
        }

        public int RT_delSmartSync()
        {
            return NativeMethods.DUT_RT_DelSmartSync(hDUT);
        }

        /// <summary>
        /// cloud_type and sync_rule take the SMARTSYNC_CLOUDTYPE_ and SMARTSYNC_RULE_ byte codes
        /// defined above.
        /// </summary>
        public int RT_addSmartSync(byte cloud_type, String username, String password, byte sync_rule, String sync_path)
        {
            return NativeMethods.DUT_RT_AddSmartSync(hDUT, cloud_type, username, password, sync_rule, sync_path);
        }

        /// <summary>
        /// Native code writes into an unmanaged buffer sized for one SMARTSYNC_INFO. result is
        /// overwritten only when the call returns 0; otherwise the caller's value stays.
        /// </summary>
        public int RT_getSmartSync(ref SMARTSYNC_INFO result)
        {
            int ret = -1;
            IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SMARTSYNC_INFO)));

            try
            {
                if ((ret = NativeMethods.DUT_RT_GetSmartSync(hDUT, buffer)) == 0)
                {
                    result = (SMARTSYNC_INFO)Marshal.PtrToStructure(buffer, typeof(SMARTSYNC_INFO));
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }

            return ret;
        }

        public int RT_setDDNSName(int enable, String ddns_hostname)
        {
            int ret = -1;

            if (ddns_hostname == null)
            {
                ret = NativeMethods.DUT_RT_SetDDNSService(hDUT, enable, null);
            }
            else
            {
                ret = NativeMethods.DUT_RT_SetDDNSService(hDUT, enable, ddns_hostname);
            }

            return ret;
        }

        /// <summary>
        /// The three int switches are forwarded unchanged with the handle.
        /// </summary>
        public int RT_setWebdavService(int enable_aidisk, int enable_smartaccess, int webdav_protocols_type)
        {
            return NativeMethods.DUT_RT_SetWebdavService(hDUT, enable_aidisk, enable_smartaccess, webdav_protocols_type);
        }

        /// <summary>
        /// Sends the DDNS and WebDAV switches, the hostname and the protocol type together in one
        /// native call.
        /// </summary>
        public int RT_enableAiCloud(int enable_ddns_service, int enable_webdav_service, String ddns_hostname, int webdav_protocols_type)
        {
            return NativeMethods.DUT_RT_EnableAiCloud(hDUT, enable_ddns_service, enable_webdav_service, ddns_hostname, webdav_protocols_type);
        }
    }
}
