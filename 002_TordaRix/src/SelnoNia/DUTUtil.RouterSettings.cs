/*
 * Wraps native router-control calls for a device under test, and each method returns the native
 * Int32 status code unchanged. The static methods reach a device by host, port, protocol type and
 * timeout. The instance methods pass the object's hDUT value instead, so they need an instance
 * whose hDUT is already set. Text results come back through unmanaged buffers: each buffer is
 * allocated, zeroed, filled by the native call, read as an ANSI string and freed in a finally
 * block. A buffer is sized one of two ways: at a fixed length, or by a first call with IntPtr.Zero
 * and length 0 that reports the needed size, followed by a second call with a buffer of exactly
 * that size.
 */
using System;
using System.Runtime.InteropServices;

namespace SelnoNia
{
    partial class DUTUtil
    {
        /// <summary>
        /// Static, so it does not use hDUT. The device is reached through HostIP, HostPort,
        /// ProtocolType and timeout_sec, and the native call writes the level straight into
        /// retLevel.
        /// </summary>
        public static Int32 RT_getAiHomeAPILevel(String HostIP, UInt32 HostPort, UInt32 ProtocolType, UInt32 timeout_sec, ref Byte retLevel)
        {
            return NativeMethods.DUTUtil_RT_GetAiHomeAPILevel(HostIP, HostPort, ProtocolType, timeout_sec, ref retLevel);
        }

        /// <summary>
        /// Uses the same addressing as RT_getAiHomeAPILevel. The version comes back as a single
        /// byte in retVer.
        /// </summary>
        public static Int32 RT_getHttpdAiHomeVer(String HostIP, UInt32 HostPort, UInt32 ProtocolType, UInt32 timeout_sec, ref Byte retVer)
        {
            return NativeMethods.DUTUtil_RT_GetHttpdAiHomeVer(HostIP, HostPort, ProtocolType, timeout_sec, ref retVer);
        }

        /// <summary>
        /// Instance counterpart of RT_getAiHomeAPILevel: it identifies the device by hDUT instead
        /// of by host and port.
        /// </summary>
        public Int32 RT_getAiHomeAPILevelExt(ref Byte retLevel)
        {
            return NativeMethods.DUT_RT_GetAiHomeAPILevelExt(hDUT, ref retLevel);
        }

        /// <summary>
        /// Uses a fixed 1024-byte (0x400) buffer. The string is read whatever res is, so a failed
        /// call that writes nothing yields an empty string from the zeroed buffer.
        /// </summary>
        public Int32 RT_getAllAPILevel(ref String retJsonBuffer)
        {
            UInt32 retJsonBufferSize = 0;
            Int32 size = 0x400;
            Int32 res = -1;
            // The allocation comes before the try, so if AllocHGlobal throws there is nothing to
            // free and the finally is never entered.
            IntPtr pRetJsonBuffer = Marshal.AllocHGlobal(size);
            try
            {
                // Zeroing guarantees a terminating zero byte after whatever the native side
                // writes, as long as it writes fewer bytes than the buffer holds. PtrToStringAnsi
                // stops at that byte.
                RtlZeroMemory(pRetJsonBuffer, size);

                // The native side reports a size in retJsonBufferSize, but this method keeps the
                // 1024-byte buffer and does not call again with a larger one.
                res = NativeMethods.DUT_RT_GetAllAPILevel(hDUT, pRetJsonBuffer, (UInt32)size, ref retJsonBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pRetJsonBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pRetJsonBuffer);
            }
            return res;
        }

        /// <summary>
        /// info is overwritten only when the native call returns 0. On any other code the caller's
        /// struct keeps its previous contents.
        /// </summary>
        public static Int32 RT_getInfo(String HostIP, UInt32 HostPort, UInt32 ProtocolType, UInt32 timeout_sec, ref APP_GET_INFO info)
        {
            //declare vars
            Int32 res = -1;
            // Sized with Marshal.SizeOf, which gives the unmanaged layout size of APP_GET_INFO and
            // can differ from its managed size.
            IntPtr pInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(APP_GET_INFO)));
            try
            {
                // Zeroing gives any fields the native side leaves unset a value of zero. The
                // call's status is stored in res, and only a 0 leads PtrToStructure to copy the
                // unmanaged bytes into info.
                RtlZeroMemory(pInfo, Marshal.SizeOf(typeof(APP_GET_INFO)));
                //get info
                if ((res = NativeMethods.DUTUtil_RT_GetInfo(HostIP, HostPort, ProtocolType, timeout_sec, pInfo)) == 0)
                    info = (APP_GET_INFO)Marshal.PtrToStructure(pInfo, typeof(APP_GET_INFO));
            }
            finally
            {
                // Runs on every path, including when PtrToStructure throws, so the unmanaged block
                // is never left allocated.
                Marshal.FreeHGlobal(pInfo);
            }
            return res;
        }

        /// <summary>
        /// Uses a fixed 8192-byte buffer. The native call receives the same size as its limit, and
        /// result_json is assigned even when res is nonzero.
        /// </summary>
        public static Int32 RT_getImagePath(String HostIP, UInt32 HostPort, UInt32 ProtocolType, UInt32 timeout_sec, ref String result_json)
        {
            //declare vars
            Int32 res = -1;
            UInt32 buffersz = 8192;
            IntPtr pResultBuffer = Marshal.AllocHGlobal((IntPtr)buffersz);
            try
            {
                RtlZeroMemory(pResultBuffer, (int)buffersz);
                //get image path
                res = NativeMethods.DUTUtil_RT_GetImagePath(HostIP, HostPort, ProtocolType, timeout_sec, pResultBuffer, buffersz);
                result_json = Marshal.PtrToStringAnsi(pResultBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pResultBuffer);
            }
            return res;
        }

        /// <summary>
        /// wanif_index selects the WAN interface. The buffer handling follows RT_getImagePath, but
        /// the device is addressed through hDUT.
        /// </summary>
        public Int32 RT_getWanConfig(UInt32 wanif_index, ref String result_json)
        {
            //declare vars
            Int32 res = -1;
            UInt32 buffersz = 8192;
            IntPtr pResultBuffer = Marshal.AllocHGlobal((IntPtr)buffersz);
            try
            {
                RtlZeroMemory(pResultBuffer, (int)buffersz);
                //get wan config
                res = NativeMethods.DUT_RT_GetWanConfig(hDUT, wanif_index, pResultBuffer, buffersz);
                result_json = Marshal.PtrToStringAnsi(pResultBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pResultBuffer);
            }
            return res;
        }

        /// <summary>
        /// Only forwards the request and returns the native code; no waiting or reconnecting
        /// happens in this method.
        /// </summary>
        public Int32 RT_systemReboot()
        {
            return NativeMethods.DUT_RT_SystemReboot(hDUT);
        }

        /// <summary>
        /// Like RT_systemReboot, this is a single pass-through call with no follow-up on the
        /// managed side.
        /// </summary>
        public Int32 RT_factoryDefault()
        {
            return NativeMethods.DUT_RT_FactoryDefault(hDUT);
        }

        /// <summary>
        /// Both strings are passed exactly as given. Unlike the WAN setters below, an empty string
        /// is not turned into null here.
        /// </summary>
        public Int32 RT_changeLoginAccount(String new_username, String new_password)
        {
            return NativeMethods.DUT_RT_ChangeLoginAccount(hDUT, new_username, new_password);
        }

        /// <summary>
        /// An empty account or password becomes null before the call. A null argument would throw
        /// NullReferenceException at .Length, so callers pass "" to leave a value out. For example,
        /// ("user", "") sends "user" and null.
        /// </summary>
        public Int32 RT_setWanPPPoE(UInt32 wanif_index, String pppoe_account, String pppoe_password)
        {
            return NativeMethods.DUT_RT_SetWanPPPoE(hDUT, wanif_index, (pppoe_account.Length > 0) ? pppoe_account : null, (pppoe_password.Length > 0) ? pppoe_password : null);
        }

        public Int32 RT_setWanStaticIP(UInt32 wanif_index, String IPAddress, String IPMask, String GatewayIP, String DNS1IP, String DNS2IP)
        {
            return NativeMethods.DUT_RT_SetWanStaticIP(hDUT, wanif_index,
                                                            (IPAddress.Length > 0) ? IPAddress : null,
                                                            (IPMask.Length > 0) ? IPMask : null,
                                                            (GatewayIP.Length > 0) ? GatewayIP : null,
                                                            (DNS1IP.Length > 0) ? DNS1IP : null,
                                                            (DNS2IP.Length > 0) ? DNS2IP : null);
        }

        /// <summary>
        /// Only the two DNS strings go through the empty-to-null mapping; wanif_index passes
        /// through unchanged.
        /// </summary>
        public Int32 RT_setWanDHCP(UInt32 wanif_index, String DNS1IP, String DNS2IP)
        {
            return NativeMethods.DUT_RT_SetWanDHCP(hDUT, wanif_index,
                                                         (DNS1IP.Length > 0) ? DNS1IP : null,
                                                         (DNS2IP.Length > 0) ? DNS2IP : null);
        }

        public Int32 RT_setWanMACAddress(UInt32 wanif_index, String MACAddress)
        {
            return NativeMethods.DUT_RT_SetWanMACAddress(hDUT, wanif_index, (MACAddress.Length > 0) ? MACAddress : null);
        }

        /// <summary>
        /// wan_type is forwarded without any range check on the managed side.
        /// </summary>
        public Int32 RT_setWanType(UInt32 wanif_index, UInt32 wan_type)
        {
            return NativeMethods.DUT_RT_SetWanType(hDUT, wanif_index, wan_type);
        }

        /// <summary>
        /// Reads the interface list into an 8192-byte (0x2000) buffer. The native call writes total
        /// directly through the ref parameter, separately from the JSON text.
        /// </summary>
        public Int32 RT_totalWirelessIf(ref String retIfListJson, ref UInt32 total)
        {
            Int32 res = -1;
            UInt32 retIfListJson_size = 0x2000;
            IntPtr pRetIfListJson = Marshal.AllocHGlobal((IntPtr)retIfListJson_size);
            try
            {
                RtlZeroMemory(pRetIfListJson, (int)retIfListJson_size);
                res = NativeMethods.DUT_RT_TotalWirelessIf(hDUT, pRetIfListJson, retIfListJson_size, ref total);
                retIfListJson = Marshal.PtrToStringAnsi(pRetIfListJson);
            }
            finally
            {
                Marshal.FreeHGlobal(pRetIfListJson);
            }
            return res;
        }

        /// <summary>
        /// All eight strings go through the empty-to-null mapping, while EnableDHCP and EnableDNS
        /// pass through unchanged. Every string argument must be non-null, because .Length is read
        /// on each one.
        /// </summary>
        public Int32 RT_setWanPPTPL2TP(UInt32 wanif_index, String ServerName, UInt32 EnableDHCP, String IPAddress, String IPMask, String GatewayIP, UInt32 EnableDNS, String DNS1IP, String DNS2IP, String PPPOE_Account, String PPPOE_Password)
        {
            return NativeMethods.DUT_RT_SetWanPPTPL2TP(hDUT, wanif_index,
                                 (ServerName.Length > 0) ? ServerName : null,
                                 EnableDHCP,
                                 (IPAddress.Length > 0) ? IPAddress : null,
                                 (IPMask.Length > 0) ? IPMask : null,
                                 (GatewayIP.Length > 0) ? GatewayIP : null,
                                 EnableDNS,
                                 (DNS1IP.Length > 0) ? DNS1IP : null,
                                 (DNS2IP.Length > 0) ? DNS2IP : null,
                                 (PPPOE_Account.Length > 0) ? PPPOE_Account : null,
                                 (PPPOE_Password.Length > 0) ? PPPOE_Password : null);
        }

        /// <summary>
        /// Same fixed 8192-byte pattern as RT_totalWirelessIf, but for WAN interfaces.
        /// </summary>
        public Int32 RT_totalWanIf(ref String retIfListJson, ref UInt32 total)
        {
            Int32 res = -1;
            UInt32 sz = 0x2000;
            IntPtr pRetIfListJson = Marshal.AllocHGlobal((IntPtr)sz);
            try
            {
                RtlZeroMemory(pRetIfListJson, (int)sz);
                res = NativeMethods.DUT_RT_TotalWanIf(hDUT, pRetIfListJson, sz, ref total);
                retIfListJson = Marshal.PtrToStringAnsi(pRetIfListJson);
            }
            finally
            {
                Marshal.FreeHGlobal(pRetIfListJson);
            }
            return res;
        }

        /// <summary>
        /// MAX_DNSNAME_LENGTH sets both the allocation size and the limit passed to the native
        /// call, so the two always match.
        /// </summary>
        public Int32 RT_firmwareExtNumber(ref String retExtNumber)
        {
            //declare vars
            Int32 res = -1;
            IntPtr pResultBuffer = Marshal.AllocHGlobal(MAX_DNSNAME_LENGTH);
            try
            {
                RtlZeroMemory(pResultBuffer, MAX_DNSNAME_LENGTH);
                res = NativeMethods.DUT_RT_FirmwareExtNumber(hDUT, pResultBuffer, MAX_DNSNAME_LENGTH);
                retExtNumber = Marshal.PtrToStringAnsi(pResultBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pResultBuffer);
            }
            return res;
        }

        /// <summary>
        /// Only starts WAN detection and returns. The RT_getDetect* methods below are separate
        /// native calls that read detection state afterwards.
        /// </summary>
        public Int32 RT_startWanDetect()
        {
            return NativeMethods.DUT_RT_StartWanDetect(hDUT);
        }

        public Int32 RT_getDetectWanType(ref UInt32 result)
        {
            return NativeMethods.DUT_RT_GetDetectWanType(hDUT, ref result);
        }

        public Int32 RT_getDetectWanStatus(ref UInt32 result)
        {
            return NativeMethods.DUT_RT_GetDetectWanStatus(hDUT, ref result);
        }

        /// <summary>
        /// The addresses come back as UInt32 values rather than strings. Their byte order is
        /// whatever the native side writes.
        /// </summary>
        public Int32 RT_getDetectWanIPConfig(ref UInt32 IPAddress, ref UInt32 GatewayIP, ref UInt32 DNSIP, ref UInt32 LeaseTime, ref UInt32 ExpiresTime)
        {
            return NativeMethods.DUT_RT_GetDetectWanIPConfig(hDUT, ref IPAddress, ref GatewayIP, ref DNSIP, ref LeaseTime, ref ExpiresTime);
        }

        public Int32 RT_abortFileTransfer()
        {
            return NativeMethods.DUT_RT_AbortFileTransfer(hDUT);
        }

        /// <summary>
        /// Passes the filename and the instance's configUploadProgressCB member to the native call.
        /// The return value is the native code, with nothing added by this method.
        /// </summary>
        public Int32 RT_config_Upload(String filename)
        {
            return NativeMethods.DUT_RT_Config_Upload(hDUT, filename, configUploadProgressCB);
        }

        /// <summary>
        /// Same shape as RT_config_Upload, but passes configDownloadProgressCB.
        /// </summary>
        public Int32 RT_config_Download(String filename)
        {
            return NativeMethods.DUT_RT_Config_Download(hDUT, filename, configDownloadProgressCB);
        }

        public Int32 RT_syslog_Download(String filename)
        {
            return NativeMethods.DUT_RT_Syslog_Download(hDUT, filename, syslogDownloadProgressCB);
        }

        /// <summary>
        /// The native call receives firmwareUploadProgressCB along with the filename.
        /// </summary>
        public Int32 RT_firmwareUpgrade(String filename)
        {
            return NativeMethods.DUT_RT_FirmwareUpgrade(hDUT, filename, firmwareUploadProgressCB);
        }

        /// <summary>
        /// Uses the two-call pattern. The first call passes IntPtr.Zero and 0 so the native side
        /// only reports the needed length. A nonzero res returns at once, before any allocation,
        /// and leaves result_buffer untouched.
        /// </summary>
        public Int32 RT_getWirelessLog(ref String result_buffer)
        {
            UInt32 length = 0;
            Int32 buffer_size = 0;
            Int32 res = -1;
            IntPtr pResultBuffer;
            res = NativeMethods.DUT_RT_GetWirelessLog(hDUT, IntPtr.Zero, 0, ref length);
            if (res != 0) return res;
            // Whatever length the first call reports becomes the buffer size. For example, a
            // report of 5000 allocates 5000 bytes, and the second call receives 5000 as its limit.
            buffer_size = (Int32)length;
            pResultBuffer = Marshal.AllocHGlobal(buffer_size);
            try
            {
                RtlZeroMemory(pResultBuffer, buffer_size);
                res = NativeMethods.DUT_RT_GetWirelessLog(hDUT, pResultBuffer, (UInt32)buffer_size, ref length);
                // Read regardless of the second call's res, so a failure there yields whatever the
                // native side left in the zeroed buffer.
                result_buffer = Marshal.PtrToStringAnsi(pResultBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pResultBuffer);
            }
            return res;
        }

        public Int32 RT_getQoS(ref UInt32 enable, ref UInt32 qos_type)
        {
            return NativeMethods.DUT_RT_GetQoS(hDUT, ref enable, ref qos_type);
        }

        public Int32 RT_setQoS(UInt32 enable, UInt32 qos_type)
        {
            return NativeMethods.DUT_RT_SetQoS(hDUT, enable, qos_type);
        }

        /// <summary>
        /// Fixed 8192-byte buffer. This native call has no size out parameter, so there is no way
        /// to grow the buffer.
        /// </summary>
        public Int32 RT_getQoSBandwidthLimiter(ref String retRuleBuffer)
        {
            Int32 res = -1;
            UInt32 retRuleBuffer_size = 0x2000;
            IntPtr pRetRuleBuffer = Marshal.AllocHGlobal((IntPtr)retRuleBuffer_size);
            try
            {
                RtlZeroMemory(pRetRuleBuffer, (int)retRuleBuffer_size);
                res = NativeMethods.DUT_RT_GetQoSBandwidthLimiter(hDUT, pRetRuleBuffer, retRuleBuffer_size);
                retRuleBuffer = Marshal.PtrToStringAnsi(pRetRuleBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pRetRuleBuffer);
            }
            return res;
        }

        /// <summary>
        /// The rule string is passed as-is, null included.
        /// </summary>
        public Int32 RT_setQoSBandwidthLimiter(String rule)
        {
            return NativeMethods.DUT_RT_SetQoSBandwidthLimiter(hDUT, rule);
        }

        public Int32 RT_getQoSTraditional(ref UInt32 upload_bandwidth, ref UInt32 download_bandwidth)
        {
            return NativeMethods.DUT_RT_GetQoSTraditional(hDUT, ref upload_bandwidth, ref download_bandwidth);
        }

        public Int32 RT_setQoSTraditional(UInt32 upload_bandwidth, UInt32 download_bandwidth)
        {
            return NativeMethods.DUT_RT_SetQoSTraditional(hDUT, upload_bandwidth, download_bandwidth);
        }

        /// <summary>
        /// Starts with an 8193-byte (0x2001) buffer and grows at most once. If the call succeeds
        /// but reports a size larger than the buffer, the buffer is replaced by one of exactly that
        /// size and the call is repeated. For example, a report of 12000 frees the first buffer,
        /// allocates 12000 bytes and calls again. A report of 8193 or less uses the first result
        /// directly.
        /// </summary>
        public Int32 RT_getQoSAdaptive(ref UInt32 adaptive_type, ref UInt32 upload_bandwidth, ref UInt32 download_bandwidth, ref String retCustomPrio_JsonBuffer)
        {
            UInt32 retCustomPrio_JsonBuffer_size = 0;
            Int32 size = 0x2001;
            Int32 res = -1;
            IntPtr pRetCustomPrio_JsonBuffer = Marshal.AllocHGlobal(size);
            try
            {
                RtlZeroMemory(pRetCustomPrio_JsonBuffer, size);
                res = NativeMethods.DUT_RT_GetQoSAdaptive(hDUT, ref adaptive_type, ref upload_bandwidth, ref download_bandwidth, pRetCustomPrio_JsonBuffer, (UInt32)size, ref retCustomPrio_JsonBuffer_size);
                // Unlike the fixed-buffer methods, the string is read only on success. On failure
                // retCustomPrio_JsonBuffer keeps its previous value.
                if (res == 0)
                {
                    // Comparing an Int32 with a UInt32 promotes both to long, so the test cannot
                    // wrap around.
                    if (size >= retCustomPrio_JsonBuffer_size)
                    {
                        retCustomPrio_JsonBuffer = Marshal.PtrToStringAnsi(pRetCustomPrio_JsonBuffer);
                    }
                    else
                    {
                        // The first buffer is freed before the larger one is allocated. The
                        // pointer is set to IntPtr.Zero so that, if AllocHGlobal throws, the outer
                        // finally frees nothing instead of the already-freed block.
                        Marshal.FreeHGlobal(pRetCustomPrio_JsonBuffer);
                        pRetCustomPrio_JsonBuffer = IntPtr.Zero;
                        size = (Int32)retCustomPrio_JsonBuffer_size;
                        pRetCustomPrio_JsonBuffer = Marshal.AllocHGlobal(size);
                        try
                        {
                            RtlZeroMemory(pRetCustomPrio_JsonBuffer, size);
                            // The second call may update adaptive_type and both bandwidth values
                            // again, so they reflect the later call.
                            res = NativeMethods.DUT_RT_GetQoSAdaptive(hDUT, ref adaptive_type, ref upload_bandwidth, ref download_bandwidth, pRetCustomPrio_JsonBuffer, (UInt32)size, ref retCustomPrio_JsonBuffer_size);
                            if (res == 0)
                            {
                                retCustomPrio_JsonBuffer = Marshal.PtrToStringAnsi(pRetCustomPrio_JsonBuffer);
                            }
                        }
                        finally
                        {
                            // Frees the grown buffer and zeroes the pointer. The outer FreeHGlobal
                            // then receives IntPtr.Zero, which does nothing.
                            Marshal.FreeHGlobal(pRetCustomPrio_JsonBuffer);
                            pRetCustomPrio_JsonBuffer = IntPtr.Zero;
                        }
                    }
                }
            }
            finally
            {
                // On the path without regrowth this frees the original 8193-byte buffer; after
                // regrowth it is a no-op.
                Marshal.FreeHGlobal(pRetCustomPrio_JsonBuffer);
            }

            return res;
        }

        /// <summary>
        /// customPrio_JsonBuffer is passed through without the empty-to-null mapping the WAN
        /// setters use.
        /// </summary>
        public Int32 RT_setQoSAdaptive(UInt32 adaptive_type, UInt32 upload_bandwidth, UInt32 download_bandwidth, String customPrio_JsonBuffer)
        {
            return NativeMethods.DUT_RT_SetQoSAdaptive(hDUT, adaptive_type, upload_bandwidth, download_bandwidth, customPrio_JsonBuffer);
        }

        public Int32 RT_getWanUpDown(UInt32 wanif_index, ref UInt32 result)
        {
            return NativeMethods.DUT_RT_GetWanUpDown(hDUT, wanif_index, ref result);
        }

        /// <summary>
        /// flag is forwarded unchanged; its meaning is decided on the native side.
        /// </summary>
        public Int32 RT_setWanUpDown(UInt32 wanif_index, UInt32 flag)
        {
            return NativeMethods.DUT_RT_SetWanUpDown(hDUT, wanif_index, flag);
        }

        public Int32 RT_fixLanIPconfict()
        {
            return NativeMethods.DUT_RT_FixLanIPconfict(hDUT);
        }

        /// <summary>
        /// Getter and setter pairs such as this one and RT_setWirelessGuardMode are plain
        /// pass-throughs on hDUT with no buffer handling.
        /// </summary>
        public Int32 RT_getWirelessGuardMode(ref UInt32 guard_mode)
        {
            return NativeMethods.DUT_RT_GetWirelessGuardMode(hDUT, ref guard_mode);
        }

        public Int32 RT_setWirelessGuardMode(UInt32 guard_mode)
        {
            return NativeMethods.DUT_RT_SetWirelessGuardMode(hDUT, guard_mode);
        }

        public Int32 RT_getClientListONOFF(ref UInt32 enable)
        {
            return NativeMethods.DUT_RT_GetClientListONOFF(hDUT, ref enable);
        }

        public Int32 RT_enableClientList(UInt32 enable)
        {
            return NativeMethods.DUT_RT_EnableClientList(hDUT, enable);
        }

        /// <summary>
        /// Same two-call size query as RT_getWirelessLog. A failing first call returns before any
        /// allocation and leaves retJsonBuffer unchanged.
        /// </summary>
        public Int32 RT_getClientListName(ref String retJsonBuffer)
        {
            UInt32 retJsonBufferSize = 0;
            Int32 size = 0;
            Int32 res = -1;
            res = NativeMethods.DUT_RT_GetClientListName(hDUT, IntPtr.Zero, 0, ref retJsonBufferSize);
            if (res != 0) return res;
            size = (Int32)retJsonBufferSize;
            IntPtr pRetJsonBuffer = Marshal.AllocHGlobal(size);
            try
            {
                RtlZeroMemory(pRetJsonBuffer, size);
                res = NativeMethods.DUT_RT_GetClientListName(hDUT, pRetJsonBuffer, (UInt32)size, ref retJsonBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pRetJsonBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pRetJsonBuffer);
            }
            return res;
        }

        public Int32 RT_setClientListName(String jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetClientListName(hDUT, jsonBuffer);
        }

        /// <summary>
        /// The caller owns buffer and its length sets the limit. A null or zero-length buffer
        /// passes IntPtr.Zero with size 0, and nothing is copied back. image_type, ret_image_size
        /// and ret_crcsum are still passed by ref to the native call.
        /// </summary>
        public Int32 RT_getClientListIcon(String mac_address, ref UInt32 image_type, Byte[] buffer, ref UInt32 ret_image_size, ref UInt32 ret_crcsum)
        {
            Int32 res = -1;
            Int32 buffer_size = 0;
            IntPtr pBuffer = IntPtr.Zero;

            if (buffer != null)
            {
                buffer_size = buffer.Length;
                if (buffer_size > 0)
                {
                    // Allocated before the try. If this throws, no finally has started yet and
                    // there is nothing to release.
                    pBuffer = Marshal.AllocHGlobal(buffer_size);
                    RtlZeroMemory(pBuffer, buffer_size);
                }
            }

            try
            {
                res = NativeMethods.DUT_RT_GetClientListIcon(hDUT, mac_address, ref image_type, pBuffer, (UInt32)buffer_size, ref ret_image_size, ref ret_crcsum);

                if (pBuffer != IntPtr.Zero)
                {
                    // Copies only on success, and copies the smaller of the buffer length and the
                    // reported image size. For example, a 4096-byte buffer with a 1500-byte image
                    // copies 1500 bytes. A 1024-byte buffer with the same image copies 1024 bytes
                    // and leaves the rest of the image out.
                    if (res == 0)
                        Marshal.Copy(pBuffer, buffer, 0, ((buffer_size <= ret_image_size) ? buffer_size : (Int32)ret_image_size));
                }
            }
            finally
            {
                // When no buffer was allocated, pBuffer is still IntPtr.Zero and FreeHGlobal does
                // nothing.
                Marshal.FreeHGlobal(pBuffer);
            }
            return res;
        }

        /// <summary>
        /// A null or empty image_data never reaches the native call. The method then returns -1 and
        /// ret_crcsum is not written.
        /// </summary>
        public Int32 RT_setClientListIcon(String mac_address, UInt32 image_type, Byte[] image_data, ref UInt32 ret_crcsum)
        {
            //declare vars
            Int32 res = -1;
            Int32 buffer_size = 0;
            IntPtr pBuffer = IntPtr.Zero;

            if (image_data != null)
            {
                buffer_size = image_data.Length;
                if (buffer_size > 0)
                {
                    try
                    {
                        pBuffer = Marshal.AllocHGlobal(buffer_size);
                        RtlZeroMemory(pBuffer, buffer_size);
                        // The native call takes a pointer, so the whole managed array is copied
                        // into unmanaged memory first.
                        Marshal.Copy(image_data, 0, pBuffer, buffer_size);
                        res = NativeMethods.DUT_RT_SetClientListIcon(hDUT, mac_address, image_type, pBuffer, (UInt32)buffer_size, ref ret_crcsum);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(pBuffer);
                    }
                }
            }
            return res;
        }

        public Int32 RT_clearClientListIcon(String mac_address)
        {
            return NativeMethods.DUT_RT_ClearClientListIcon(hDUT, mac_address);
        }

        /// <summary>
        /// Fixed 10240-byte (0x2800) buffer with no size out parameter. The string is read
        /// regardless of res.
        /// </summary>
        public Int32 RT_getDNSConfig(ref String retJsonBuffer)
        {
            Int32 size = 0x2800;
            Int32 res = -1;
            IntPtr pRetJsonBuffer = Marshal.AllocHGlobal(size);
            try
            {
                RtlZeroMemory(pRetJsonBuffer, size);
                res = NativeMethods.DUT_RT_GetDNSConfig(hDUT, pRetJsonBuffer, (UInt32)size);
                retJsonBuffer = Marshal.PtrToStringAnsi(pRetJsonBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pRetJsonBuffer);
            }
            return res;
        }

        public Int32 RT_setDNSConfig(String jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetDNSConfig(hDUT, jsonBuffer);
        }

        /// <summary>
        /// Uses the two-call size query. The size reported by the first call is used as-is for both
        /// the allocation and the second call's limit.
        /// </summary>
        public Int32 RT_getHttpProtocol(ref String retJsonBuffer)
        {
            UInt32 retJsonBufferSize = 0;
            Int32 size = 0;
            Int32 res = -1;
            res = NativeMethods.DUT_RT_GetHttpProtocol(hDUT, IntPtr.Zero, 0, ref retJsonBufferSize);
            if (res != 0) return res;
            size = (Int32)retJsonBufferSize;
            IntPtr pRetJsonBuffer = Marshal.AllocHGlobal(size);
            try
            {
                RtlZeroMemory(pRetJsonBuffer, size);
                res = NativeMethods.DUT_RT_GetHttpProtocol(hDUT, pRetJsonBuffer, (UInt32)size, ref retJsonBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pRetJsonBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pRetJsonBuffer);
            }
            return res;
        }

        public Int32 RT_setHttpProtocol(String jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetHttpProtocol(hDUT, jsonBuffer);
        }

        /// <summary>
        /// Follows the same two-call flow as RT_getHttpProtocol, returning early without allocating
        /// when the size query fails.
        /// </summary>
        public Int32 RT_getRoamingAssist(ref String retJsonBuffer)
        {
            UInt32 retJsonBufferSize = 0;
            Int32 size = 0;
            Int32 res = -1;
            res = NativeMethods.DUT_RT_GetRoamingAssist(hDUT, IntPtr.Zero, 0, ref retJsonBufferSize);
            if (res != 0) return res;
            size = (Int32)retJsonBufferSize;
            IntPtr pRetJsonBuffer = Marshal.AllocHGlobal(size);
            try
            {
                RtlZeroMemory(pRetJsonBuffer, size);
                res = NativeMethods.DUT_RT_GetRoamingAssist(hDUT, pRetJsonBuffer, (UInt32)size, ref retJsonBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pRetJsonBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pRetJsonBuffer);
            }
            return res;
        }

        public Int32 RT_setRoamingAssist(String jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetRoamingAssist(hDUT, jsonBuffer);
        }

        /// <summary>
        /// Same two-call pattern. retJsonBuffer is assigned only after a successful size query.
        /// </summary>
        public Int32 RT_getDDNSConfig(ref String retJsonBuffer)
        {
            UInt32 retJsonBufferSize = 0;
            Int32 size = 0;
            Int32 res = -1;
            res = NativeMethods.DUT_RT_GetDDNSConfig(hDUT, IntPtr.Zero, 0, ref retJsonBufferSize);
            if (res != 0) return res;
            size = (Int32)retJsonBufferSize;
            IntPtr pRetJsonBuffer = Marshal.AllocHGlobal(size);
            try
            {
                RtlZeroMemory(pRetJsonBuffer, size);
                res = NativeMethods.DUT_RT_GetDDNSConfig(hDUT, pRetJsonBuffer, (UInt32)size, ref retJsonBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pRetJsonBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pRetJsonBuffer);
            }
            return res;
        }

        public Int32 RT_setDDNSConfig(String jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetDDNSConfig(hDUT, jsonBuffer);
        }

        /// <summary>
        /// Uses the two-call flow: query the length, allocate exactly that many bytes, then fetch
        /// the text.
        /// </summary>
        public Int32 RT_getWirelessWPS(ref String retJsonBuffer)
        {
            UInt32 retJsonBufferSize = 0;
            Int32 size = 0;
            Int32 res = -1;
            res = NativeMethods.DUT_RT_GetWirelessWPS(hDUT, IntPtr.Zero, 0, ref retJsonBufferSize);
            if (res != 0) return res;
            size = (Int32)retJsonBufferSize;
            IntPtr pRetJsonBuffer = Marshal.AllocHGlobal(size);
            try
            {
                RtlZeroMemory(pRetJsonBuffer, size);
                res = NativeMethods.DUT_RT_GetWirelessWPS(hDUT, pRetJsonBuffer, (UInt32)size, ref retJsonBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pRetJsonBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pRetJsonBuffer);
            }
            return res;
        }

        public Int32 RT_setWirelessWPS(String jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetWirelessWPS(hDUT, jsonBuffer);
        }

        /// <summary>
        /// A null or empty jsonBuffer becomes a null argument. The null check runs before .Length,
        /// so unlike the WAN setters, null input is accepted here.
        /// </summary>
        public Int32 RT_startWirelessWPS(String jsonBuffer)
        {
            Int32 res = -1;
            if ((jsonBuffer != null) && (jsonBuffer.Length > 0))
            {
                res = NativeMethods.DUT_RT_StartWirelessWPS(hDUT, jsonBuffer);
            }
            else
            {
                res = NativeMethods.DUT_RT_StartWirelessWPS(hDUT, null);
            }

            return res;
        }

        public Int32 RT_getWirelessWPSStatus(ref UInt32 status)
        {
            return NativeMethods.DUT_RT_GetWirelessWPSStatus(hDUT, ref status);
        }

        /// <summary>
        /// mode and jsonBuffer are both passed straight through; no empty-to-null mapping is
        /// applied.
        /// </summary>
        public Int32 RT_setOperationMode(UInt32 mode, String jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetOperationMode(hDUT, mode, jsonBuffer);
        }

        public Int32 RT_setupRepeater(String jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetupRepeater(hDUT, jsonBuffer);
        }

        /// <summary>
        /// The native side writes enable in both calls, so even the size-query call can update it.
        /// A failed first call returns early and leaves retRuleForJson untouched.
        /// </summary>
        public Int32 RT_getAiProtectionFilter(ref UInt32 enable, ref String retRuleForJson)
        {
            UInt32 retRuleForJson_size = 0;
            Int32 size = 0;
            Int32 res = -1;

            res = NativeMethods.DUT_RT_GetAiProtectionFilter(hDUT, ref enable, IntPtr.Zero, 0, ref retRuleForJson_size);
            if (res != 0) return res;
            size = (Int32)retRuleForJson_size;
            IntPtr pRetRuleForJson = Marshal.AllocHGlobal(size);
            try
            {
                RtlZeroMemory(pRetRuleForJson, size);
                res = NativeMethods.DUT_RT_GetAiProtectionFilter(hDUT, ref enable, pRetRuleForJson, (UInt32)size, ref retRuleForJson_size);
                retRuleForJson = Marshal.PtrToStringAnsi(pRetRuleForJson);
            }
            finally
            {
                Marshal.FreeHGlobal(pRetRuleForJson);
            }
            return res;
        }

        public Int32 RT_setAiProtectionFilter(UInt32 enable, String ruleForJson)
        {
            return NativeMethods.DUT_RT_SetAiProtectionFilter(hDUT, enable, ruleForJson);
        }

        /// <summary>
        /// Same two-call pattern as the other JSON getters. The buffer allocation sits outside the
        /// try, after the early return.
        /// </summary>
        public Int32 RT_getTrafficAnalyze(ref String retJsonBuffer)
        {
            UInt32 retJsonBufferSize = 0;
            Int32 size = 0;
            Int32 res = -1;
            res = NativeMethods.DUT_RT_GetTrafficAnalyze(hDUT, IntPtr.Zero, 0, ref retJsonBufferSize);
            if (res != 0) return res;
            size = (Int32)retJsonBufferSize;
            IntPtr pRetJsonBuffer = Marshal.AllocHGlobal(size);

            try
            {
                RtlZeroMemory(pRetJsonBuffer, size);
                res = NativeMethods.DUT_RT_GetTrafficAnalyze(hDUT, pRetJsonBuffer, (UInt32)size, ref retJsonBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pRetJsonBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pRetJsonBuffer);
            }
            return res;
        }

        public Int32 RT_setTrafficAnalyze(String jsonBuffer)
        {
            return NativeMethods.DUT_RT_SetTrafficAnalyze(hDUT, jsonBuffer);
        }

        /// <summary>
        /// client_mac, dura and timestamp are passed identically to both calls, so the size
        /// reported by the first call applies to the same request in the second.
        /// </summary>
        public Int32 RT_getTrafficStatistic(String client_mac, UInt32 dura, UInt32 timestamp, ref String retJsonBuffer)
        {
            UInt32 retJsonBufferSize = 0;
            Int32 size = 0;
            Int32 res = -1;
            res = NativeMethods.DUT_RT_GetTrafficStatistic(hDUT, client_mac, dura, timestamp, IntPtr.Zero, 0, ref retJsonBufferSize);
            if (res != 0) return res;
            size = (Int32)retJsonBufferSize;
            IntPtr pRetJsonBuffer = Marshal.AllocHGlobal(size);
            try
            {
                RtlZeroMemory(pRetJsonBuffer, size);
                res = NativeMethods.DUT_RT_GetTrafficStatistic(hDUT, client_mac, dura, timestamp, pRetJsonBuffer, (UInt32)size, ref retJsonBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pRetJsonBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pRetJsonBuffer);
            }
            return res;
        }

        /// <summary>
        /// Uses the two-call size query. The native side decides both the length and the content.
        /// </summary>
        public Int32 RT_getXSetting(ref String retJsonBuffer)
        {
            UInt32 retJsonBufferSize = 0;
            Int32 size = 0;
            Int32 res = -1;
            res = NativeMethods.DUT_RT_GetXSetting(hDUT, IntPtr.Zero, 0, ref retJsonBufferSize);
            if (res != 0) return res;
            size = (Int32)retJsonBufferSize;
            IntPtr pRetJsonBuffer = Marshal.AllocHGlobal(size);
            try
            {
                RtlZeroMemory(pRetJsonBuffer, size);
                res = NativeMethods.DUT_RT_GetXSetting(hDUT, pRetJsonBuffer, (UInt32)size, ref retJsonBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pRetJsonBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pRetJsonBuffer);
            }
            return res;
        }

        /// <summary>
        /// Allocates 36 bytes but gives the native call a limit of 32. If the native side keeps
        /// within that limit, bytes 32 to 35 stay zero, so the ANSI read always finds a terminator.
        /// </summary>
        public Int32 RT_getModelname(ref String retModelname)
        {
            Int32 res = -1;
            Int32 buffer_length = 36;
            IntPtr pBuffer = Marshal.AllocHGlobal(buffer_length);
            try
            {
                RtlZeroMemory(pBuffer, buffer_length);
                res = NativeMethods.DUT_RT_GetModelname(hDUT, pBuffer, (UInt32)(buffer_length - 4));
                retModelname = Marshal.PtrToStringAnsi(pBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pBuffer);
            }
            return res;
        }

        public Int32 RT_enableXSetting()
        {
            return NativeMethods.DUT_RT_EnableXSetting(hDUT);
        }

        /// <summary>
        /// items is sent with both calls, so the reported size matches the same selection of
        /// entries.
        /// </summary>
        public Int32 RT_getNVRAM(String items, ref String retJsonBuffer)
        {
            UInt32 retJsonBufferSize = 0;
            Int32 size = 0;
            Int32 res = -1;
            res = NativeMethods.DUT_RT_GetNVRAM(hDUT, items, IntPtr.Zero, 0, ref retJsonBufferSize);
            if (res != 0) return res;
            size = (Int32)retJsonBufferSize;
            IntPtr pRetJsonBuffer = Marshal.AllocHGlobal(size);
            try
            {
                RtlZeroMemory(pRetJsonBuffer, size);
                res = NativeMethods.DUT_RT_GetNVRAM(hDUT, items, pRetJsonBuffer, (UInt32)size, ref retJsonBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pRetJsonBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pRetJsonBuffer);
            }
            return res;
        }

        /// <summary>
        /// jsonBuffer, actionMode and prepare_services are forwarded without checks or mapping.
        /// </summary>
        public Int32 RT_setNVRAM(String jsonBuffer, String actionMode, UInt32 prepare_services)
        {
            return NativeMethods.DUT_RT_SetNVRAM(hDUT, jsonBuffer, actionMode, prepare_services);
        }

        /// <summary>
        /// Same two-call pattern. A nonzero result from the size query is returned unchanged.
        /// </summary>
        public Int32 RT_linkInternetStatus(ref String retJsonBuffer)
        {
            UInt32 retJsonBufferSize = 0;
            Int32 size = 0;
            Int32 res = -1;
            res = NativeMethods.DUT_RT_LinkInternetStatus(hDUT, IntPtr.Zero, 0, ref retJsonBufferSize);
            if (res != 0) return res;
            size = (Int32)retJsonBufferSize;
            IntPtr pRetJsonBuffer = Marshal.AllocHGlobal(size);
            try
            {
                RtlZeroMemory(pRetJsonBuffer, size);
                res = NativeMethods.DUT_RT_LinkInternetStatus(hDUT, pRetJsonBuffer, (UInt32)size, ref retJsonBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pRetJsonBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pRetJsonBuffer);
            }
            return res;
        }

        /// <summary>
        /// The result comes back as a single UInt32. RT_checkBriveriaModel2Json returns it as JSON
        /// text instead.
        /// </summary>
        public Int32 RT_checkBriveriaModel(ref UInt32 retBriveriaModel)
        {
            return NativeMethods.DUT_RT_CheckBriveriaModel(hDUT, ref retBriveriaModel);
        }

        /// <summary>
        /// Uses the two-call size query, allocates exactly the reported length, and frees the
        /// buffer in the finally block on every path.
        /// </summary>
        public Int32 RT_checkBriveriaModel2Json(ref String retJsonBuffer)
        {
            UInt32 retJsonBufferSize = 0;
            Int32 size = 0;
            Int32 res = -1;
            res = NativeMethods.DUT_RT_CheckBriveriaModel2Json(hDUT, IntPtr.Zero, 0, ref retJsonBufferSize);
            if (res != 0) return res;
            size = (Int32)retJsonBufferSize;
            IntPtr pRetJsonBuffer = Marshal.AllocHGlobal(size);
            try
            {
                RtlZeroMemory(pRetJsonBuffer, size);
                res = NativeMethods.DUT_RT_CheckBriveriaModel2Json(hDUT, pRetJsonBuffer, (UInt32)size, ref retJsonBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pRetJsonBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pRetJsonBuffer);
            }
            return res;
        }

    }
}
