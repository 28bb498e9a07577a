/*
 * Wraps native device-control calls for one device handle, hDUT, as int-returning methods whose
 * codes are passed back unchanged; the code treats 0 as success where it checks at all. Setters
 * forward scalars and string-derived char arrays directly. Getters fetch text in one of three
 * ways: a fixed zeroed unmanaged buffer of 8192 bytes (or another size), a two-call pattern that
 * first asks the native side for the needed size, or a Marshal.SizeOf-sized block copied into a
 * struct only on success. Static members take a host address, port, protocol and timeout instead
 * of the handle, so they work without an instance.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.InteropServices;

namespace TordaRix
{
    public partial class DUTUtil
    {
        /// <summary>
        /// Forwards both interface indexes and the JSON text to the native call for hDUT.
        /// json_buffer must be non-null, because ToCharArray is called on it directly.
        /// </summary>
        public int RT_setGuestWireless(uint wlanif_index, uint guestif_index, string json_buffer)
        {
            return NativeMethods.DUT_RT_SetGuestWireless(hDUT, wlanif_index, guestif_index, json_buffer.ToCharArray());
        }

        /// <summary>
        /// Reads the wireless configuration as text. Most fixed-buffer getters below repeat the
        /// same steps: allocate unmanaged memory, zero it, make the native call, convert to a
        /// string, and free the memory.
        /// </summary>
        public int RT_getWirelessConfig(ref string result_json)
        {
            int ret = -1;
            // The size passed to the native call must match this allocation, so both 8192 values
            // have to change together or the native side may be told it has more room than it
            // does.
            IntPtr p = Marshal.AllocHGlobal(8192);
            try
            {
                // Zero-filling first means that if the native side writes nothing, PtrToStringAnsi
                // stops at the first byte and returns an empty string rather than leftover heap
                // contents.
                RtlZeroMemory(p, 8192);
                ret = NativeMethods.DUT_RT_GetWirelessConfig(hDUT, p, 8192);
                // The string is converted whatever ret is, so on a nonzero code the caller still
                // receives the buffer's text, possibly empty; check the return value before using
                // it.
                result_json = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                // AllocHGlobal throws instead of returning zero, so this check only guards the
                // free. Being in finally, the buffer is released even if the native call or the
                // string conversion throws.
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// Write side of RT_getWirelessConfig. The JSON is forwarded as a char array, so a null
        /// json_buffer throws before any native call.
        /// </summary>
        public int RT_setWirelessConfig(string json_buffer)
        {
            return NativeMethods.DUT_RT_SetWirelessConfig(hDUT, json_buffer.ToCharArray());
        }

        /// <summary>
        /// Same fixed 8192-byte pattern as RT_getWirelessConfig, here for the Samba service
        /// settings.
        /// </summary>
        public int RT_getSambaService(ref string result_json)
        {
            int ret = -1;
            IntPtr p = Marshal.AllocHGlobal(8192);
            try
            {
                RtlZeroMemory(p, 8192);
                ret = NativeMethods.DUT_RT_GetSambaService(hDUT, p, 8192);
                result_json = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// Counterpart of RT_getSambaService. json_buffer must be non-null.
        /// </summary>
        public int RT_setSambaService(string json_buffer)
        {
            return NativeMethods.DUT_RT_SetSambaService(hDUT, json_buffer.ToCharArray());
        }

        /// <summary>
        /// Firmware information comes back as text through the 8192-byte buffer and is assigned
        /// even when ret is nonzero.
        /// </summary>
        public int RT_firmwareInfo(ref string retJson)
        {
            int ret = -1;
            IntPtr p = Marshal.AllocHGlobal(8192);
            try
            {
                RtlZeroMemory(p, 8192);
                ret = NativeMethods.DUT_RT_FirmwareInfo(hDUT, p, 8192);
                retJson = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// Bare pass-through of hDUT. Only the native return code reports the outcome.
        /// </summary>
        public int RT_liveUpdate_CheckUpdate()
        {
            return NativeMethods.DUT_RT_LiveUpdate_CheckUpdate(hDUT);
        }

        /// <summary>
        /// Bare pass-through of hDUT, like RT_liveUpdate_CheckUpdate. No result text is returned
        /// here; RT_liveUpdate_CheckResult is the method that reads text back.
        /// </summary>
        public int RT_liveUpdate_DoUpgrade()
        {
            return NativeMethods.DUT_RT_LiveUpdate_DoUpgrade(hDUT);
        }

        /// <summary>
        /// Reads the live-update result text using the same fixed-buffer steps as RT_firmwareInfo.
        /// </summary>
        public int RT_liveUpdate_CheckResult(ref string retJson)
        {
            int ret = -1;
            IntPtr p = Marshal.AllocHGlobal(8192);
            try
            {
                RtlZeroMemory(p, 8192);
                ret = NativeMethods.DUT_RT_LiveUpdate_CheckResult(hDUT, p, 8192);
                retJson = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// Device name text, read through the shared 8192-byte pattern.
        /// </summary>
        public int RT_getDeviceName(ref string retJson)
        {
            int ret = -1;
            IntPtr p = Marshal.AllocHGlobal(8192);
            try
            {
                RtlZeroMemory(p, 8192);
                ret = NativeMethods.DUT_RT_GetDeviceName(hDUT, p, 8192);
                retJson = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// FTP service settings as text, fetched the same way as the Samba getter.
        /// </summary>
        public int RT_getFTPService(ref string result_json)
        {
            int ret = -1;
            IntPtr p = Marshal.AllocHGlobal(8192);
            try
            {
                RtlZeroMemory(p, 8192);
                ret = NativeMethods.DUT_RT_GetFTPService(hDUT, p, 8192);
                result_json = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// Counterpart of RT_getFTPService. json_buffer must be non-null.
        /// </summary>
        public int RT_setFTPService(string json_buffer)
        {
            return NativeMethods.DUT_RT_SetFTPService(hDUT, json_buffer.ToCharArray());
        }

        /// <summary>
        /// Parental-control settings as text, using the 8192-byte pattern.
        /// </summary>
        public int RT_getParentalControl(ref string result_json)
        {
            int ret = -1;
            IntPtr p = Marshal.AllocHGlobal(8192);
            try
            {
                RtlZeroMemory(p, 8192);
                ret = NativeMethods.DUT_RT_GetParentalControl(hDUT, p, 8192);
                result_json = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// Counterpart of RT_getParentalControl. json_buffer must be non-null.
        /// </summary>
        public int RT_setParentalControl(string json_buffer)
        {
            return NativeMethods.DUT_RT_SetParentalControl(hDUT, json_buffer.ToCharArray());
        }

        /// <summary>
        /// Takes only the handle; any selection of which entry to delete happens on the native
        /// side.
        /// </summary>
        public int RT_delSmartSync()
        {
            return NativeMethods.DUT_RT_DelSmartSync(hDUT);
        }

        /// <summary>
        /// The two Byte values pass through unchanged. username, password and sync_path must all be
        /// non-null, since each is converted with ToCharArray; an empty string becomes an empty
        /// array, not null.
        /// </summary>
        public int RT_addSmartSync(Byte cloud_type, string username,
                                                 string password,
                                                 Byte sync_rule,
                                                 string sync_path)
        {
            return NativeMethods.DUT_RT_AddSmartSync(hDUT,
                                                     cloud_type,
                                                     username.ToCharArray(),
                                                     password.ToCharArray(),
                                                     sync_rule,
                                                     sync_path.ToCharArray());
        }

        /// <summary>
        /// Uses the struct pattern: the block is sized by Marshal.SizeOf(SMARTSYNC_INFO) and is
        /// unmarshalled only when ret is 0, so on failure the caller's result keeps its previous
        /// value.
        /// </summary>
        public int RT_getSmartSync(ref SMARTSYNC_INFO result)
        {
            int ret = -1;
            // This block is not zeroed, unlike the string buffers, because it is read only after a
            // zero return.
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SMARTSYNC_INFO)));
            try
            {
                ret = NativeMethods.DUT_RT_GetSmartSync(hDUT, p);
                if (ret == 0)
                {
                    result = (SMARTSYNC_INFO)Marshal.PtrToStructure(p, typeof(SMARTSYNC_INFO));
                }
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// A null hostname is sent as a null array instead of throwing. An empty string is still
        /// sent as an empty char array, unlike the WAN setters, which map empty strings to null.
        /// </summary>
        public int RT_setDDNSName(int enable,string ddns_hostname)
        {
            int ret = -1;
            if (ddns_hostname == null)
            {
                ret = NativeMethods.DUT_RT_SetDDNSService(hDUT, enable, null);
            }
            else
            {
                ret = NativeMethods.DUT_RT_SetDDNSService(hDUT, enable, ddns_hostname.ToCharArray());
            }            

            return ret;
        }

        /// <summary>
        /// Three ints forwarded unchanged with the handle.
        /// </summary>
        public int RT_setWebdavService(int enable_aidisk, int enable_smartaccess, int webdav_protocols_type)
        {
            return NativeMethods.DUT_RT_SetWebdavService(hDUT, enable_aidisk, enable_smartaccess, webdav_protocols_type);
        }

        /// <summary>
        /// Unlike RT_setDDNSName, ddns_hostname is converted without a null check, so it must be
        /// non-null.
        /// </summary>
        public int RT_enableAiCloud(int enable_ddns_service,	int enable_webdav_service,	string ddns_hostname,	int webdav_protocols_type)
        {
            return NativeMethods.DUT_RT_EnableAiCloud(hDUT, 
                                                      enable_ddns_service, 
                                                      enable_webdav_service, 
                                                      ddns_hostname.ToCharArray(), 
                                                      webdav_protocols_type);
        }

        /// <summary>
        /// Instance variant that queries through hDUT. retLevel is passed by ref for the native
        /// side to write; RT_getAiHomeAPILevel does the same by host address.
        /// </summary>
        public int RT_getAiHomeAPILevelExt(ref Byte retLevel)
        {
            return NativeMethods.DUT_RT_GetAiHomeAPILevelExt(hDUT, ref retLevel);
        }

        /// <summary>
        /// Static: it uses no handle and reaches the device by HostIP, HostPort and ProtocolType
        /// with timeout_sec, so it can run before any DUTUtil instance exists. HostIP must be
        /// non-null.
        /// </summary>
        public static int RT_getAiHomeAPILevel(string HostIP,
                                                                uint HostPort,
                                                                uint ProtocolType,
                                                                uint timeout_sec,
                                                                ref Byte retLevel)
        {
            return NativeMethods.DUTUtil_RT_GetAiHomeAPILevel(HostIP.ToCharArray(),
                                                                                       HostPort,
                                                                                       ProtocolType,
                                                                                       timeout_sec,
                                                                                       ref retLevel);
        }
        
        /// <summary>
        /// Same static addressing as RT_getAiHomeAPILevel; retVer is written through the ref
        /// parameter.
        /// </summary>
        public static int RT_getHttpdAiHomeVer(string HostIP,
                                                                uint HostPort,
                                                                uint ProtocolType,
                                                                uint timeout_sec,
                                                                ref Byte retVer)
        {
            return NativeMethods.DUTUtil_RT_GetHttpdAiHomeVer(HostIP.ToCharArray(),
                                                                                       HostPort,
                                                                                       ProtocolType,
                                                                                       timeout_sec,
                                                                                       ref retVer);
        }

        /// <summary>
        /// Static form of the struct pattern: DUT_PKT_GET_INFO is copied out only when ret is 0,
        /// and the block is freed in finally either way.
        /// </summary>
        public static int RT_getInfo(string HostIP,
                                                uint HostPort,
                                                uint ProtocolType,
                                                uint timeout_sec,
                                                ref DUT_PKT_GET_INFO result)
        {
            int ret = -1;
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(DUT_PKT_GET_INFO)));
            try
            {
                ret = NativeMethods.DUTUtil_RT_GetInfo(
                                                            HostIP.ToCharArray(),
                                                            HostPort,
                                                            ProtocolType,
                                                            timeout_sec,
                                                            p);
                if (ret == 0)
                {
                    result = (DUT_PKT_GET_INFO)Marshal.PtrToStructure(p, typeof(DUT_PKT_GET_INFO));
                }
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// Static form of the 8192-byte text pattern, addressed by host instead of by handle;
        /// result_json is assigned whatever ret is.
        /// </summary>
        public static int RT_getImagePath(string HostIP,
                                                uint HostPort,
                                                uint ProtocolType,
                                                uint timeout_sec,
                                                ref string result_json)
        {
            int ret = -1;
            IntPtr p = Marshal.AllocHGlobal(8192);
            try
            {
                RtlZeroMemory(p, 8192);
                ret = NativeMethods.DUTUtil_RT_GetImagePath(HostIP.ToCharArray(),
                                                            HostPort,
                                                            ProtocolType,
                                                            timeout_sec,
                                                            p,
                                                            8192);
                result_json = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// wanif_index selects which WAN interface's configuration fills the 8192-byte buffer.
        /// </summary>
        public int RT_getWanConfig(uint wanif_index, ref string result_json)
        {
            int ret = -1;
            IntPtr p = Marshal.AllocHGlobal(8192);
            try
            {
                RtlZeroMemory(p, 8192);
                ret = NativeMethods.DUT_RT_GetWanConfig(hDUT, wanif_index, p, 8192);
                result_json = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }
        
        /// <summary>
        /// Pass-through with the handle only; the return code is the only feedback.
        /// </summary>
        public int RT_systemReboot()
        {
            return NativeMethods.DUT_RT_SystemReboot(hDUT);
        }

        /// <summary>
        /// Pass-through with the handle only, like RT_systemReboot.
        /// </summary>
        public int RT_factoryDefault()
        {
            return NativeMethods.DUT_RT_FactoryDefault(hDUT);
        }

        /// <summary>
        /// Both new_username and new_password must be non-null; empty strings are sent as empty
        /// arrays.
        /// </summary>
        public int RT_changeLoginAccount(string new_username, string new_password)
        {
            return NativeMethods.DUT_RT_ChangeLoginAccount(hDUT, 
                                                            new_username.ToCharArray(),
                                                            new_password.ToCharArray());
        }

        /// <summary>
        /// Each string is sent as null when empty and as its characters otherwise. For example, an
        /// account of "" and a password of "pw" reach the native call as null and a two-char array.
        /// </summary>
        public int RT_setWanPPPoE(uint wanif_index, string pppoe_account, string pppoe_password)
        {
            return NativeMethods.DUT_RT_SetWanPPPoE(hDUT,
                                                    wanif_index,
                                                    (pppoe_account.Length > 0) ? pppoe_account.ToCharArray() : null,
                                                    (pppoe_password.Length > 0) ? pppoe_password.ToCharArray() : null);
        }

        /// <summary>
        /// Each of the five address strings independently becomes null when empty. Passing "" for
        /// DNS2IP but a value for DNS1IP sends only the first DNS server.
        /// </summary>
        public int RT_setWanStaticIP(uint wanif_index,
                                    string IPAddress,
                                    string IPMask, 
                                    string GatewayIP,
                                    string DNS1IP,
                                    string DNS2IP)
        {
            return NativeMethods.DUT_RT_SetWanStaticIP(hDUT,
                                                       wanif_index,
                                                       (IPAddress.Length > 0) ? IPAddress.ToCharArray() : null,
                                                       (IPMask.Length > 0) ? IPMask.ToCharArray() : null,
                                                       (GatewayIP.Length > 0) ? GatewayIP.ToCharArray() : null,
                                                       (DNS1IP.Length > 0) ? DNS1IP.ToCharArray() : null,
                                                       (DNS2IP.Length > 0) ? DNS2IP.ToCharArray() : null);
        }

        /// <summary>
        /// Same empty-to-null mapping for the two DNS strings; neither may be null.
        /// </summary>
        public int RT_setWanDHCP(uint wanif_index, string DNS1IP, string DNS2IP)
        {
            return NativeMethods.DUT_RT_SetWanDHCP(hDUT,
                                                    wanif_index,
                                                    (DNS1IP.Length > 0) ? DNS1IP.ToCharArray() : null,
                                                    (DNS2IP.Length > 0) ? DNS2IP.ToCharArray() : null);
        }

        /// <summary>
        /// An empty MACAddress is sent as null; any other value is forwarded as text without format
        /// checks here.
        /// </summary>
        public int RT_setWanMACAddress(uint wanif_index, string MACAddress)
        {
            return NativeMethods.DUT_RT_SetWanMACAddress(hDUT, 
                                                        wanif_index,
                                                        (MACAddress.Length > 0) ? MACAddress.ToCharArray() : null);
        }

        /// <summary>
        /// wan_type is a raw uint forwarded unchanged; its meaning is defined by the native side.
        /// </summary>
        public int RT_setWanType(uint wanif_index, uint wan_type)
        {
            return NativeMethods.DUT_RT_SetWanType(hDUT, wanif_index, wan_type);
        }

        /// <summary>
        /// Returns two things: the interface list as text in the 8192-byte buffer, and a count
        /// written by the native side into total through ref.
        /// </summary>
        public int RT_totalWirelessIf(ref string retIfListJson, ref uint total)
        {
            int ret = -1;
            IntPtr p = Marshal.AllocHGlobal(8192);
            try
            {
                RtlZeroMemory(p, 8192);
                ret = NativeMethods.DUT_RT_TotalWirelessIf(hDUT, p, 8192, ref total);
                retIfListJson = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// EnableDHCP and EnableDNS are forwarded as raw uints. Each of the eight strings becomes
        /// null when empty, and none may be null.
        /// </summary>
        public int RT_setWanPPTPL2TP(uint wanif_index,
                                    string ServerName,
                                    uint EnableDHCP, 
                                    string IPAddress,
                                    string IPMask, 
                                    string GatewayIP, 
                                    uint EnableDNS, 
                                    string DNS1IP, 
                                    string DNS2IP,
                                    string PPPOE_Account,
                                    string PPPOE_Password)
        {
            return NativeMethods.DUT_RT_SetWanPPTPL2TP(hDUT,
                                                        wanif_index,
                                                        (ServerName.Length > 0) ? ServerName.ToCharArray() : null,
                                                        EnableDHCP,
                                                        (IPAddress.Length > 0) ? IPAddress.ToCharArray() : null ,
                                                        (IPMask.Length > 0) ? IPMask.ToCharArray() : null,
                                                        (GatewayIP.Length > 0) ? GatewayIP.ToCharArray() : null,
                                                        EnableDNS,
                                                        (DNS1IP.Length > 0) ? DNS1IP.ToCharArray() : null,
                                                        (DNS2IP.Length > 0) ? DNS2IP.ToCharArray() : null,
                                                        (PPPOE_Account.Length > 0) ? PPPOE_Account.ToCharArray() : null,
                                                        (PPPOE_Password.Length > 0) ? PPPOE_Password.ToCharArray() : null);
        }

        /// <summary>
        /// Mirrors RT_totalWirelessIf for WAN interfaces: list text in the buffer and the count
        /// through total.
        /// </summary>
        public int RT_totalWanIf(ref string retIfListJson, ref uint total)
        {
            int ret = -1;
            IntPtr p = Marshal.AllocHGlobal(8192);
            try
            {
                RtlZeroMemory(p, 8192);
                ret = NativeMethods.DUT_RT_TotalWanIf(hDUT, p, 8192, ref total);
                retIfListJson = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// Uses MAX_DNSNAME_LENGTH, defined elsewhere in the class, instead of 8192, and uses it
        /// for the allocation, the zero-fill and the size passed to the native call alike.
        /// </summary>
        public int RT_firmwareExtNumber(ref string retExtNumber)
        {
            int ret = -1;
            IntPtr p = Marshal.AllocHGlobal(MAX_DNSNAME_LENGTH);
            try
            {
                RtlZeroMemory(p, MAX_DNSNAME_LENGTH);
                ret = NativeMethods.DUT_RT_FirmwareExtNumber(hDUT, p, MAX_DNSNAME_LENGTH);
                retExtNumber = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// Takes only the handle; the detection results are read through the RT_getDetect* methods
        /// below.
        /// </summary>
        public int RT_startWanDetect()
        {
            return NativeMethods.DUT_RT_StartWanDetect(hDUT);
        }

        /// <summary>
        /// The detected type is written into result by reference.
        /// </summary>
        public int RT_getDetectWanType(ref uint result)
        {
            return NativeMethods.DUT_RT_GetDetectWanType(hDUT, ref result);
        }

        /// <summary>
        /// The status is written into result by reference.
        /// </summary>
        public int RT_getDetectWanStatus(ref uint result)
        {
            return NativeMethods.DUT_RT_GetDetectWanStatus(hDUT, ref result);
        }

        /// <summary>
        /// All five values come back as uint rather than text, including the IP addresses;
        /// conversion to dotted form is left to the caller.
        /// </summary>
        public int RT_getDetectWanIPConfig(ref uint IPAddress, ref uint GatewayIP, ref uint DNSIP, ref uint  LeaseTime, ref uint ExpiresTime)
        {
            return NativeMethods.DUT_RT_GetDetectWanIPConfig(hDUT, ref IPAddress, ref GatewayIP, ref DNSIP, ref LeaseTime, ref ExpiresTime);
        }

        /// <summary>
        /// Pass-through with the handle only; it takes no argument saying which transfer to abort.
        /// </summary>
        public int RT_abortFileTransfer()
        {
            return NativeMethods.DUT_RT_AbortFileTransfer(hDUT);
        }

        /// <summary>
        /// filename must be non-null. The progress callback comes from an instance field, which
        /// keeps the delegate reachable from this object after the call returns.
        /// </summary>
        public int RT_config_Upload(string filename)
        {
            return NativeMethods.DUT_RT_Config_Upload(hDUT, filename.ToCharArray() , configUploadProgressCB);
        }

        /// <summary>
        /// Same shape as RT_config_Upload, but passes configDownloadProgressCB.
        /// </summary>
        public int RT_config_Download(string filename)
        {
            return NativeMethods.DUT_RT_Config_Download(hDUT, filename.ToCharArray(), configDownloadProgressCB);
        }

        /// <summary>
        /// Same shape as RT_config_Upload, but passes syslogDownloadProgressCB.
        /// </summary>
        public int RT_syslog_Download(string filename)
        {
            return NativeMethods.DUT_RT_Syslog_Download(hDUT, filename.ToCharArray(), syslogDownloadProgressCB);
        }

        /// <summary>
        /// Same shape as RT_config_Upload, but passes firmwareUploadProgressCB.
        /// </summary>
        public int RT_firmwareUpgrade(string filename)
        {
            return NativeMethods.DUT_RT_FirmwareUpgrade(hDUT, filename.ToCharArray(), firmwareUploadProgressCB);
        }

        /// <summary>
        /// Two-call pattern: the first call asks only for the size, and the second fills a buffer
        /// of exactly that size. This avoids the fixed 8192-byte limit used elsewhere.
        /// </summary>
        public int RT_getWirelessLog(ref string result_buffer)
        {
            UInt32 result_size = 0;
            int need_buff_len = 0;
            int ret = -1;

            // A zero pointer and zero length make this a size query. A nonzero code returns at
            // once, leaves result_buffer untouched and allocates nothing.
            ret = NativeMethods.DUT_RT_GetWirelessLog(hDUT, (IntPtr)0, 0, ref result_size);
            if (ret != 0)
            {
                return ret;
            }

            // The reported size becomes the allocation, so a result_size of 3000 yields a
            // 3000-byte zeroed buffer for the second call.
            need_buff_len = (int)result_size;
            IntPtr p = Marshal.AllocHGlobal(need_buff_len);
            try
            {
                RtlZeroMemory(p, need_buff_len);
                ret = NativeMethods.DUT_RT_GetWirelessLog(hDUT, p, (UInt32)need_buff_len, ref result_size);
                // Converted whatever the second call returned, as in the fixed-buffer getters.
                result_buffer = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

 
        /// <summary>
        /// Both enable and qos_type are written by the native call through ref.
        /// </summary>
        public int RT_getQoS(ref uint enable, ref uint qos_type)
        {
            return NativeMethods.DUT_RT_GetQoS(hDUT, ref enable, ref qos_type);
        }

        /// <summary>
        /// Write side of RT_getQoS; both values are forwarded unchanged.
        /// </summary>
        public int RT_setQoS(uint enable, uint qos_type)
        {
            return NativeMethods.DUT_RT_SetQoS(hDUT, enable, qos_type);
        }

        /// <summary>
        /// Bandwidth-limiter rules come back as text in the 8192-byte buffer.
        /// </summary>
        public int RT_getQoSBandwidthLimiter(ref string retRuleBuffer)
        {
            int ret = -1;
            IntPtr p = Marshal.AllocHGlobal(8192);
            try
            {
                RtlZeroMemory(p, 8192);
                ret = NativeMethods.DUT_RT_GetQoSBandwidthLimiter(hDUT, p, 8192);
                retRuleBuffer = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// rule must be non-null.
        /// </summary>
        public int RT_setQoSBandwidthLimiter(string rule)
        {
            return NativeMethods.DUT_RT_SetQoSBandwidthLimiter(hDUT, rule.ToCharArray());
        }

        /// <summary>
        /// Both bandwidth values are written through ref.
        /// </summary>
        public int RT_getQoSTraditional(ref uint upload_bandwidth, ref uint download_bandwidth)
        {
            return NativeMethods.DUT_RT_GetQoSTraditional(hDUT, ref upload_bandwidth, ref download_bandwidth);
        }

        /// <summary>
        /// Write side of RT_getQoSTraditional.
        /// </summary>
        public int RT_setQoSTraditional(uint upload_bandwidth, uint download_bandwidth)
        {
            return NativeMethods.DUT_RT_SetQoSTraditional(hDUT, upload_bandwidth, download_bandwidth);
        }

        /// <summary>
        /// Hybrid of the fixed and two-call patterns: it first tries an 8193-byte buffer, and calls
        /// again with a larger one only if the native side reports needing more. The scalar ref
        /// values are passed on both calls.
        /// </summary>
        public int RT_getQoSAdaptive(ref uint adaptive_type, ref uint upload_bandwidth, ref uint download_bandwidth,  ref string retCustomPrio_JsonBuffer)
        {
            UInt32 result_size = 0;
            // 1 * 1024 * 8 + 1 = 8193 bytes.
            int need_buff_len = 1 * 1024 * 8 + 1; //8k + 1;
            IntPtr p = Marshal.AllocHGlobal(need_buff_len);
            try
            {
                int ret = -1;
                RtlZeroMemory(p, need_buff_len);
                ret = NativeMethods.DUT_RT_GetQoSAdaptive(hDUT, ref adaptive_type, ref upload_bandwidth, ref download_bandwidth, p, (UInt32)need_buff_len,ref result_size);
                if (ret == 0)
                {
                    // The native call reports the required length in result_size. If it fits, for
                    // example 500 <= 8193, the first buffer is used; a value of 20000 triggers the
                    // retry below with a 20000-byte buffer.
                    if (need_buff_len >= result_size)
                    {
                        retCustomPrio_JsonBuffer = Marshal.PtrToStringAnsi(p);
                    }
                    else
                    {
                        // The first buffer is freed before reallocating, and p is cleared right
                        // away, so the outer finally will not free it a second time if the new
                        // allocation throws.
                        Marshal.FreeHGlobal(p);
                        p = (IntPtr)0;
                        need_buff_len = (int)result_size;
                        p = Marshal.AllocHGlobal(need_buff_len);
                        try
                        {
                            RtlZeroMemory(p, need_buff_len);
                            ret = NativeMethods.DUT_RT_GetQoSAdaptive(hDUT, ref adaptive_type, ref upload_bandwidth, ref download_bandwidth, p, (UInt32)need_buff_len, ref result_size);
                            if (ret == 0)
                            {
                                retCustomPrio_JsonBuffer = Marshal.PtrToStringAnsi(p);
                            }
                        }
                        finally
                        {
                            if (p != (IntPtr)0)
                            {
                                Marshal.FreeHGlobal(p);
                                // Clearing p after the inner free makes the outer finally skip it,
                                // which keeps each allocation freed only once.
                                p = (IntPtr)0;
                            }
                        }
                    }
                }

                // Returning inside the try still runs the outer finally, which frees the first
                // buffer when no retry happened.
                return ret;
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }
        }

        /// <summary>
        /// All three uints are forwarded unchanged. customPrio_JsonBuffer must be non-null.
        /// </summary>
        public int RT_setQoSAdaptive(uint adaptive_type, uint upload_bandwidth, uint download_bandwidth, string customPrio_JsonBuffer)
        {
            return NativeMethods.DUT_RT_SetQoSAdaptive(hDUT, adaptive_type, upload_bandwidth, download_bandwidth, customPrio_JsonBuffer.ToCharArray());
        }

        /// <summary>
        /// The state of the chosen WAN interface is written into result.
        /// </summary>
        public int RT_getWanUpDown(uint wanif_index,  ref uint result)
        {
            return NativeMethods.DUT_RT_GetWanUpDown(hDUT, wanif_index, ref result);
        }

        /// <summary>
        /// flag is forwarded unchanged for the chosen WAN interface.
        /// </summary>
        public int RT_setWanUpDown(uint wanif_index,  uint flag)
        {
            return NativeMethods.DUT_RT_SetWanUpDown(hDUT, wanif_index, flag);
        }

        /// <summary>
        /// Pass-through with the handle only.
        /// </summary>
        public int RT_fixLanIPconfict()
        {
            return NativeMethods.DUT_RT_FixLanIPconfict(hDUT);
        }

        /// <summary>
        /// guard_mode is written through ref.
        /// </summary>
        public int RT_getWirelessGuardMode(ref uint guard_mode)
        {
            return NativeMethods.DUT_RT_GetWirelessGuardMode(hDUT, ref guard_mode);
        }

        /// <summary>
        /// Write side of RT_getWirelessGuardMode.
        /// </summary>
        public int RT_setWirelessGuardMode(uint guard_mode)
        {
            return NativeMethods.DUT_RT_SetWirelessGuardMode(hDUT, guard_mode);
        }

        /// <summary>
        /// enable is written through ref.
        /// </summary>
        public int RT_getClientListONOFF(ref uint enable)
        {
            return NativeMethods.DUT_RT_GetClientListONOFF(hDUT, ref enable);
        }

        /// <summary>
        /// Write side of RT_getClientListONOFF.
        /// </summary>
        public int RT_enableClientList(uint enable)
        {
            return NativeMethods.DUT_RT_EnableClientList(hDUT, enable);
        }

        /// <summary>
        /// Same two-call size query as RT_getWirelessLog; an error on the first call returns early
        /// with retJsonBuffer unchanged.
        /// </summary>
        public int RT_getClientListName(ref string retJsonBuffer)
        {
            UInt32 result_size = 0;
            int need_buff_len = 0;
            int ret = -1;

            ret = NativeMethods.DUT_RT_GetClientListName(hDUT, (IntPtr)0, 0, ref result_size);
            if (ret != 0)
            {
                return ret;
            }

            need_buff_len = (int)result_size;
            IntPtr p = Marshal.AllocHGlobal(need_buff_len);
            try
            {
                RtlZeroMemory(p, need_buff_len);
                ret = NativeMethods.DUT_RT_GetClientListName(hDUT, p, (UInt32)need_buff_len, ref result_size);
                retJsonBuffer = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// jsonBuffer must be non-null.
        /// </summary>
        public int RT_setClientListName(string jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetClientListName(hDUT, jsonBuffer.ToCharArray());
        }

        /// <summary>
        /// The caller owns buffer and sets its capacity. An unmanaged copy of that size is handed
        /// to the native side, and the image bytes are copied back into buffer afterwards.
        /// </summary>
        public int RT_getClientListIcon(string mac_address,
                                        ref uint image_type,
                                        byte[] buffer,
                                        ref uint ret_image_size,
                                        ref uint ret_crcsum)
        {
            int ret = -1;
            int buffSize = 0;
            IntPtr buffPtr = (IntPtr)0;
            // A null or empty buffer leaves buffPtr at zero and the size at 0. The native call
            // still runs, but no bytes are copied back.
            if (buffer != null)
            {
                buffSize = buffer.Length;
                if (buffSize > 0)
                {
                    buffPtr = Marshal.AllocHGlobal(buffSize);
                    RtlZeroMemory(buffPtr, buffSize);
                }
            }
            try
            {
                ret = NativeMethods.DUT_RT_GetClientListIcon(hDUT, 
                                                             mac_address.ToCharArray(), 
                                                             ref image_type,
                                                             buffPtr,
                                                             (uint)buffSize,
                                                             ref ret_image_size, 
                                                             ref ret_crcsum);

                if (buffPtr != (IntPtr)0 && ret == 0)
                {
                    // Copies the smaller of the two sizes. With a 4096-byte buffer, an image size
                    // of 1500 copies 1500 bytes and 6000 copies 4096; the rest of buffer keeps its
                    // old contents.
                    Marshal.Copy(buffPtr, buffer, 0, buffSize > ret_image_size ? (int)ret_image_size : buffSize);
                }
            }
            finally
            {
                // FreeHGlobal has no effect on a zero pointer, so the free needs no guard even
                // when no buffer was allocated.
                Marshal.FreeHGlobal(buffPtr);
            }

            return ret;
        }

        /// <summary>
        /// Copies image_data into unmanaged memory and passes it with its length. ret_crcsum is
        /// returned through ref.
        /// </summary>
        public int RT_setClientListIcon(string mac_address,
                                        uint image_type,
                                        byte[] image_data,
                                        ref uint ret_crcsum)
        {
            int ret = -1;
            int buffSize = 0;
            IntPtr buffPtr = (IntPtr)0;
            // If image_data is null or empty, the native call is skipped entirely and the method
            // returns -1.
            if (image_data != null)
            {
                buffSize = image_data.Length;
                if (buffSize > 0)
                {
                    try
                    {
                        buffPtr = Marshal.AllocHGlobal(buffSize);
                        // The zero-fill is immediately overwritten by the full copy of buffSize
                        // bytes, so every byte sent comes from image_data.
                        RtlZeroMemory(buffPtr, buffSize);
                        Marshal.Copy(image_data, 0, buffPtr , buffSize);
                        ret = NativeMethods.DUT_RT_SetClientListIcon(hDUT,
                                                                     mac_address.ToCharArray(),
                                                                     image_type,
                                                                     buffPtr,
                                                                     (uint)buffSize,
                                                                     ref ret_crcsum);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(buffPtr);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// mac_address must be non-null.
        /// </summary>
        public int RT_clearClientListIcon(string mac_address)
        {
            return NativeMethods.DUT_RT_ClearClientListIcon(hDUT, mac_address.ToCharArray());
        }

        /// <summary>
        /// Fixed-buffer pattern with a larger size of 10 * 1024 = 10240 bytes, used for both the
        /// allocation and the length argument.
        /// </summary>
        public int RT_getDNSConfig(ref string retJsonBuffer)
        {
            //10k
            int need_buff_len = 10 * 1024;
            int ret = -1;

            IntPtr p = Marshal.AllocHGlobal(need_buff_len);
            try
            {
                RtlZeroMemory(p, need_buff_len);
                ret = NativeMethods.DUT_RT_GetDNSConfig(hDUT, p, (UInt32)need_buff_len);
                retJsonBuffer = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// jsonBuffer must be non-null.
        /// </summary>
        public int RT_setDNSConfig(string jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetDNSConfig(hDUT, jsonBuffer.ToCharArray());
        }
        
        /// <summary>
        /// Two-call size query, as in RT_getWirelessLog, for the HTTP protocol settings.
        /// </summary>
        public int RT_getHttpProtocol(ref string retJsonBuffer)
        {
            UInt32 result_size = 0;
            int need_buff_len = 0;
            int ret = -1;

            ret = NativeMethods.DUT_RT_GetHttpProtocol(hDUT, (IntPtr)0, 0, ref result_size);
            if (ret != 0)
            {
                return ret;
            }

            need_buff_len = (int)result_size;
            IntPtr p = Marshal.AllocHGlobal(need_buff_len);
            try
            {
                RtlZeroMemory(p, need_buff_len);
                ret = NativeMethods.DUT_RT_GetHttpProtocol(hDUT, p, (UInt32)need_buff_len, ref result_size);
                retJsonBuffer = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// jsonBuffer must be non-null.
        /// </summary>
        public int RT_setHttpProtocol(string jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetHttpProtocol(hDUT, jsonBuffer.ToCharArray());
        }

        /// <summary>
        /// Two-call size query for the roaming-assist settings.
        /// </summary>
        public int RT_getRoamingAssist(ref string retJsonBuffer)
        {
            UInt32 result_size = 0;
            int need_buff_len = 0;
            int ret = -1;

            ret = NativeMethods.DUT_RT_GetRoamingAssist(hDUT, (IntPtr)0, 0, ref result_size);
            if (ret != 0)
            {
                return ret;
            }

            need_buff_len = (int)result_size;
            IntPtr p = Marshal.AllocHGlobal(need_buff_len);
            try
            {
                RtlZeroMemory(p, need_buff_len);
                ret = NativeMethods.DUT_RT_GetRoamingAssist(hDUT, p, (UInt32)need_buff_len, ref result_size);
                retJsonBuffer = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// jsonBuffer must be non-null.
        /// </summary>
        public int RT_setRoamingAssist(string jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetRoamingAssist(hDUT, jsonBuffer.ToCharArray());
        }

        /// <summary>
        /// Two-call size query for the DDNS configuration; RT_setDDNSConfig writes it back as JSON.
        /// </summary>
        public int RT_getDDNSConfig(ref string retJsonBuffer)
        {
            UInt32 result_size = 0;
            int need_buff_len = 0;
            int ret = -1;

            ret = NativeMethods.DUT_RT_GetDDNSConfig(hDUT, (IntPtr)0, 0, ref result_size);
            if (ret != 0)
            {
                return ret;
            }

            need_buff_len = (int)result_size;
            IntPtr p = Marshal.AllocHGlobal(need_buff_len);
            try
            {
                RtlZeroMemory(p, need_buff_len);
                ret = NativeMethods.DUT_RT_GetDDNSConfig(hDUT, p, (UInt32)need_buff_len, ref result_size);
                retJsonBuffer = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// jsonBuffer must be non-null. This is a separate native entry point from the one
        /// RT_setDDNSName uses.
        /// </summary>
        public int RT_setDDNSConfig(string jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetDDNSConfig(hDUT, jsonBuffer.ToCharArray());
        }

        /// <summary>
        /// Two-call size query for the WPS settings.
        /// </summary>
        public int RT_getWirelessWPS(ref string retJsonBuffer)
        {
            UInt32 result_size = 0;
            int need_buff_len = 0;
            int ret = -1;

            ret = NativeMethods.DUT_RT_GetWirelessWPS(hDUT, (IntPtr)0, 0, ref result_size);
            if (ret != 0)
            {
                return ret;
            }

            need_buff_len = (int)result_size;
            IntPtr p = Marshal.AllocHGlobal(need_buff_len);
            try
            {
                RtlZeroMemory(p, need_buff_len);
                ret = NativeMethods.DUT_RT_GetWirelessWPS(hDUT, p, (UInt32)need_buff_len, ref result_size);
                retJsonBuffer = Marshal.PtrToStringAnsi(p);
            }
            finally
            {
                if (p != (IntPtr)0)
                {
                    Marshal.FreeHGlobal(p);
                }
            }

            return ret;
        }

        /// <summary>
        /// jsonBuffer must be non-null.
        /// </summary>
        public int RT_setWirelessWPS(string jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetWirelessWPS(hDUT, jsonBuffer.ToCharArray());
        }

        /// <summary>
        /// Unlike the other setters, both null and "" are accepted here and sent as a null array.
        /// Any other text is forwarded as its characters.
        /// </summary>
        public int RT_startWirelessWPS(string jsonBuffer)
        {
            int ret = -1;
            if (jsonBuffer != null && jsonBuffer.Length > 0)
            {
                ret = NativeMethods.DUT_RT_StartWirelessWPS(hDUT, jsonBuffer.ToCharArray());
            }
            else
            {
                ret = NativeMethods.DUT_RT_StartWirelessWPS(hDUT, null);
            }

            return ret;
        }

        /// <summary>
        /// status is written through ref.
        /// </summary>
        public int RT_getWirelessWPSStatus(ref uint status)
        {
            return NativeMethods.DUT_RT_GetWirelessWPSStatus(hDUT, ref status);
        }

        /// <summary>
        /// mode is written through ref.
        /// </summary>
        public int RT_getOperationMode(ref uint mode)
        {
            return NativeMethods.DUT_RT_GetOperationMode(hDUT, ref mode);
        }

        /// <summary>
        /// mode is forwarded unchanged.
        /// </summary>
        public int RT_setOperationMode(uint mode)
        {
            return NativeMethods.DUT_RT_SetOperationMode(hDUT, mode);
        }

        /// <summary>
        /// jsonBuffer must be non-null.
        /// </summary>
        public int RT_setupRepeater(string jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetupRepeater(hDUT, jsonBuffer.ToCharArray());
        }


    }
}
