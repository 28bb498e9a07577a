using System;
using System.Runtime.InteropServices;
using System.IO;

namespace SelnoNia
{
	/// <summary>
	/// This is DUT Utility class, use DUTUtil DLL.
	/// For details of DLL API functions, please refer to DUTUtil design document and API document.
	/// Only those APIs visible outside the DUTUtil DLL are listed, to call DUTUtil APIs just use the methods of this class.
	/// </summary>
	/// <remarks>
	/// Util Ver: 1.0.0
	/// </remarks>
	/// <history>
	/// 1.0.0 - Initial Release
	/// </history>
	internal partial class DUTUtil
	{
		private partial class NativeMethods
		{
			// The vendor library; Mono finds libDUTUtil.so beside the exe for it.
			private const string DLL = "DUTUtil.dll";

			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern void DUTUtil_FreeHandle(IntPtr hDUT);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern IntPtr DUTUtil_Init(string HostIP, uint HostPort, uint ProtocolType, IntPtr usrdata);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern IntPtr DUTUtil_InetNtoA(uint inaddr, IntPtr ip);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern uint DUTUtil_InetAtoN(string inaddr);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern uint DUTUtil_IsJsonValid(string json);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern void DUTUtil_Debug(int enable);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern IntPtr DUTUtil_LibVersionText();
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern IntPtr DUTUtil_StrError(int code);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUTUtil_GetLastError(IntPtr hDUT, ref int code);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUTUtil_HostAddress(IntPtr hDUT, string HostIP, uint HostPort, uint ProtocolType);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUTUtil_ConnectTimeout(IntPtr hDUT, uint timeout_sec);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUTUtil_Authorization(IntPtr hDUT, string userid, string passwd);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUTUtil_AuthorizationExt(IntPtr hDUT, string userid, string passwd, ref byte auth_base);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUTUtil_SetUserData(IntPtr hDUT, IntPtr usrdata);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern IntPtr DUTUtil_GetUserData(IntPtr hDUT);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUTUtil_HTTPTrackEvent(IntPtr hDUT, HTTPTrackCallback httpTrackCB);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUTUtil_HTTPTrack(IntPtr hDUT, uint size);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUTUtil_BriveriaDiscover(uint waitfor_msec);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUTUtil_BriveriaDiscoverResult(IntPtr retBuffer, uint size, ref uint bufsz);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUTUtil_BriveriaDiscovers(uint waitfor_msec, uint transmits);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUTUtil_BriveriaDiscoverBySubnet(uint waitfor_msec, uint transmits, string broadcast_ip);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_GetAPList(IntPtr hDUT, IntPtr buffer, uint bufsz, ref uint retsz);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_CheckPAPAuth(IntPtr hDUT, int band, int channel, IntPtr buffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_CheckPAPAuthResult(IntPtr hDUT, ref int result);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_DetectPAPConnected(IntPtr hDUT, ref uint pap0, ref uint pap1);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_SetupRepeater(IntPtr hDUT, IntPtr buffer0, IntPtr buffer1, IntPtr buffer2, IntPtr buffer3, string new_username, string new_password);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_SetupClientMode(IntPtr hDUT, IntPtr buffer0, IntPtr buffer1, string new_username, string new_password);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_LinkQuality(IntPtr hDUT, ref uint pap0, ref uint pap1);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_SetRoamingAssist(IntPtr hDUT, int band, int rssi);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_GetRoamingAssist(IntPtr hDUT, int band, ref int rssi);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_ChangeLoginAccount(IntPtr hDUT, string new_username, string new_password);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_GetRadioOnOff(IntPtr hDUT, int band, ref uint flag);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetSystemStatus(IntPtr hDUT, IntPtr result_p, int size);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SecurityAssessment(IntPtr hDUT, IntPtr result_p, int SMARTSYNC_PATHNAME_MAXLEN);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_ClientList(IntPtr hDUT, IntPtr retBuffer, uint size, ref uint bufsz);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetAllClientList(IntPtr hDUT, IntPtr retBuffer, uint size, ref uint bufsz);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetSecurity(IntPtr hDUT, string json);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_QueryRestartServices(IntPtr hDUT, ref ulong services);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_StartSingleService(IntPtr hDUT, uint service);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_RestartService(IntPtr hDUT);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetWirelessTxPower(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetWirelessTxPower(IntPtr hDUT, IntPtr retBuffer, int size);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetPPTPServer(IntPtr hDUT, uint enable_vpn_server, uint enable_pptp_server, string clientList);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetPPTPServer(IntPtr hDUT, ref uint enable_vpn_server, ref uint enable_pptp_server, IntPtr retBuffer, int size);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetGuestWireless(IntPtr hDUT, uint wlanif_index, uint guestif_index, IntPtr result_p, int size);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetGuestWireless(IntPtr hDUT, uint wlanif_index, uint guestif_index, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetWirelessConfig(IntPtr hDUT, IntPtr result_p, int size);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetWirelessConfig(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetSambaService(IntPtr hDUT, IntPtr result_p, int size);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetSambaService(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_FirmwareInfo(IntPtr hDUT, IntPtr result_p, int size);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_LiveUpdate_CheckUpdate(IntPtr hDUT);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_LiveUpdate_DoUpgrade(IntPtr hDUT);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_LiveUpdate_CheckResult(IntPtr hDUT, IntPtr result_p, int size);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetDeviceName(IntPtr hDUT, IntPtr result_p, int size);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetFTPService(IntPtr hDUT, IntPtr result_p, int size);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetFTPService(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetParentalControl(IntPtr hDUT, IntPtr result_p, int size);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetParentalControl(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_DelSmartSync(IntPtr hDUT);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_AddSmartSync(IntPtr hDUT, byte cloud_type, string username, string password, byte sync_rule, string sync_path);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetSmartSync(IntPtr hDUT, IntPtr buffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetDDNSService(IntPtr hDUT, int enable, string ddns_hostname);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetWebdavService(IntPtr hDUT, int enable_aidisk, int enable_smartaccess, int webdav_protocols_type);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_EnableAiCloud(IntPtr hDUT, int enable_ddns_service, int enable_webdav_service, string ddns_hostname, int webdav_protocols_type);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUTUtil_RT_GetAiHomeAPILevel(string HostIP, uint HostPort, uint ProtocolType, uint timeout_sec, ref byte retLevel);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUTUtil_RT_GetHttpdAiHomeVer(string HostIP, uint HostPort, uint ProtocolType, uint timeout_sec, ref byte retVer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetAiHomeAPILevelExt(IntPtr hDUT, ref byte retLevel);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetAllAPILevel(IntPtr hDUT, IntPtr pRetJsonBuffer, uint size, ref uint retJsonBufferSize);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUTUtil_RT_GetInfo(string HostIP, uint HostPort, uint ProtocolType, uint timeout_sec, IntPtr pInfo);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUTUtil_RT_GetImagePath(string HostIP, uint HostPort, uint ProtocolType, uint timeout_sec, IntPtr pResultBuffer, uint buffersz);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetWanConfig(IntPtr hDUT, uint wanif_index, IntPtr pResultBuffer, uint buffersz);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SystemReboot(IntPtr hDUT);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_FactoryDefault(IntPtr hDUT);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_ChangeLoginAccount(IntPtr hDUT, string new_username, string new_password);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetWanPPPoE(IntPtr hDUT, uint wanif_index, string pppoe_account, string pppoe_password);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetWanStaticIP(IntPtr hDUT, uint wanif_index, string IPAddress, string IPMask, string GatewayIP, string DNS1IP, string DNS2IP);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetWanDHCP(IntPtr hDUT, uint wanif_index, string DNS1IP, string DNS2IP);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetWanMACAddress(IntPtr hDUT, uint wanif_index, string MACAddress);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetWanType(IntPtr hDUT, uint wanif_index, uint wan_type);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_TotalWirelessIf(IntPtr hDUT, IntPtr pRetIfListJson, uint retIfListJson_size, ref uint total);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetWanPPTPL2TP(IntPtr hDUT, uint wanif_index, string ServerName, uint EnableDHCP, string IPAddress, string IPMask, string GatewayIP, uint EnableDNS, string DNS1IP, string DNS2IP, string PPPOE_Account, string PPPOE_Password);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_TotalWanIf(IntPtr hDUT, IntPtr pRetIfListJson, uint sz, ref uint total);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_FirmwareExtNumber(IntPtr hDUT, IntPtr pResultBuffer, int MAX_DNSNAME_LENGTH);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_StartWanDetect(IntPtr hDUT);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetDetectWanType(IntPtr hDUT, ref uint result);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetDetectWanStatus(IntPtr hDUT, ref uint result);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetDetectWanIPConfig(IntPtr hDUT, ref uint IPAddress, ref uint GatewayIP, ref uint DNSIP, ref uint LeaseTime, ref uint ExpiresTime);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_AbortFileTransfer(IntPtr hDUT);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_Config_Upload(IntPtr hDUT, string filename, FileTransferProgressCallback configUploadProgressCB);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_Config_Download(IntPtr hDUT, string filename, FileTransferProgressCallback configDownloadProgressCB);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_Syslog_Download(IntPtr hDUT, string filename, FileTransferProgressCallback syslogDownloadProgressCB);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_FirmwareUpgrade(IntPtr hDUT, string filename, FileTransferProgressCallback firmwareUploadProgressCB);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetWirelessLog(IntPtr hDUT, IntPtr pResultBuffer, uint size, ref uint length);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetQoS(IntPtr hDUT, ref uint enable, ref uint qos_type);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetQoS(IntPtr hDUT, uint enable, uint qos_type);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetQoSBandwidthLimiter(IntPtr hDUT, IntPtr pRetRuleBuffer, uint retRuleBuffer_size);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetQoSBandwidthLimiter(IntPtr hDUT, string rule);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetQoSTraditional(IntPtr hDUT, ref uint upload_bandwidth, ref uint download_bandwidth);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetQoSTraditional(IntPtr hDUT, uint upload_bandwidth, uint download_bandwidth);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetQoSAdaptive(IntPtr hDUT, ref uint adaptive_type, ref uint upload_bandwidth, ref uint download_bandwidth, IntPtr pRetCustomPrio_JsonBuffer, uint size, ref uint retCustomPrio_JsonBuffer_size);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetQoSAdaptive(IntPtr hDUT, uint adaptive_type, uint upload_bandwidth, uint download_bandwidth, string customPrio_JsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetWanUpDown(IntPtr hDUT, uint wanif_index, ref uint result);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetWanUpDown(IntPtr hDUT, uint wanif_index, uint flag);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_FixLanIPconfict(IntPtr hDUT);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetWirelessGuardMode(IntPtr hDUT, ref uint guard_mode);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetWirelessGuardMode(IntPtr hDUT, uint guard_mode);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetClientListONOFF(IntPtr hDUT, ref uint enable);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_EnableClientList(IntPtr hDUT, uint enable);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetClientListName(IntPtr hDUT, IntPtr pRetJsonBuffer, uint size, ref uint retJsonBufferSize);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetClientListName(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetClientListIcon(IntPtr hDUT, string mac_address, ref uint image_type, IntPtr pBuffer, uint buffer_size, ref uint ret_image_size, ref uint ret_crcsum);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetClientListIcon(IntPtr hDUT, string mac_address, uint image_type, IntPtr pBuffer, uint buffer_size, ref uint ret_crcsum);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_ClearClientListIcon(IntPtr hDUT, string mac_address);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetDNSConfig(IntPtr hDUT, IntPtr pRetJsonBuffer, uint size);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetDNSConfig(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetHttpProtocol(IntPtr hDUT, IntPtr pRetJsonBuffer, uint size, ref uint retJsonBufferSize);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetHttpProtocol(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetRoamingAssist(IntPtr hDUT, IntPtr pRetJsonBuffer, uint size, ref uint retJsonBufferSize);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetRoamingAssist(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetDDNSConfig(IntPtr hDUT, IntPtr pRetJsonBuffer, uint size, ref uint retJsonBufferSize);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetDDNSConfig(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetWirelessWPS(IntPtr hDUT, IntPtr pRetJsonBuffer, uint size, ref uint retJsonBufferSize);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetWirelessWPS(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_StartWirelessWPS(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetWirelessWPSStatus(IntPtr hDUT, ref uint status);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetOperationMode(IntPtr hDUT, uint mode, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetupRepeater(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetAiProtectionFilter(IntPtr hDUT, ref uint enable, IntPtr pRetRuleForJson, uint size, ref uint retRuleForJson_size);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetAiProtectionFilter(IntPtr hDUT, uint enable, string ruleForJson);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetTrafficAnalyze(IntPtr hDUT, IntPtr pRetJsonBuffer, uint size, ref uint retJsonBufferSize);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetTrafficAnalyze(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetTrafficStatistic(IntPtr hDUT, string client_mac, uint dura, uint timestamp, IntPtr pRetJsonBuffer, uint size, ref uint retJsonBufferSize);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetXSetting(IntPtr hDUT, IntPtr pRetJsonBuffer, uint size, ref uint retJsonBufferSize);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetModelname(IntPtr hDUT, IntPtr pBuffer, uint size);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_EnableXSetting(IntPtr hDUT);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetNVRAM(IntPtr hDUT, string items, IntPtr pRetJsonBuffer, uint size, ref uint retJsonBufferSize);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetNVRAM(IntPtr hDUT, string jsonBuffer, string actionMode, uint prepare_services);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_LinkInternetStatus(IntPtr hDUT, IntPtr pRetJsonBuffer, uint size, ref uint retJsonBufferSize);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_CheckBriveriaModel(IntPtr hDUT, ref uint retBriveriaModel);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_CheckBriveriaModel2Json(IntPtr hDUT, IntPtr pRetJsonBuffer, uint size, ref uint retJsonBufferSize);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetQoSServiceROGFirst(IntPtr hDUT, string clientMac, uint state);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetQoSROGFirstRuleList(IntPtr hDUT, IntPtr jsonIntPtr, uint bufferLen, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetWirelessCtrlChannel(IntPtr hDUT, IntPtr jsonIntPtr, uint bufferLen, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetChannelSpecListBCM(IntPtr hDUT, uint band, IntPtr jsonIntPtr, uint bufferLen, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_GetChannelSpec(IntPtr hDUT, IntPtr jsonIntPtr, uint bufferLen, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_RT_SetChannelSpec(IntPtr hDUT, uint band, string chanspec);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_GetNetworkTopology(IntPtr hDUT, IntPtr jsonIntPtr, uint size, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_GetGroupId(IntPtr hDUT, IntPtr jsonIntPtr, uint size, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_SetGroupId(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_GetClientList(IntPtr hDUT, IntPtr jsonIntPtr, uint size, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_GetDeviceAlias(IntPtr hDUT, IntPtr jsonIntPtr, uint size, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_SetDeviceAlias(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_GetWanPort(IntPtr hDUT, IntPtr jsonIntPtr, uint size, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_SetWanPort(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_GetUserPlace(IntPtr hDUT, IntPtr jsonIntPtr, uint size, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_SetUserPlace(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_FirmwareCheck(IntPtr hDUT);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_FirmwareCheckStatus(IntPtr hDUT, IntPtr jsonIntPtr, uint size, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_FirmwareUpgrade(IntPtr hDUT);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_FirmwareUpgradeStatus(IntPtr hDUT, IntPtr jsonIntPtr, uint size, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_GetWirelessClientFromNode(IntPtr hDUT, IntPtr jsonIntPtr, uint size, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_GUIAccessMechanism(IntPtr hDUT, uint enable);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_RemoveSlave(IntPtr hDUT, string mac);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_GetWanStatus(IntPtr hDUT, IntPtr jsonIntPtr, uint size, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_GetLedUserDefinition(IntPtr hDUT, ref uint enable, IntPtr jsonIntPtr, uint size, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_SetLedUserDefinition(IntPtr hDUT, uint enable, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_GetLedSchedule(IntPtr hDUT, ref uint enable, IntPtr jsonIntPtr, uint size, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_SetLedSchedule(IntPtr hDUT, uint enable, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_GetAllClientList(IntPtr hDUT, IntPtr jsonIntPtr, uint size, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_GetAth1Chan(IntPtr hDUT, IntPtr jsonIntPtr, uint bufferLen, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_SetAth1Chan(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_GetCapBackhaulBlock(IntPtr hDUT, IntPtr jsonIntPtr, uint bufferLen, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_SetCapBackhaulBlock(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_Hive_GetEthBackhaul(IntPtr hDUT, IntPtr jsonIntPtr, uint bufferLen, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AMAS_GetOnboardingList(IntPtr hDUT, IntPtr jsonIntPtr, uint size, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AMAS_TriggerOnboarding(IntPtr hDUT);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AMAS_OnboardingForNewRE(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AMAS_ChangePrivateConfig(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AMAS_GetOnboardingStatus(IntPtr hDUT, IntPtr jsonIntPtr, uint size, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AMAS_GetOnboardingInfo(IntPtr hDUT, IntPtr jsonIntPtr, uint size, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AMAS_SlaveResetToDefault(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AMAS_GetReModeConfig(IntPtr hDUT, IntPtr jsonIntPtr, uint bufferLen, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AMAS_SetReModeConfig(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AMAS_SetOnboardingRESelected(IntPtr hDUT, uint enable, string new_re_mac, uint ob_path);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AMAS_SetGrabReleaseNote(IntPtr hDUT, string model_name, string fw_version);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUTUtil_LoginRemainingLockTime(IntPtr hDUT, IntPtr time_ptr, uint size, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_BlueCave_GetWaveReady(IntPtr hDUT, IntPtr jsonIntPtr, uint bufferLen, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_BlueCave_SetWirelessConfig(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_BlueCave_GetLEDBrightnessCtrl(IntPtr hDUT, IntPtr jsonIntPtr, uint bufferLen, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_BlueCave_SetLEDBrightnessCtrl(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AVSLWA_GetMetadata(IntPtr hDUT, IntPtr serial_num_ptr, uint serial_num_ptr_len, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AVSLWA_SetAuthCode(IntPtr hDUT, string jsonBuffer);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AVSLWA_GetAVSLanguageList(IntPtr hDUT, IntPtr jsonIntPtr, uint bufferLen, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AVSLWA_SetAccountDeRegister(IntPtr hDUT);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AVSLWA_GetDeviceRegisterStatus(IntPtr hDUT, ref uint registered);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AVSLWA_GetUserCode(IntPtr hDUT, IntPtr UserCode_ptr, uint UserCode_ptr_len, ref uint recvLen);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AVSLWA_GetAVSServiceReady(IntPtr hDUT, ref uint serviceReady);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AVSLWA_GetLEDStatus(IntPtr hDUT, ref uint ctrlmode_enable, ref uint nightmode_enable, ref uint bright_level);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AVSLWA_SetLEDStatus(IntPtr hDUT, uint type, uint onOff, uint level);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AVSLWA_SetSpotifyDisplayName(IntPtr hDUT, string displayName);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AVSLWA_SetInitReStart(IntPtr hDUT);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AVSLWA_SetSpotifyPlayback(IntPtr hDUT, uint playbackButton);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AVSLWA_SetDTSMode(IntPtr hDUT, uint dtsMode);
			[DllImport(DLL, CallingConvention = CallingConvention.Cdecl)]
			internal static extern int DUT_AVSLWA_SetWakeVoiceState(IntPtr hDUT, uint wake_voice_type, uint enable);
		}

		#region Handle Error Description

		/// <summary>
		/// Each member's value is the integer the native library returns, so renumbering or
		/// reordering breaks how results are read. Zero is the only success value and every failure
		/// is negative, so a "result &lt; 0" check catches all errors listed here.
		/// </summary>
		public enum DUT_RESULT: int
		{
			/// <summary>
			/// The two response-status codes sit at -1000 and below, well apart from the general
			/// range, so new general codes can keep counting down from -65 without meeting them.
			/// </summary>
			DUT_RESULT_RESPONSE_STATUS_BAD_REQUEST				= -1001,  //////* RESULT from CNetRC *////
			DUT_RESULT_RESPONSE_STATUS_UNKNOWN				= -1000,		  //////* RESULT from CNetRC *////
			DUT_RESULT_OPERATION_MODE_UNSUPPORT				= -65,		  //////* RESULT from DataModel - Operation Mode *////
			DUT_RESULT_AVSLWA_API_ERROR					= -64,			//// *Result from AVSLWA APIs *////
			DUT_RESULT_RC_SUPPORT_UNSUPPORT					= -63,		
			DUT_RESULT_CURLE_SSL_CACERT					= -62,			//// *CURL_SSL_CACERT *////
			DUT_RESULT_CURLE_SSL_CACERT_BADFILE				= -61,			//// *CURE_SSL_CACERT_BADFILE *////
			DUT_RESULT_UNSUPPORT_AMAS_RE_MODE_SETUP 			= -60,			//// *API of RE mode Setup not support *////
			DUT_RESULT_API_DEPRECATED					= -59,			//// ****Result from CNetRCSystem  **///
			DUT_RESULT_SET_AVS_AUTH_CODE_FAIL				= -58,			////**** Result from iControl parsing ****/////
			DUT_RESULT_MODEL_NAME_NOT_MATCH   				= -57,			//// *the DUT model name does not match the request. *////
			DUT_RESULT_PROCESS_BUSY_NOT_READY				= -56,			//// *DUT system is busy and not ready for processing. *////
			DUT_RESULT_TIMEZONE_OFFSET_OUT_OF_RANGE				= -55,			//// *time zone offset is out of range *////
			DUT_RESULT_NO_WIRELESS_INTERFACE				= -54,			//// *No wireless interface available*////
			DUT_RESULT_NO_WAN_INTERFACE					= -53,			//// *No WAN interface available*////
			DUT_RESULT_NO_DATA						= -52,			////**** used in DataModel API using the size_t *bufsize, *////
			DUT_RESULT_BUFFER_TOO_SMALL					= -51,			////**** buffer is too small to store the output *////
			DUT_RESULT_REGION_CODE_NOT_SUPPORT				= -50,			//// *Region_code doesn't support *////
			/// <summary>
			/// This value and DUT_RESULT_NOT_SUPPORT_APIMETHOD (-31) are separate codes, so callers
			/// that treat "not supported" as one case must check both.
			/// </summary>
			DUT_RESULT_APIMETHOD_NOT_SUPPORT				= -49,			// ****for addon_is_enable status check for IAPP_MSG_WTFAST api *////
 
			DUT_RESULT_LOGIN_AUTH_NOLOGIN					= -48,			//// *LOGIN AUTH No Login error status *////
			DUT_RESULT_LOGIN_AUTH_ISLOGOUT					= -47,			//// *LOGIN AUTH Logout status *////
			DUT_RESULT_LOGIN_AUTH_LOGINLOCK					= -46,			//// *LOGIN AUTH max retry login fail *////
			DUT_RESULT_LOGIN_AUTH_REFERERFAIL				= -45,			//// *LOGIN AUTH referer fail status *////
			DUT_RESULT_LOGIN_AUTH_WEB_NOREFERER				= -44,			//// *LOGIN AUTH web doesnt send referer to server *////
			DUT_RESULT_LOGIN_AUTH_NOREFERER					= -43,			//// *LOGIN AUTH no referer status *////
			DUT_RESULT_LOGIN_AUTH_ACCOUNTFAIL				= -42,			////*LOGIN AUTH Account Fail status *////
			DUT_RESULT_LOGIN_AUTH_AUTHFAIL					= -41,			//// *LOGIN AUTH Authentication Fail status *////
			DUT_RESULT_LOGIN_AUTH_NOTOKEN					= -40,			//// *LOGIN AUTH No Token error status *////
			DUT_RESULT_LIST_IS_FULL						= -39,			////**** Client List has reached the maximum capacity *////
			DUT_RESULT_LIST_IS_EMPTY					= -38,			////**** List is Empty *////
			DUT_RESULT_INDEX_OUT_OF_RANGE					= -37,			////**** Index out of range *////
			DUT_RESULT_CURLE_ESCAPE_FAILED					= -36,			//// *ESCAPING failed *////
			DUT_RESULT_JSON_C_ALLOCATE_FAILED					= -35,			////**** json_object allocation failed *////
			DUT_RESULT_SETUP_PARENT_AP_FAILED					= -34,			//// *DUT_RESULT add/remove node failed*/// 

			DUT_RESULT_MEM_ALLOCATE_FAILED					= -33,			////**** DUT Utility Memory Allocation Failed *////
			DUT_RESULT_NOT_FOUND_DATA					= -32,			//// *** search data not found
			DUT_RESULT_NOT_SUPPORT_APIMETHOD				= -31,			//// *** API method not supported
			DUT_RESULT_FILE_TRANSFER_ABORTED				= -30,			//// *** File transfer aborted
			DUT_RESULT_FILE_OPERATE_FAILED					= -29,			//// *** File operation access failed
			DUT_RESULT_FILE_OPEN_FAILED					= -28,			//// *** File open failed
			DUT_RESULT_JSON_UNABLE_TO_PARSE					= -27,			//// *** Unable to json parsed with current offset
			DUT_RESULT_ASUSTOKEN_AUTH_FAILED				= -26,			//// *** BRIVERIA URL Token cannot match, error message may contained
			DUT_RESULT_NOT_LOGGED						= -25,			//// *** Router haven't logged in yet
			DUT_RESULT_INFOSV_INIT_FAILED					= -24,			//// *** InfoSvr initialization failed
			DUT_RESULT_SOCKET_SENDTO_ERROR					= -23,			//// *** ERROR when socket querying
			DUT_RESULT_SOCKET_SETOPT_ERROR					= -22,			//// *** ERROR when socket setting options
			DUT_RESULT_SOCKET_BIND_ERROR					= -21,			//// *** ERROR when socket bindig
			DUT_RESULT_SOCKET_CREATE_ERROR					= -20,			//// *** ERROR when creating a socket
			DUT_RESULT_LOGIN_DUT_EXECPTION					= -19,			////**** DUT Handling Login Exeception *////
			DUT_RESULT_LOGIN_DUT_FAIL					= -18,			////**** DUT Handling Login failed *////
			DUT_RESULT_CURL_GOT_NOTHING					= -17,			////**** CURL_GOT_NOTHING Error *////
			DUT_RESULT_LOGIN_DENIED						= -16,			//// *** HTTP Authentication failed
			DUT_RESULT_SSL_CONNECT_ERROR					= -15,			//// *** ERROR when SSL HTTP Connecting
			DUT_RESULT_HTTP_POST_ERROR					= -14,			////**** HTTP failure while POST form *////
			DUT_RESULT_OPERATION_TIMEDOUT					= -13,			////**** operation timeout *////
			DUT_RESULT_CURLE_OUT_OF_MEMORY					= -12,			////**** CURLE_OUT_OF_MEMORY error *////
			DUT_RESULT_HTTP_RETURNED_ERROR					= -11,			////**** HTTP error return from DUT Server *////
			DUT_RESULT_REMOTE_ACCESS_DENIED					= -10,			////**** failed to access remotely *////
			DUT_RESULT_COULDNT_CONNECT					= -9,			////**** cannot connect *////
			DUT_RESULT_COULDNT_RESOLVE_HOST					= -8,			////**** couldn't resolve host *////
			DUT_RESULT_COULDNT_RESOLVE_PROXY				= -7,			////**** proxy failed to resolve *////
			DUT_RESULT_URL_MALFORMAT					= -6,			////**** CURL url malformat error *////
			DUT_RESULT_CURL_FAILED_INIT					= -5,			////**** CURL failed init  *////
			DUT_RESULT_UNABLE_PARSE_CONTENT					= -4,			////**** Unable to parse the content *////
			DUT_RESULT_INVALID_VALUE					= -3,			////**** Value is invalid *////
			DUT_RESULT_INVALID_HANDLE					= -2,			////**** Operate on an invalid handle *////
			DUT_RESULT_FAILED						= -1,			////**** Operating but Failed *////
			DUT_RESULT_SUCCESS						= 0				////**** Operating and Success *////
		}
		#endregion
		#region HiveOS Firmware Upgrade Status
		/// <summary>
		/// Firmware Upgrade Status Type
		/// </summary>
		public enum HIVE_FIRMWARE_UPGRADE_STATUS: int
		{
			NONE						= 0,
			START_UPGRADE					= 1,
			FAIL_TO_RETRIEVE				= 2,
			FAIL_TO_DOWNLOAD				= 3,
			IS_WRONG					= 4,
			DOWNLOADING					= 5,
			DOWNLOAD_SUCCESSFUL				= 6,
			NO_NEED_UPGRADE					= 7,
			DO_UPGRADE					= 8
		}
		#endregion
		#region LED Status
		/// <summary>
		/// LED Color Type
		/// </summary>
		public enum HIVE_LED_COLOR: int
		{
			/// <summary>
			/// Colours start at 100 and behaviours at 300, so a colour value can never be taken for
			/// a behaviour value. Both enums have a BREATHE member, with different numbers.
			/// </summary>
			BREATHE						= 100,
			ALL_OFF						= 101,
			WHITE						= 102,
			RED						= 103,
			LIGHT_CYAN					= 104,
			ORANGE						= 105,
			PURPLE						= 106,
			NIAGARA_BLUE					= 107,
			PALE_DOGWOOD					= 108,
			GREENERY					= 109,
			PRIMROSE_YELLO					= 110
		}
		/// <summary>
		/// A behaviour is a second value that is separate from the colour. BREATHE here is 303, not
		/// the colour-list BREATHE of 100.
		/// </summary>
		public enum HIVE_LED_BEHAVIOR: int
		{
			FIXED						= 300,
			BLINK						= 301,
			_3_ON_1_OFF					= 302,
			BREATHE						= 303
		}
		#endregion
		#region SW Mode Status
		/// <summary>
		/// SW mode Type
		/// </summary>
		public enum HIVE_SW_MODE: int
		{
			/// <summary>
			/// Numbering starts at 1 here, while OPERATION_TYPE starts ROUTER at 0, so the two
			/// enums cannot be cast into each other.
			/// </summary>
			ROUTER						= 1,
			REPEATER					= 2,
			AP						= 3
		}
		#endregion
		#region Wan Status
		/// <summary>
		/// WAN status
		/// </summary>
		public enum HIVE_WAN_STATUS: int
		{
			/// <summary>
			/// The two WAN ports each take three consecutive codes (2-4 and 5-7). STATUS_UNKNOWN is
			/// 255, the largest value a single byte holds.
			/// </summary>
			ALL_DISCONN					= 0,
			ALL_UNKNOWN					= 1,
			PORT0_DHCP					= 2,
			PORT0_PPPOE					= 3,
			PORT0_UNKNOWN					= 4,
			PORT1_DHCP					= 5,
			PORT1_PPPOE					= 6,
			PORT1_UNKNOWN					= 7,
			STATUS_UNKNOWN					= 255
		}
		#endregion
		#region Port Forward Protocol
		/// <summary>
		/// Port Forward Protocol Type
		/// </summary>
		public enum PORT_FORWARD_PROTOCOL: int
		{
			TCP						= 0,
			UDP						= 1,
			BOTH						= 2,
			OTHER						= 3,
			UNKNOWN						= 4
		}
		#endregion
		#region WAN Type
		/// <summary>
		/// WAN Type
		/// </summary>
		public enum WAN_TYPE: int
		{
			/// <summary>
			/// The order differs from WAN_DETECT_TYPE, where DHCP is 3 and PPPOE is 4, so map
			/// between the two by name, not by number.
			/// </summary>
			PPPOE						= 0,
			STATIC						= 1,
			DHCP						= 2,
			PPTP						= 3,
			L2TP						= 4,
			UNKNOWN						= 5,
		}
		/// <summary>
		/// WAN detection basic type
		/// </summary>
		public enum WAN_DETECT_TYPE: int
		{
			/* init status before dectect */
			DETECTION					= 0,
			/// <summary>
			/// The misspellings in these names are the identifiers callers compile against, so
			/// renaming them breaks every caller.
			/// </summary>
			IPCONFICT					= 1,
			ETHERNET_NOPLUG					= 2,
			/* all detection OK result */
			DHCP						= 3,
			PPPOE						= 4,
			PPPOE_DHCP					= 5,
			L2PT_PPTP					= 6,
			/* PPPoE detection FAIL result */
			NEED_REBOOT_PAP					= 7,
			/* Failure */
			UNKNOWN						= 8,
		}
		/// <summary>
		/// WAN detection status
		/// </summary>
		public enum WAN_DETECT_STATUS: int
		{
			/* init status */
			DETECTION					= 0,
			/// <summary>
			/// Values 0-2 have the same meaning as in WAN_DETECT_TYPE. From 3 upward the two enums
			/// diverge.
			/// </summary>
			IPCONFICT					= 1,
			ETHERNET_NOPLUG					= 2,
			/* all detection FAIL result */
			PPPOE_AUTH_FAIL					= 3,
			/* all detection OK result */
			CONNECTED					= 4,
			/* no need detection */
			DISCONNECTED					= 5,
		}
		#endregion
		#region Wireless LAN
		/// <summary>
		/// Band Type
		/// </summary>
		public enum WLAN_BAND: int
		{
			/// <summary>
			/// The second 5 GHz radio has its own index, 2. A two-band device uses only 0 and 1.
			/// </summary>
			WLAN_BAND_2GHZ					= 0,
			WLAN_BAND_5GHZ					= 1,
			WLAN_BAND_5GHZ_2				= 2
		}
		/// <summary>
		/// Authentication mechanism
		/// </summary>
		public enum WLAN_AUTH: int
		{
			OPEN						= 0,
			SHARED						= 1,
			WPAPSK						= 2,
			WPA2PSK						= 3,
			UNKNOWN						= 4
		}
		/// <summary>
		/// Encryption Method
		/// </summary>
		public enum WLAN_ENCRYPT: int
		{
			NONE						= 0,
			WEP						= 1,
			TKIP						= 2,
			AES						= 3,
			UNKNOWN						= 4
		}
		/// <summary>
		/// WEP encryption key length
		/// </summary>
		public enum WLAN_WEP_TYPE: int
		{
			/// <summary>
			/// The leading underscore keeps the first member from starting with a digit, like the
			/// Bits64 and Bits128 names that follow.
			/// </summary>
			_NONE						= 0,
			Bits64						= 1,
			Bits128						= 2
		}
		/// <summary>
		/// Wireless LAN interface link state
		/// </summary>
		public enum WLAN_IF_STATE: int
		{
			DISCONNECTED					= 0,
			CONNECTED					= 1
		}
		/// <summary>
		/// Wireless LAN TR mode
		/// </summary>
		public enum WLAN_MODE: int
		{
			/// <summary>
			/// The members are in alphabetical order, not by standard or generation, so a numeric
			/// comparison says nothing about how new a mode is.
			/// </summary>
			Ieee80211A					= 0,
			Ieee80211An					= 1,
			Ieee80211Ac					= 2,
			Ieee80211B					= 3,
			Ieee80211Bg					= 4,
			Ieee80211Bgn					= 5,
			Ieee80211G					= 6,
			Ieee80211N					= 7,
			_UNKNOWN					= 8
		}
		/// <summary>
		/// WPS status
		/// </summary>
		public enum WPS_STATUS: int
		{
			NOT_ENABLED					= 0,
			PROCESS						= 1,
			SUCCESS						= 2,
			ERROR						= 3,
			TIMEOUT						= 4,
			PBCOVERLAP					= 5,
			IDLE						= 6,
			UNKNOWN						= 7
		}
		#endregion
		#region HE Wireless Information
		/// <summary>
		/// Operation Mode
		/// </summary>
		public enum OPERATION_TYPE: int
		{
			/// <summary>
			/// ROUTER is 0 here, but in HIVE_SW_MODE it is 1 and in PKT_GET_INFO.OperationMode it
			/// is also 1, so these values need an explicit mapping.
			/// </summary>
			ROUTER						= 0,
			REPEATER					= 1,
			AP						= 2,
			MEDIA_BRIDGE					= 3,
			EXPRESS_WAY					= 4,
			HOTSPOT						= 5,
			UNKNOW						= 6
		}
		#endregion
		#region Smart Connect
		/// <summary>
		/// Smart Connect Mode
		/// </summary>
		public enum SMART_CONNECT_TYPE: int
		{
			SMART_CONNECT_DISABLE				= 0,
			SMART_CONNECT_UNLIMITED				= 1,
			SMART_CONNECT_5GONLY				= 2
		}
		#endregion
		#region AiMesh
		/// <summary>
		/// LYRA AIMESH SUPPORT TYPE
		/// </summary>
		public enum LYRA_AIMESH_MODE: int
		{
			LYRA_AIMESH_MODE_TYPE_WIFI_SON			= 0,
			LYRA_AIMESH_MODE_TYPE_AIMESH			= 1
		}
		#endregion
		#region VPN Type
		/// <summary>
		/// VPN Server Type
		/// </summary>
		public enum VPNC_TYPE: int
		{
			/// <summary>
			/// The VPN client types are numbered differently from WAN_TYPE, where PPTP is 3 and
			/// L2TP is 4.
			/// </summary>
			PPTP						= 0,
			L2TP						= 1,
			OPENVPN						= 2,
		}
		/// <summary>
		/// MPPE Type
		/// </summary>
		public enum MPPE_TYPE: int
		{
			/// <summary>
			/// AUTO is 0 and NONE is 1, so a zero-initialised field means automatic, not "no
			/// encryption".
			/// </summary>
			AUTO						= 0,
			NONE						= 1,
			Bits40						= 2,
			Bits128						= 3
		}
		#endregion
		#region HTTP Track Type
		/// <summary>
		/// HTTP Track information types
		/// </summary>
		public enum HTTPTRACK_INFO: int
		{
			/// <summary>
			/// HTTPTRACK_INFO is the "info" argument of HTTPTrackCallback and
			/// HTTPTrackEventHandler, and END marks the last value.
			/// </summary>
			TEXT						= 0,
			HEADER_IN					= 1,
			HEADER_OUT					= 2,
			DATA_IN						= 3,
			DATA_OUT					= 4,
			SSL_DATA_IN					= 5,
			SSL_DATA_OUT					= 6,
			END						= 7
		}
		#endregion
		#region Protocol
		/// <summary>
		/// webDAV protocol for server
		/// </summary>
		public enum WEBDAV_PROTOCOLS: int
		{
			/// <summary>
			/// Stored in WEBDAV_INFO.HttpType as a byte, so the value must be cast to and from
			/// byte.
			/// </summary>
			HTTP						= 0,
			HTTPS						= 1,
			BOTH						= 2
		}
		#endregion
		#region Image Type
		/// <summary>
		/// Image file type
		/// </summary>
		public enum IMAGE_TYPE: int
		{
			/// <summary>
			/// JPG and JPEG are separate members, so code that checks the file type must accept
			/// both.
			/// </summary>
			JPG						= 0,
			JPEG						= 1,
			GIF						= 2,
			PNG						= 3,
			BMP						= 4,
			ICO						= 5,
			UNKNOWN						= 6
		}
		#endregion
		#region AVS status
		/// <summary>
		/// The AVS enums below are passed as plain ints. Each list starts at 0 and has no gaps.
		/// </summary>
		public enum AVS_LED_CTRL_TYPE: int
		{
			AVS_CTRL_TYPE_BINDING				= 0,
			AVS_CTRL_TYPE_NORMAL				= 1,
			AVS_CTRL_TYPE_NIGHT_MODE			= 2
		}
		public enum AVS_LED_CTRL_ACT: int
		{
			AVS_CTRL_ACT_OFF				= 0,
			AVS_CTRL_ACT_ON					= 1
		}
		public enum AVS_DTS_SITUATION_MODE: int
		{
			AVS_DTS_SITUATION_MODE_DEFAULT			= 0,
			AVS_DTS_SITUATION_MODE_WIDE_SURROUND		= 1
		}
		public enum AVS_SPOTIFY_PLAY_BACK_BUTTON: int
		{
			AVS_SPOTIFY_PLAY_BACK_BUTTON_PLAY		= 0,
			AVS_SPOTIFY_PLAY_BACK_BUTTON_PAUSE		= 1,
			AVS_SPOTIFY_PLAY_BACK_BUTTON_NEXT		= 2,
			AVS_SPOTIFY_PLAY_BACK_BUTTON_PREVIOUS		= 3
		}
		public enum AVS_LANGUAGE_MODE: int
		{
			AVS_LANGUAGE_INIT				= 0,
			AVS_LANGUAGE_CHANGE				= 1
		}
		public enum AVS_SERVICE_STATE: int
		{
			AVS_SERVICE_STATE_BUSY_DISCONNECT		= 0,
			AVS_SERVICE_STATE_READY_TO_WORK			= 1
		}
		public enum AVS_VOICE_TIPS_TYPE: int
		{
			AVS_VOICE_TIPS_APP_CONNECT			= 0,
			AVS_VOICE_TIPS_APPLY_SETTINGS			= 1,
			AVS_VOICE_TIPS_WAN_CONNECT			= 2
		}

		#endregion
		#region QoS Type
		/// <summary>
		/// QOS type
		/// </summary>
		public enum QOS_TYPE : int
		{
			/// <summary>
			/// UNKNOWN is the last member, so a new type added before it would move UNKNOWN to a
			/// different number.
			/// </summary>
			TRADITIONAL = 0,
			ADAPTIVE = 1,
			BANDWIDTH_LIMITER = 2,
			UNKNOWN = 3,
		}
		public enum QOS_ADAPTIVE_TYPE : int
		{
			GAMEMODE = 0,
			MEDIASTREAMING = 1,
			WEBSURFING = 2,
			CUSTOMIZATION = 3
		}
		public enum QOS_ADAPTIVE_CUSTOMIZE : int
		{
			GAME = 0,
			STREAM = 1,
			MESSAGE = 2,
			WEBSURF = 3,
			FILETRANSFER = 4,
			OTHERS = 5,
		}
		#endregion
		#region SmartSync Structure 

		/// <summary>
		/// Information structure for SmartSync Usage
		/// </summary>
		/// <remarks>
		/// Version: 1.0.0
		/// </remarks>
		/// <history>
		/// 1.0.0 - Initial Release
		/// </history>
		/// <see cref="APP_GET_INFO" />
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct SMARTSYNC_INFO
		{
			/// <summary>
			/// With Pack = 1 no padding is added, so this struct has these byte offsets: 0, 1, 133,
			/// 265, 266, 4366, 4367, 4368 and 4372. Its total size is 5400 bytes.
			/// </summary>
			public byte cloud_type;				// type of cloud (00=BRIVERIA WebStorage , 01=Google/Dropbox/ OneDrive)
			/// <summary>
			/// A ByValTStr field holds at most SizeConst - 1 characters, because the last slot is
			/// the null terminator. Here that is 131 characters.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
			public string username;				// Account used to connect cloud server
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
			public string password;				// Password used to connect cloud server
			/// <summary>
			/// The stated rule values are 00, 01 and 02.
			/// </summary>
			public byte sync_rule;				// sync rule (00=sync files between cloud and USB , 01=upload selected files, 02=download selected files))
			/// <summary>
			/// The sync path is written inline into a fixed 4100-character area, so the longest
			/// path that fits is 4099 characters.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4100)]
			public string sync_path;
			/// <summary>
			/// Here 00 means Enable and 01 means Disable, which is the reverse of the 0x0 = disable
			/// convention in HWCTRL_INFO.
			/// </summary>
			public byte enable;				// enable/disable control (00=Enable, 01=Disable)
			public byte sync_status;			// Sync status
			/// <summary>
			/// This is an unsigned 32-bit count. Its unit is not defined here.
			/// </summary>
			public uint disk_used_space;			// Disk quota user used
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1028)]
			public string log_message;
		}
		#endregion
		#region System Structure
		/// <summary>
		/// Information structure for Hardware control center
		/// </summary>
		/// <remarks>
		/// Version: 1.0.0
		/// </remarks>
		/// <history>
		/// 1.0.0 - Initial Release
		/// </history>
		/// <see cref="APP_GET_INFO" />
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct HWCTRL_INFO
		{
			/// <summary>
			/// LED (Show Power Icon)
			/// </summary>
			/// <remarks>
			/// (0x0 = disable | 0x1 enable)
			/// </remarks>
			public byte EnableLed;						/// <remarks>[1] byte</remarks>
			/// <summary>
			/// Buzzer (Beeper)
			/// </summary>
			/// <remarks>
			/// (0x0 = disable | 0x1 enable)
			/// </remarks>
			public byte EnableBuzz;						/// <remarks>[1] byte</remarks>
			/// <summary>
			/// The Reserved padding brings the struct to 16 bytes: 1 + 1 + 14. A ByValArray must
			/// hold exactly SizeConst elements when marshalled to native code, so this field has to
			/// be given a byte[14] before the struct is passed, not left null or shorter.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
			public byte[] Reserved;						/// <remarks>[14] bytes</remarks>
		}// 16 bytes

		/// <summary>
		/// Information structure for software control center
		/// </summary>
		/// <remarks>
		/// Version: 1.0.0
		/// </remarks>
		/// <history>
		/// 1.0.0 - Initial Release
		/// </history>
		/// <see cref="APP_GET_INFO" />
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct SWCTRL_INFO
		{
			/// <summary>
			/// Each API level is one byte, so a level above 255 cannot be stored.
			/// </summary>
			public byte ROGAPILevel;					/// <remarks>[1] byte</remarks>
			public byte AiHOMEAPILevel;					/// <remarks>[1] byte</remarks>
			public byte AiProtectionAPILevel;				/// <remarks>[1] byte</remarks>
			public byte AVSAPILevel;					/// <remarks>[1] byte</remarks>
			/// <summary>
			/// The four level bytes plus these 12 make 16 bytes. As with every ByValArray here, the
			/// array has to be exactly this length before marshalling.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
			public byte[] Reserved;						/// <remarks>[12] bytes</remarks>
		}// 16 bytes
		#endregion

		#region DUT APP Structure
		/// <summary>
		/// Information structure for webdav usage
		/// </summary>
		/// <remarks>
		/// Version: 1.0.0
		/// </remarks>
		/// <history>
		/// 1.0.0 - Initial Release
		/// </history>
		/// <see cref="APP_GET_INFO" />
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct WEBDAV_INFO
		{
			/// <summary>
			/// Enable/Disable WebDAV on router, this is not PnP dependent. It would be very helpful when
			/// you launch both your router GUI and Express Way and want to enable/disable webdav from both parties.
			/// </summary>
			/// <remarks>
			/// (0x0 = disable | 0x1 enable)
			/// </remarks>
			public byte EnableWebDav;					/// <remarks>[1] byte</remarks>
			/// <summary>
			/// (0x0 = HTTP | 0x1 HTTPS | 0x2 BOTH HTTP and HTTPS) whether which protocol you would like to run for the server device enabled
			/// </summary>
			/// <remarks>
			/// Support for HTTP/HTTPS/BOTH HTTP and HTTPS
			/// </remarks>
			/// <see cref="WEBDAV_PROTOCOLS"/>
			public byte HttpType;						/// <remarks>[1] byte</remarks>
			/// <summary>
			/// HTTP open port (default HTTP: 80, default HTTPS: 443)
			/// </summary>
			/// <remarks>
			/// WAN access port for HTTP or HTTPS connection
			/// </remarks>
			public ushort HttpPort;						/// <remarks>[2] bytes</remarks>
			/// <summary>
			/// Whether DDNS service is enabled or not.
			/// </summary>
			/// <remarks>
			/// 0: disable
			/// 1: enable
			/// </remarks>
			public byte EnableDDNS;						/// <remarks>[1] byte</remarks>
			/// <summary>
			/// WAN access hostname (for DDNS)
			/// </summary>
			/// <remarks>
			/// WAN access hostname via DDNS protocol.
			/// NOTE: As this WAN access hostname we're planning to change the
			/// decrecept on the GUI programming part to represent the option
			/// for user to input hostname.
			/// </remarks>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
			public byte[] HostName;						/// <remarks>[64] byte</remarks>
			/// <summary>
			/// Used to indicate the WAN IP address of the server. The LAN IP of the server may not be a public IP address and is not accessible for any client within the WAN.
			/// It's more like a problem for both router and AiHOME App if the server's LAN IP is not a public address. In fact, Express Way has already supported
			/// to connect the WebDAV server via its public address. The change results from Express Way finding that LAN IP of the server may be unreachable from
			/// outside. Once Express Way finds out that its LAN IP is unreachable, it will try public domain name to connect with the server.
			/// </summary>
			/// <remarks>
			/// WAN IP address of WebDAV server
			/// </remarks>
			public uint WANIPAddr;						/// <remarks>[4] bytes</remarks>
			/// <summary>
			/// Indicates the wan state and will be different for each different hardwares.
			/// For frisbee, we will use CONNECTED/Disconnect/Disable to represent its state.
			/// While the possible state could be WAN1@CONNECTED,WAN0@DISCONNECTED etc…
			/// </summary>
			/// <remarks>
			/// CONNECTED
			/// Disconnect
			/// Disable
			/// </remarks>
			/// <see cref="WAN_TYPE"/>
			public byte WANState;						/// <remarks>[1] byte</remarks>
			/// <summary>
			/// This is a meta member variable to help indicates whether the following HttpPort and HttpsPort are meant for administrator and whether they're default.
			/// When this flag is 0, it means the HttpPort and HttpsPort are chosen default.
			/// When this flag is 1, it means the HttpPort and HttpsPort are chose user defined.
			/// And if WebDAV serve is started and the HTTP/HTTP connections are achieved through the Shortcut
			/// the HttpPort and HttpsPort should be non-default port numbers, users
			/// shouldn't be notify in any of forms of notification about the exposed port.
			/// </summary>
			/// <remarks>
			/// this is a meta member variable to help indicates whether the following HttpPort and HttpsPort are meant 
			/// for administrator and whether they're default.
			/// When this flag is 0, it means the HttpPort and HttpsPort are chosen default.
			/// When this flag is 1, it means the HttpPort and HttpsPort are chose user defined.
			/// And if WebDAV serve is started and the HTTP/HTTP connections are achieved through the Shortcut
			/// the HttpPort and HttpsPort should be non-default port numbers, users
			/// shouldn't be notify in any of forms of notification about the exposed port.
			/// </remarks>
			public byte isNotDefault;					/// <remarks>[1] byte</remarks>
			/// <summary>
			/// HTTPS open port (dafault: HTTP: 80, default HTTPS: 443)
			/// </summary>
			/// <remarks>
			/// HTTPS open port (dafault: HTTP: 80, default HTTPS: 443)
			/// </remarks>
			public ushort HttpsPort;					/// <remarks>[2] bytes</remarks>
		}// 77 bytes

		/// <summary>
		/// Information structure for Device
		/// </summary>
		/// <remarks>
		/// Version: 1.0.0
		/// </remarks>
		/// <history>
		/// 1.0.0 - Initial Release
		/// </history>
		/// <see cref="APP_GET_INFO" />
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct DEVICE_INFO
		{
			/// <summary>
			/// The three parts are placed one after another with no padding: 77 + 16 + 16 = 109
			/// bytes. The WEBDAV_INFO size is itself 1 + 1 + 2 + 1 + 64 + 4 + 1 + 1 + 2 = 77 bytes.
			/// </summary>
			public WEBDAV_INFO wt;						/// <remarks>[77] bytes</remarks>
			public HWCTRL_INFO hw;						/// <remarks>[16] bytes</remarks>
			public SWCTRL_INFO sw;						/// <remarks>[16] bytes</remarks>
		}// 109 bytes


		/// <summary>
		/// An information structure for DUT Information
		/// </summary>
		/// <remarks>
		/// Version: 1.0.0
		/// </remarks>
		/// <history>
		/// 1.0.0 - Initial Release
		/// </history>
		/// <see cref="APP_GET_INFO" />
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct PKT_GET_INFO
		{
			/// <summary>
			/// This is a variable string used to store DUT printer information
			/// </summary>
			/// <remarks>
			/// Variable-length string
			/// </remarks>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string PrinterInfo;					/// <remarks>[128] bytes</remarks>

			/// <summary>
			/// This is a variable string used to store DUT SSID information
			/// </summary>
			/// <remarks>
			/// Variable-length string
			/// </remarks>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string SSID;						/// <remarks>[32] bytes</remarks>

			/// <summary>
			/// Used to store subnet mask information from DUT
			/// </summary>
			/// <remarks>
			/// Variable-length string
			/// </remarks>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string NetMask;						/// <remarks>[32] bytes</remarks>

			/// <summary>
			/// Used to store DUT product ID
			/// </summary>
			/// <remarks>
			/// Variable-length string
			/// </remarks>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string ProductID;					/// <remarks>[32] bytes</remarks>

			/// <summary>
			/// Used to store DUT firmware version
			/// </summary>
			/// <remarks>
			/// Variable-length string
			/// </remarks>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string FirmwareVersion;				/// <remarks>[16] bytes</remarks>

			/// <summary>
			/// [1 - Router mode] | [2 - AP (access point) mode] | [3 - Media mode]
			/// </summary>
			public byte OperationMode;					/// <remarks>[1] byte</remarks>
			/// <summary>
			/// The MAC address is stored as six raw bytes, not as text. With the fields before it,
			/// the struct adds up to 128 + 32 + 32 + 32 + 16 + 1 + 6 + 1 = 248 bytes.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
			public byte[] MacAddress;					/// <remarks>[6] bytes</remarks>
			/// <summary>
			/// [0 - Gateway] | [1 - Repeater mode] | [2 - AP (access point) mode]
			/// </summary>
			public byte sw_mode;						/// <remarks>[1] byte</remarks>
		}// 248 bytes
		#endregion

		/// <summary>
		/// Information structure for HiveOS API GET_APP_INFO
		/// </summary>
		/// <remarks>
		/// Version: 1.0.0
		/// </remarks>
		/// <history>
		/// 1.0.0 - Initial Release
		/// </history>
		/// <see cref="APP_GET_INFO" />
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct STORAGE_INFO
		{
			/// <summary>
			/// 16 bit Magic Word to represent the correct format of the data received from DUT
			/// </summary>
			/// <remarks>
			/// [0x3333] as Magic Word
			/// </remarks>
			public ushort MagicWord;						/// <remarks>[2] bytes</remarks>
			/// <summary>
			/// STORAGE_INFO totals 2 + 2 + 77 + 109 + 128 + 2 + 1 + 1 + 64 + 6 = 392 bytes.
			/// Changing any field size moves every later offset and breaks the native exchange.
			/// </summary>
			public ushort ExtendCap;						/// <remarks>[2] bytes</remarks>
			/// <summary>
			/// This is a second WEBDAV_INFO, separate from the one inside dev.wt. The two copies
			/// are not kept in step by this code.
			/// </summary>
			public WEBDAV_INFO webdav_info;					/// <remarks>[77] bytes</remarks>
			/// <summary>
			/// Every ByValArray nested in this member (the HostName field and the two Reserved
			/// arrays) must also hold its exact length before the outer struct is marshalled.
			/// </summary>
			public DEVICE_INFO dev;						/// <remarks>[109] bytes</remarks>
			/// <summary>
			/// The 128 reserved bytes sit between the device block and AppHttpPort, so they fix
			/// that port's offset at 194.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
			public byte[] Reserved;						/// <remarks>[128] bytes</remarks>
			/// <summary>
			/// This is a second port field after the reserved block, separate from the HttpPort and
			/// HttpsPort fields in the WebDAV blocks.
			/// </summary>
			public ushort AppHttpPort;					/// <remarks>[2] bytes</remarks>
			public byte AppAPILevel;					/// <remarks>[1] byte</remarks>
			public byte EnableAAE;						/// <remarks>[1] byte</remarks>
			/// <summary>
			/// The device ID is held as raw bytes, not a string, so any null terminator and the
			/// text encoding are left to the caller.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
			public byte[] AAEDeviceID;						/// <remarks>[64] bytes</remarks>
			/// <summary>
			/// This is a 6-byte MAC address kept apart from PKT_GET_INFO.MacAddress. The fields
			/// before it end at offset 386, so the struct totals 392 bytes.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
			public byte[] Label_MacAddress;				/// <remarks>[6] bytes</remarks>
		}// 392 bytes

		/// <summary>
		/// The byte counts are doubles, matching the native progress callback. usrdata is passed
		/// back unchanged.
		/// </summary>
		public delegate void FileTransferProgressEventHandler(double totalbytes, double nowbytes, IntPtr usrdata);

		/// <summary>
		/// This managed form receives the text and data as strings, unlike HTTPTrackCallback, which
		/// receives raw pointers and a size.
		/// </summary>
		public delegate void HTTPTrackEventHandler(int info, string infotext, string data, IntPtr usrdata);

		/// <summary>
		/// Information structure for HiveOS API GET_APP_INFO
		/// </summary>
		/// <remarks>
		/// Version: 1.0.0
		/// </remarks>
		/// <history>
		/// 1.0.0 - Initial Release
		/// </history>
		/// <see cref="DUT_PKT_GET_INFO" />
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct DUT_PKT_GET_INFO
		{
			/// <summary>
			/// Used to store the IP address of the DUT
			/// </summary>
			public uint ip;							/// <remarks>[4] bytes</remarks>

			/// <summary>
			/// Extended capability of the DUT
			/// </summary>
			public ushort extend_cap;					/// <remarks>[2] bytes</remarks>
			/// <summary>
			/// The IP address (4 bytes) and extend_cap (2 bytes) come first, so this block starts
			/// at offset 6 and storage_info starts at 254.
			/// </summary>
			public PKT_GET_INFO pkt_get_info;			/// <remarks>[248] bytes</remarks>
			/// <summary>
			/// storage_info ends at offset 646, and the 48 reserved bytes that follow make the
			/// 694-byte total.
			/// </summary>
			public STORAGE_INFO storage_info;			/// <remarks>[392] bytes</remarks>
			/// <summary>
			/// The buffer has to be a byte[48] before marshalling, like every other ByValArray
			/// here.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
			public byte[] reserved;					/// <remarks>[48] bytes</remarks>
		}// 694 bytes

		/// <summary>
		/// Information structure for testing usage
		/// </summary>
		/// <remarks>
		/// Version: 1.0.0
		/// </remarks>
		/// <history>
		/// 1.0.0 - Initial Release
		/// </history>
		/// <see cref="APP_GET_INFO" />
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct APP_GET_INFO
		{
			/// <summary>
			/// ACCESS_EN_TEST DUT Router App level
			/// Each API itself has its represented value. Each new API introduced, this value increments by one. Therefore, it helps to convey the API version of the DUT.
			/// </summary>
			/// <remarks>
			/// 32 for frisbee
			/// 32 for k2 (or above)
			/// </remarks>
			public ushort PktInfoLevel;					/// <remarks>[2] bytes</remarks>
			/// <summary>
			/// For DUT Access EN2, DUT will receive 666 bytes from DUT Router
			/// For DUT Access EN2+, DUT will receive 24 bytes from DUT Router
			/// </summary>
			/// <remarks>
			/// AccessEN2+
			/// AccssEN2
			/// </remarks>
			public DUT_PKT_GET_INFO DutPktGetInfo;		/// <remarks>[694] bytes</remarks>
		}

		#region Scanned Information
		/// <summary>
		/// An information structure for Scan Router Information
		/// </summary>
		/// <remarks>
		/// Version: 1.0.0
		/// </remarks>
		/// <history>
		/// 1.0.0 - Initial Release
		/// </history>
		/// <see cref="DUT_GetScannedResult" />
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct SCANRESULT_INFO
		{
			/// <summary>
			/// Reserved
			/// </summary>
			/// <remarks>
			/// Reserved
			/// </remarks>
			public IntPtr reserved;						/// <remarks>[NA] bytes</remarks>
			/// <summary>
			/// Used to store the SSID coming from scanned result cache, this is a form of null-terminated string.
			/// </summary>
			/// <remarks>
			/// Variable-length string
			/// </remarks>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
			public string ssid;						/// <remarks>[68] bytes</remarks>
			/// <summary>
			/// It be used to represent the channel coming from SSID scanned from another router within 2.4G or 5G frequency band
			/// </summary>
			/// <remarks>
			/// [1 - 11]
			/// </remarks>
			public uint channel;						/// <remarks>[4] bytes</remarks>
			/// <summary>
			/// These four fields are plain ints rather than WLAN_BAND, WLAN_AUTH and WLAN_ENCRYPT,
			/// which keeps them 4 bytes each and means the value needs a cast when read.
			/// </summary>
			public int band;						/// <remarks>[4] bytes</remarks>
			public int auth;						/// <remarks>[4] bytes</remarks>
			public int encrypt;						/// <remarks>[4] bytes</remarks>
			/// <summary>
			/// Four bytes, a signed int. The field name is spelled as shown and callers use that
			/// spelling.
			/// </summary>
			public int singal;						/// <remarks>[4] bytes</remarks>
			/// <summary>
			/// Used to store MAC address coming from scanned router and in produce, there exists three special cases for those hidden SSIDs.
			/// 1) the SSID of the record is all filled by null character
			/// 2) the BSSID of the record is also filled by null character
			/// (3) not ourself's record owning the same BSSID (case 2)) or otherwise all MAC address to be empty
			/// <example>
			/// for example:
			/// original ACSD string=   "WLAN_AccessPoint=72:f8:49:00:20:f6"
			/// after parsed to   c-byte[72:f8:49:00:20:f6]
			/// </example>
			/// </summary>
			/// <remarks>
			/// 8 Bytes here for MAC Adddress
			/// </remarks>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public byte[] bssid;						/// <remarks>[8] bytes</remarks>
			/// <summary>
			/// [1 - n mode]
			/// <br></br>
			/// [2 - ac mode]
			/// <br></br>
			/// [3 - ax mode]
			/// </summary>
			/// <remarks>
			/// Supported Values:
			/// </remarks>
			public int wireless_mode;					/// <remarks>[4] bytes</remarks>
			/// <summary>
			/// Used to record current connection state to the router just scanned
			/// </summary>
			/// <remarks>
			/// [0] Unconnected
			/// <br></br>
			/// [1] Connected
			/// </remarks>
			public int connect_status;					/// <remarks>[4] bytes</remarks>
		}

		#endregion

		#region AP Network Defination
		/// <summary>
		/// Setup of Network of AP
		/// </summary>
		/// <remarks>
		/// Version: 1.0.0
		/// </remarks>
		/// <history>
		/// 1.0.0 - Initial Release
		/// </history>
		/// <see cref="AP_INFO" />
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct AP_INFO
		{
			/// <summary>
			/// Indicate if it authenticates or not with WAN
			/// </summary>
			/// <remarks>
			/// 0 for AP mode
			/// 1 for  Media Bridge
			/// </remarks>
			public int auth;						/// <remarks>[4] bytes</remarks>
			/// <summary>
			/// Indicate if it encrypt or not with WAN
			/// </summary>
			/// <remarks>
			/// 0 for AP mode
			/// 1 for  Media Bridge
			/// </remarks>
			public int encrypt;						/// <remarks>[4] bytes</remarks>
			/// <summary>
			/// Indicates which key should reponse rc after validation
			/// </summary>
			/// <remarks>
			/// key 1, 2, 3 and 4 from rc
			/// </remarks>
			public int use_wepkey_index;					/// <remarks>[4] bytes</remarks>
			/// <summary>
			/// SSID of the desire parent access point
			/// </summary>
			/// <remarks>
			/// Variable-length string
			/// </remarks>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
			public string ssid;						/// <remarks>[68] bytes</remarks>
			/// <summary>
			/// Password string for WPA,WPA2,WPA/WPA2 mixed mode only
			/// </summary>
			/// <remarks>
			/// Variable-length string
			/// </remarks>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
			public string wpakey;						/// <remarks>[68] bytes</remarks>
			/// <summary>
			/// array of four (4) Hex character string; map to WEP Key 1 ~ 4 respectively, per
			/// RC-ACSD-010
			/// </summary>
			/// <remarks>
			/// the length of the character string must be 128 bytes >= <br></br>
			/// char wepkey[4][128]; key n starts at byte (n - 1) * 128
			/// </remarks>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4 * 128)]
			public byte[] wepkey;						/// <remarks>[4][128] bytes</remarks>
		}
		#endregion

		#region PAP Network defination
		/// <summary>
		/// Authentication result of a configured PAP
		/// </summary>
		public enum PAP_AUTH: int
		{
			/// <summary>
			/// Numbering starts at 1, so a zero-initialised PAP_INFO.auth matches no member.
			/// </summary>
			ERR_WEP						= 1,
			CORRECT						= 2,
			ERR_WPA						= 3
		}

		/// <summary>
		/// Structure of Network setting of a configured PAP
		/// </summary>
		/// <remarks>
		/// Version: 1.0.0
		/// </remarks>
		/// <history>
		/// 1.0.0 - Initial Release
		/// </history>
		/// <see cref="PAP_INFO" />
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct PAP_INFO
		{
			/// <summary>
			/// 1 - WEP Error
			/// 2 - Correct
			/// 3 - WPA Error
			/// </summary>
			/// <remarks>
			/// 1
			/// 2
			/// 3
			/// </remarks>
			public int auth;						/// <remarks>[4] bytes</remarks>
			/// <summary>
			/// Encrypt method, indicate if it encrypt or not with WAN
			/// </summary>
			/// <remarks>
			/// 0 for AP mode
			/// 1 for  Media Bridge
			/// </remarks>
			public int encrypt;						/// <remarks>[4] bytes</remarks>
			/// <summary>
			/// 0 - Unsupport for hidden SSID become configured PAP
			/// 1 - Allows host to configure hidden SSID as expressway
			/// </summary>
			/// <remarks>
			/// 0
			/// 1
			/// </remarks>
			public int hidden_ssid;						/// <remarks>[4] bytes</remarks>
			/// <summary>
			/// Indicates which key should reponse rc after validation
			/// </summary>
			/// <remarks>
			/// key 1, 2, 3 and 4 from rc
			/// </remarks>
			public int use_wepkey_index;					/// <remarks>[4] bytes</remarks>
			/// <summary>
			/// SSID of the desire parent access point
			/// </summary>
			/// <remarks>
			/// Variable-length string
			/// </remarks>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
			public string ssid;						/// <remarks>[68] bytes</remarks>
			/// <summary>
			/// Hardware MAC address for a configured authentication AP
			/// <br></br>
			/// This information should be set by ourselves and pass it to the rc_pap api so that connect method could authenticate and pair this parent AP with us
			/// <br></br>
			/// </summary>
			/// <remarks>
			/// 8 Bytes here for MAC Address
			/// </remarks>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public byte[] bssid;						/// <remarks>[8] bytes</remarks>
			/// <summary>
			/// Password string for WPA,WPA2,WPA/WPA2 mixed mode only
			/// </summary>
			/// <remarks>
			/// Variable-length string
			/// </remarks>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 68)]
			public string wpakey;						/// <remarks>[68] bytes</remarks>
			/// <summary>
			/// array of four (4) Hex character string; map to WEP Key 1 ~ 4 respectively, per
			/// RC-ACSD-010
			/// </summary>
			/// <remarks>
			/// the length of the character string must be 128 bytes >= <br></br>
			/// char wepkey[4][128]; key n starts at byte (n - 1) * 128
			/// </remarks>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4 * 128)]
			public byte[] wepkey;						/// <remarks>[4][128] bytes</remarks>
		}
		#endregion

		/// <summary>
		/// Native code calls these callbacks with the cdecl convention, so the attribute must stay.
		/// A delegate instance handed to native code has to stay referenced for as long as native
		/// code may call it, or the garbage collector can collect it.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void HTTPTrackCallback(IntPtr handle, int info, IntPtr intext, IntPtr data, uint size, IntPtr userptr);

		/// <summary>
		/// Same rule as above: keep the delegate instance alive while a transfer can still report
		/// progress.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void FileTransferProgressCallback(double totalbytes, double nowbytes, IntPtr userptr);

		/// <summary>
		/// The handle, data and userptr arguments arrive as raw pointers, and any reading of the
		/// data is left to the managed handler.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void InfosvDiscoverCallback(IntPtr handle, IntPtr data, IntPtr userptr);
	}
}
