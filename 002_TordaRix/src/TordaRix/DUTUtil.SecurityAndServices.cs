/*
 * Exposes device operations on the handle hDUT as thin wrappers over NativeMethods calls, and each
 * returns the native status code unchanged. Most getters use a two-pass exchange. A first call
 * with a zero pointer and zero capacity reports the needed size in retBufferSize. Then an
 * unmanaged buffer of that size is allocated, zeroed, filled by a second call, read as an ANSI
 * string and freed in a finally block. Setters and commands pass string arguments as char arrays
 * and return the native result directly. RT_getModelname instead makes one call into a fixed-size
 * buffer.
 */
using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TordaRix
{
	public partial class DUTUtil
	{
		/// <summary>
		/// Returns the filter's enable flag and its rules as JSON using the two-pass size query.
		/// Both calls receive enable by reference, so after a successful sizing pass the caller
		/// sees the value left by the second call. If the sizing call returns nonzero, that code is
		/// returned at once and retRuleForJson keeps whatever the caller passed in.
		/// </summary>
		public int RT_getAiProtectionFilter(ref UInt32 enable, ref string retRuleForJson)
		{
			// Set by the sizing call and used to size the allocation. The second call may rewrite
			// it, but it is not read afterwards.
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			// The buffer arguments are a zero pointer and zero capacity, so this call only
			// supplies retBufferSize and a status.
			ret = NativeMethods.DUT_RT_GetAiProtectionFilter(hDUT, ref enable, (IntPtr)0, 0, ref retBufferSize);
			// A nonzero status ends the method before anything is allocated, so no memory needs
			// freeing on this path.
			if (ret != 0)
				return ret;

			// Example: a reported size of 512 allocates 512 bytes, and 512 is passed as the
			// capacity to the second call.
			allocMemSize = (Int32)retBufferSize;

			// AllocHGlobal memory is not tracked by the garbage collector, so the finally block
			// below must release it even if the native call or marshaling throws.
			IntPtr pClrRetRuleForJson = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				// Zero-filling makes any bytes the native call leaves untouched read as NUL.
				// PtrToStringAnsi then stops at the end of the written text instead of running
				// into leftover heap contents.
				RtlZeroMemory(pClrRetRuleForJson, allocMemSize);

				ret = NativeMethods.DUT_RT_GetAiProtectionFilter(hDUT, ref enable, pClrRetRuleForJson, (UInt32)allocMemSize, ref retBufferSize);
				// The string is read whatever status the second call returns, so callers should
				// check the returned code first. PtrToStringAnsi copies the bytes up to the first
				// NUL into a managed string, which stays valid after the buffer is freed.
				retRuleForJson = Marshal.PtrToStringAnsi(pClrRetRuleForJson);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetRuleForJson);
			}

			// This is the status of the second call. The first call's status only matters when it
			// is nonzero.
			return ret;
		}

		/// <summary>
		/// Sends the flag and the JSON rule text in one call. ruleForJson must not be null, because
		/// ToCharArray is called on it before the native call is reached.
		/// </summary>
		public int RT_setAiProtectionFilter(UInt32 enable, string ruleForJson)
		{
			return NativeMethods.DUT_RT_SetAiProtectionFilter(hDUT, enable, ruleForJson.ToCharArray());
		}

		/// <summary>
		/// Same two-pass pattern with no input beyond the handle. retJsonBuffer is assigned only
		/// when the sizing call returns 0.
		/// </summary>
		public int RT_getTrafficAnalyze(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetTrafficAnalyze(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetTrafficAnalyze(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// client_mac, dura and timestamp are query inputs. They are passed identically to both
		/// passes, so the second request matches the one that was sized.
		/// </summary>
		public int RT_getTrafficStatistic(string client_mac, UInt32 dura, UInt32 timestamp, ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			// Each call converts client_mac to a fresh char array. A null client_mac throws
			// NullReferenceException here, before any unmanaged memory is allocated.
			ret = NativeMethods.DUT_RT_GetTrafficStatistic(hDUT, client_mac.ToCharArray(), dura, timestamp, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				// The capacity passed here is the size reported by the sizing pass above. If the
				// data grew in between, the output is limited by the native side's handling of
				// that capacity.
				ret = NativeMethods.DUT_RT_GetTrafficStatistic(hDUT, client_mac.ToCharArray(), dura, timestamp, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// Reads the setting data as JSON with the same sizing-then-filling sequence.
		/// </summary>
		public int RT_getXSetting(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetXSetting(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetXSetting(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// Skips the size query. It reads the model name in a single call into a fixed 36-byte
		/// buffer.
		/// </summary>
		public int RT_getModelname(ref string retModelname)
		{
			Int32 ret = -1;
			Int32 allocMemSize = 36;

			IntPtr pClrRetModelname = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetModelname, allocMemSize);

				// Only 32 of the 36 bytes are offered as capacity. If the native side keeps within
				// that limit, at least the last 4 zeroed bytes stay NUL, so PtrToStringAnsi always
				// finds a terminator. Example: a full 32-byte name leaves bytes 32 to 35 as zero.
				ret = NativeMethods.DUT_RT_GetModelname(hDUT, pClrRetModelname, (UInt32)(allocMemSize - 4));
				// Read without checking ret. If nothing was written, the zeroed buffer yields an
				// empty string.
				retModelname = Marshal.PtrToStringAnsi(pClrRetModelname);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetModelname);
			}

			return ret;
		}

		/// <summary>
		/// Command with no payload or output; only the native status comes back.
		/// </summary>
		public int RT_enableXSetting()
		{
			return NativeMethods.DUT_RT_EnableXSetting(hDUT);
		}

		/// <summary>
		/// items selects what to read and is sent unchanged on both passes. A null items throws
		/// before the first native call.
		/// </summary>
		public int RT_getNVRAM(string items, ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetNVRAM(hDUT, items.ToCharArray(), (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetNVRAM(hDUT, items.ToCharArray(), pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// Writes settings given as JSON. actionMode and prepare_services are passed through
		/// unchanged. Both strings must be non-null, because ToCharArray is called on each before
		/// the call.
		/// </summary>
		public int RT_setNVRAM(string jsonBuffer, string actionMode, UInt32 prepare_services)
		{
			return NativeMethods.DUT_RT_SetNVRAM(hDUT, jsonBuffer.ToCharArray(), actionMode.ToCharArray(), prepare_services);
		}

		/// <summary>
		/// Two-pass read of the link status as JSON. On a nonzero sizing status, retJsonBuffer is
		/// left untouched.
		/// </summary>
		public int RT_linkInternetStatus(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_LinkInternetStatus(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_LinkInternetStatus(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// Returns the check result as a number through retBriveriaModel in one call.
		/// RT_checkBriveriaModel2Json returns it as JSON text through the two-pass pattern instead.
		/// </summary>
		public int RT_checkBriveriaModel(ref UInt32 retBriveriaModel)
		{
			return NativeMethods.DUT_RT_CheckBriveriaModel(hDUT, ref retBriveriaModel);
		}

		public int RT_checkBriveriaModel2Json(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_CheckBriveriaModel2Json(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_CheckBriveriaModel2Json(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// Two-pass read of the support data as JSON. The allocation is exactly the size the first
		/// call reports.
		/// </summary>
		public int RT_getRCSupport(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetRCSupport(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetRCSupport(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// Reads the setting as JSON. RT_setHttpWANAccess below writes a JSON string back through a
		/// single call.
		/// </summary>
		public int RT_getHttpWANAccess(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetHttpWANAccess(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetHttpWANAccess(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// jsonBuffer must be non-null; its char array copy is the only payload.
		/// </summary>
		public int RT_setHttpWANAccess(string jsonBuffer)
		{
			return NativeMethods.DUT_RT_SetHttpWANAccess(hDUT, jsonBuffer.ToCharArray());
		}

		/// <summary>
		/// Two-pass read of the lease list. The list's length is what decides the buffer size, so
		/// no fixed limit applies here.
		/// </summary>
		public int RT_dhcpLeaseList(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_DHCPLeaseList(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_DHCPLeaseList(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// Client list read with the same two-pass sequence. The first pass is needed because the
		/// list size is only known to the native side.
		/// </summary>
		public int RT_bwdpi_ClientList(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_BWDPI_ClientList(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_BWDPI_ClientList(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// Single-call getters like this one write straight into the caller's enable variable, and
		/// no unmanaged buffer is involved.
		/// </summary>
		public int RT_bwdpi_Status(ref UInt32 enable)
		{
			return NativeMethods.DUT_RT_BWDPI_Status(hDUT, ref enable);
		}

		public int RT_getBandwidthMonitorMode(ref UInt32 enable)
		{
			return NativeMethods.DUT_RT_GetBandwidthMonitorMode(hDUT, ref enable);
		}

		/// <summary>
		/// Passes the flag value unchanged; this code does not check its range.
		/// </summary>
		public int RT_setBandwidthMonitorMode(UInt32 enable)
		{
			return NativeMethods.DUT_RT_SetBandwidthMonitorMode(hDUT, enable);
		}

		/// <summary>
		/// Two-pass read of the monitor data as JSON.
		/// </summary>
		public int RT_getBandwidthMonitor(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetBandwidthMonitor(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetBandwidthMonitor(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// Two-pass read of the notification list as JSON.
		/// </summary>
		public int RT_getNotification(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetNotification(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetNotification(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// event_id and timestamp are both passed as strings and must be non-null. A null value
		/// throws before the native call.
		/// </summary>
		public int RT_delNotification(string event_id, string timestamp)
		{
			return NativeMethods.DUT_RT_DelNotification(hDUT, event_id.ToCharArray(), timestamp.ToCharArray());
		}

		/// <summary>
		/// Same event_id and timestamp inputs as the delete call, plus a status value passed
		/// through unchanged.
		/// </summary>
		public int RT_setNotificationStatus(string event_id, string timestamp, UInt32 status)
		{
			return NativeMethods.DUT_RT_SetNotificationStatus(hDUT, event_id.ToCharArray(), timestamp.ToCharArray(), status);
		}

		/// <summary>
		/// type is sent on both passes so the sized and filled requests match.
		/// RT_clearVPNClientList, RT_delVPNClient and RT_activateVPNClient also take a type, and
		/// the last two add an index.
		/// </summary>
		public int RT_getVPNClientList(UInt32 type, ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetVPNClientList(hDUT, type, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetVPNClientList(hDUT, type, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		public int RT_clearVPNClientList(UInt32 type)
		{
			return NativeMethods.DUT_RT_ClearVPNClientList(hDUT, type);
		}

		public int RT_addVPNClient(string jsonBuffer)
		{
			return NativeMethods.DUT_RT_AddVPNClient(hDUT, jsonBuffer.ToCharArray());
		}

		public int RT_delVPNClient(UInt32 type, UInt32 index)
		{
			return NativeMethods.DUT_RT_DelVPNClient(hDUT, type, index);
		}

		public int RT_activateVPNClient(UInt32 type, UInt32 index)
		{
			return NativeMethods.DUT_RT_ActivateVPNClient(hDUT, type, index);
		}

		/// <summary>
		/// Unlike activation, this takes no type or index, only the handle.
		/// </summary>
		public int RT_deactivateVPNClient()
		{
			return NativeMethods.DUT_RT_DeactivateVPNClient(hDUT);
		}

		/// <summary>
		/// index and filename are forwarded unchanged. filename must be non-null because it is
		/// converted with ToCharArray.
		/// </summary>
		public int RT_uploadOpenVPNProfile(UInt32 index, string filename)
		{
			return NativeMethods.DUT_RT_UploadOpenVPNProfile(hDUT, index, filename.ToCharArray());
		}

		/// <summary>
		/// Two-pass read of the rate data as JSON.
		/// </summary>
		public int RT_PLC_getPhyRate(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_PLC_GetPhyRate(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_PLC_GetPhyRate(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// Two-pass read of USB information. RT_usbEject takes a node string as its only argument.
		/// </summary>
		public int RT_usbInfo(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_USBInfo(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_USBInfo(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// node must be non-null; it is passed as a char array copy.
		/// </summary>
		public int RT_usbEject(string node)
		{
			return NativeMethods.DUT_RT_USBEject(hDUT, node.ToCharArray());
		}

		/// <summary>
		/// Returns its result as JSON text through the two-pass pattern, not as a flag.
		/// </summary>
		public int RT_usbIsExist(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_USBIsExist(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_USBIsExist(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		public int RT_enableDownloadMaster(UInt32 enable)
		{
			return NativeMethods.DUT_RT_EnableDownloadMaster(hDUT, enable);
		}

		/// <summary>
		/// mac_address is passed as a char array copy and must be non-null.
		/// </summary>
		public int RT_wol(string mac_address)
		{
			return NativeMethods.DUT_RT_WOL(hDUT, mac_address.ToCharArray());
		}

		/// <summary>
		/// Issued separately from RT_getAPList, which reads the list through the two-pass pattern.
		/// This class imposes no order between the two calls.
		/// </summary>
		public int RT_startAPList()
		{
			return NativeMethods.DUT_RT_StartAPList(hDUT);
		}

		public int RT_getAPList(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetAPList(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetAPList(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// First of three read/write pairs for MAC filtering: mode, list and filter. Each getter
		/// returns JSON through two passes, and each setter sends JSON in one call.
		/// </summary>
		public int RT_getMacFilterMode(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetMacFilterMode(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetMacFilterMode(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// A null jsonBuffer throws here. Unlike RT_setManuallyAssignIP and RT_setPortForward, this
		/// setter does not forward null.
		/// </summary>
		public int RT_setMacFilterMode(string jsonBuffer)
		{
			return NativeMethods.DUT_RT_SetMacFilterMode(hDUT, jsonBuffer.ToCharArray());
		}

		public int RT_getMacFilterList(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetMacFilterList(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetMacFilterList(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		public int RT_setMacFilterList(string jsonBuffer)
		{
			return NativeMethods.DUT_RT_SetMacFilterList(hDUT, jsonBuffer.ToCharArray());
		}

		public int RT_getMacFilter(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetMacFilter(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetMacFilter(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		public int RT_setMacFilter(string jsonBuffer)
		{
			return NativeMethods.DUT_RT_SetMacFilter(hDUT, jsonBuffer.ToCharArray());
		}

		/// <summary>
		/// DFS uses a numeric flag through a single by-reference call, not a JSON buffer.
		/// </summary>
		public int RT_getWirelessDFS(ref UInt32 enable)
		{
			return NativeMethods.DUT_RT_GetWirelessDFS(hDUT, ref enable);
		}

		public int RT_setWirelessDFS(UInt32 enable)
		{
			return NativeMethods.DUT_RT_SetWirelessDFS(hDUT, enable);
		}

		/// <summary>
		/// Two-pass read of the repeater configuration as JSON.
		/// </summary>
		public int RT_getRepeaterConfig(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetRepeaterConfig(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetRepeaterConfig(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// Two-pass read of the link rates as JSON.
		/// </summary>
		public int RT_getWirelessLinkRate(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetWirelessLinkRate(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetWirelessLinkRate(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// Two-pass read of the report as JSON. On a nonzero sizing status, retJsonBuffer is not
		/// assigned.
		/// </summary>
		public int RT_getAiProtectionIPSReport(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetAiProtectionIPSReport(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetAiProtectionIPSReport(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// Same shape as RT_getAiProtectionFilter: enable is written by both calls, and the JSON
		/// arrives through the sized buffer.
		/// </summary>
		public int RT_getManuallyAssignIP(ref UInt32 enable, ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetManuallyAssignIP(hDUT, ref enable, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetManuallyAssignIP(hDUT, ref enable, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// Unlike most setters, a null jsonBuffer is accepted and forwarded as null to the native
		/// call instead of throwing. Any non-null string is converted with ToCharArray.
		/// </summary>
		public int RT_setManuallyAssignIP(UInt32 enable, string jsonBuffer)
		{
			Int32 ret = -1;
			if (jsonBuffer == null)
			{
				ret = NativeMethods.DUT_RT_SetManuallyAssignIP(hDUT, enable, null);
			}
			else
			{
				ret = NativeMethods.DUT_RT_SetManuallyAssignIP(hDUT, enable, jsonBuffer.ToCharArray());
			}
			return ret;
		}

		/// <summary>
		/// Returns the enable flag and the rule JSON together. enable is updated by both passes,
		/// and the rule text only after a successful sizing call.
		/// </summary>
		public int RT_getPortForward(ref UInt32 enable, ref string retRuleForJson)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetPortForward(hDUT, ref enable, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetRuleForJson = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetRuleForJson, allocMemSize);

				ret = NativeMethods.DUT_RT_GetPortForward(hDUT, ref enable, pClrRetRuleForJson, (UInt32)allocMemSize, ref retBufferSize);
				retRuleForJson = Marshal.PtrToStringAnsi(pClrRetRuleForJson);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetRuleForJson);
			}

			return ret;
		}

		/// <summary>
		/// Applies the same null handling as RT_setManuallyAssignIP: a null ruleForJson reaches the
		/// native call as null.
		/// </summary>
		public int RT_setPortForward(UInt32 enable, string ruleForJson)
		{
			Int32 ret = -1;
			if (ruleForJson == null)
			{
				ret = NativeMethods.DUT_RT_SetPortForward(hDUT, enable, null);
			}
			else
			{
				ret = NativeMethods.DUT_RT_SetPortForward(hDUT, enable, ruleForJson.ToCharArray());
			}
			return ret;
		}

		/// <summary>
		/// arg_json is an input sent unchanged on both passes. It must be non-null, since
		/// ToCharArray runs before the first call.
		/// </summary>
		public int RT_getTimeZone(string arg_json, ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetTimeZone(hDUT, arg_json.ToCharArray(), (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetTimeZone(hDUT, arg_json.ToCharArray(), pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		/// <summary>
		/// Reads the time zone information through two passes. RT_setTimeZoneInfo below writes JSON
		/// back in one call.
		/// </summary>
		public int RT_getTimeZoneInfo(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetTimeZoneInfo(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetTimeZoneInfo(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		public int RT_setTimeZoneInfo(string jsonBuffer)
		{
			return NativeMethods.DUT_RT_SetTimeZoneInfo(hDUT, jsonBuffer.ToCharArray());
		}

		/// <summary>
		/// Two-pass read of the setting as JSON. RT_setTelnet sends a JSON string back through a
		/// single call.
		/// </summary>
		public int RT_getTelnet(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetTelnet(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetTelnet(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}

		public int RT_setTelnet(string jsonBuffer)
		{
			return NativeMethods.DUT_RT_SetTelnet(hDUT, jsonBuffer.ToCharArray());
		}

		/// <summary>
		/// Two-pass read of the probe status. Like every buffered getter here, it frees its
		/// unmanaged buffer in finally before returning the second call's status.
		/// </summary>
		public int RT_getWifiProbeStatus(ref string retJsonBuffer)
		{
			UInt32 retBufferSize = 0;
			Int32 allocMemSize = 0;
			Int32 ret = -1;

			ret = NativeMethods.DUT_RT_GetWifiProbeStatus(hDUT, (IntPtr)0, 0, ref retBufferSize);
			if (ret != 0)
				return ret;

			allocMemSize = (Int32)retBufferSize;

			IntPtr pClrRetJsonBuffer = Marshal.AllocHGlobal(allocMemSize);
			try
			{
				RtlZeroMemory(pClrRetJsonBuffer, allocMemSize);

				ret = NativeMethods.DUT_RT_GetWifiProbeStatus(hDUT, pClrRetJsonBuffer, (UInt32)allocMemSize, ref retBufferSize);
				retJsonBuffer = Marshal.PtrToStringAnsi(pClrRetJsonBuffer);
			}
			finally
			{
				Marshal.FreeHGlobal(pClrRetJsonBuffer);
			}

			return ret;
		}
	}
}
