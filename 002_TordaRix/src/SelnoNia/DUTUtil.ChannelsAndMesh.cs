/*
 * Forwards settings and queries for one device handle, hDUT, to native functions and hands each
 * native int status back unchanged, with 0 treated as success wherever the code branches on it.
 * Setters pass strings and integers straight through. Getters return JSON text through a ref
 * string in one of two ways. Fixed-size getters allocate a preset unmanaged buffer and make one
 * native call. Two-pass getters first ask the native side for the needed length with a null
 * buffer, then allocate exactly that many bytes and call again; every buffer is zeroed before the
 * call and freed in a finally block.
 */
using System;
using System.Runtime.InteropServices;

namespace SelnoNia
{
    partial class DUTUtil
    {
        /// <summary>
        /// Pure pass-through: the MAC string and state value reach the native call unchanged, and
        /// its status is the only result.
        /// </summary>
        public int RT_setQoSServiceROGFirst(string clientMac, UInt32 state)
        {
            return NativeMethods.DUT_RT_SetQoSServiceROGFirst(hDUT, clientMac, state);
        }

        /// <summary>
        /// Fixed-size getter: the buffer is sized by the shared SMARTSYNC_PATHNAME_MAXLEN constant
        /// instead of being queried from the native side first, so anything the native side cannot
        /// fit in that length is not recovered here.
        /// </summary>
        public int RT_getQoSROGFirstRuleList(ref string retJsonBuffer)
        {
            // Receives the byte count the native side reports, but this method never reads it; the
            // returned string is found by scanning for the first zero byte instead.
            UInt32 recvLen = 0;
            int bufferLen = SMARTSYNC_PATHNAME_MAXLEN;
            int result = -1;
            // Allocation happens before the try block, so if AllocHGlobal throws
            // OutOfMemoryException the finally block never runs with an unallocated pointer.
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                // Zeroing the whole buffer means that if the native call writes nothing, the first
                // byte is zero and PtrToStringAnsi yields an empty string rather than reading
                // leftover heap bytes.
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_RT_GetQoSROGFirstRuleList(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                // The string is read whatever result holds, so on a nonzero status the caller
                // still gets whatever text is in the buffer (often empty) and must check the
                // return value before trusting it.
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                // Freeing in finally releases the unmanaged block even if the native call or
                // string conversion throws.
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Same single-call pattern as RT_getQoSROGFirstRuleList, with a fixed 1024-byte buffer.
        /// </summary>
        public int RT_getWirelessCtrlChannel(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 1024;
            int result = -1;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_RT_GetWirelessCtrlChannel(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Same single-call pattern with a 2048-byte buffer; band is forwarded unchanged as an
        /// extra native argument ahead of the buffer.
        /// </summary>
        public int RT_getChannelSpecListBCM(UInt32 band, ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 2048;
            int result = -1;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_RT_GetChannelSpecListBCM(hDUT, band, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Same as RT_getChannelSpecListBCM but without a band argument, so the native side picks
        /// what to report.
        /// </summary>
        public int RT_getChannelSpec(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 2048;
            int result = -1;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_RT_GetChannelSpec(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Takes the channel spec as a caller-built string and forwards it with band; no format
        /// check is done on the managed side.
        /// </summary>
        public int RT_setChannelSpec(UInt32 band, string chanspec)
        {
            return NativeMethods.DUT_RT_SetChannelSpec(hDUT, band, chanspec);
        }

        /// <summary>
        /// Two-pass getter: the first native call only reports the needed length, the second fills
        /// a buffer of exactly that length. The remaining two-pass getters below repeat this
        /// sequence with their own native function.
        /// </summary>
        public int Hive_getNetworkTopology(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 0;
            int result = -1;

            // Check the size first.
            result = NativeMethods.DUT_Hive_GetNetworkTopology(hDUT, IntPtr.Zero, 0, ref recvLen);
            // A nonzero status from the size query ends the method at once: nothing is allocated
            // and retJsonBuffer keeps the value the caller passed in.
            if (result != 0)
            {
                return result;
            }

            // Allocate the memory that can fit the whole content.
            bufferLen = (Int32)recvLen;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                // recvLen is overwritten by this call but not checked against bufferLen, so if the
                // data grew between the two calls the second status alone tells the caller whether
                // it fit.
                result = NativeMethods.DUT_Hive_GetNetworkTopology(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                // Unlike the early return above, this assignment happens even when the second call
                // fails.
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Same two-pass sequence as Hive_getNetworkTopology, reading the group id JSON.
        /// </summary>
        public int Hive_getGroupId(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 0;
            int result = -1;

            // Check the size first.
            result = NativeMethods.DUT_Hive_GetGroupId(hDUT, IntPtr.Zero, 0, ref recvLen);
            if (result != 0)
            {
                return result;
            }

            // Allocate the memory that can fit the whole content.
            bufferLen = (Int32)recvLen;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_Hive_GetGroupId(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Forwards the caller's JSON text unchanged; any parsing or validation happens on the
        /// native side.
        /// </summary>
        public int Hive_setGroupId(String jsonBuffer)
        {
            return NativeMethods.DUT_Hive_SetGroupId(hDUT, jsonBuffer);
        }

        /// <summary>
        /// Same two-pass sequence as Hive_getNetworkTopology, for the client list.
        /// </summary>
        public int Hive_getClientList(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 0;
            int result = -1;

            // Check the size first.
            result = NativeMethods.DUT_Hive_GetClientList(hDUT, IntPtr.Zero, 0, ref recvLen);
            if (result != 0)
            {
                return result;
            }

            // Allocate the memory that can fit the whole content.
            bufferLen = (Int32)recvLen;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_Hive_GetClientList(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Same two-pass sequence as Hive_getNetworkTopology, for device aliases.
        /// </summary>
        public int Hive_getDeviceAlias(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 0;
            int result = -1;

            // Check the size first.
            result = NativeMethods.DUT_Hive_GetDeviceAlias(hDUT, IntPtr.Zero, 0, ref recvLen);
            if (result != 0)
            {
                return result;
            }

            // Allocate the memory that can fit the whole content.
            bufferLen = (Int32)recvLen;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_Hive_GetDeviceAlias(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Forwards alias JSON unchanged and returns the native status.
        /// </summary>
        public int Hive_setDeviceAlias(String jsonBuffer)
        {
            return NativeMethods.DUT_Hive_SetDeviceAlias(hDUT, jsonBuffer);
        }

        /// <summary>
        /// Same two-pass sequence as Hive_getNetworkTopology, for WAN port data.
        /// </summary>
        public int Hive_getWanPort(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 0;
            int result = -1;

            // Check the size first.
            result = NativeMethods.DUT_Hive_GetWanPort(hDUT, IntPtr.Zero, 0, ref recvLen);
            if (result != 0)
            {
                return result;
            }

            // Allocate the memory that can fit the whole content.
            bufferLen = (Int32)recvLen;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_Hive_GetWanPort(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Forwards WAN port JSON unchanged and returns the native status.
        /// </summary>
        public int Hive_setWanPort(String jsonBuffer)
        {
            return NativeMethods.DUT_Hive_SetWanPort(hDUT, jsonBuffer);
        }


        /// <summary>
        /// Same two-pass sequence as Hive_getNetworkTopology, for user place data.
        /// </summary>
        public int Hive_getUserPlace(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 0;
            int result = -1;

            // Check the size first.
            result = NativeMethods.DUT_Hive_GetUserPlace(hDUT, IntPtr.Zero, 0, ref recvLen);
            if (result != 0)
            {
                return result;
            }

            // Allocate the memory that can fit the whole content.
            bufferLen = (Int32)recvLen;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_Hive_GetUserPlace(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Forwards user place JSON unchanged and returns the native status.
        /// </summary>
        public int Hive_setUserPlace(String jsonBuffer)
        {
            return NativeMethods.DUT_Hive_SetUserPlace(hDUT, jsonBuffer);
        }

        /// <summary>
        /// Takes no input and returns only the native status; no text comes back from this call.
        /// </summary>
        public int Hive_firmwareCheck()
        {
            return NativeMethods.DUT_Hive_FirmwareCheck(hDUT);
        }

        /// <summary>
        /// Same two-pass sequence as Hive_getNetworkTopology, returning firmware check status text.
        /// </summary>
        public int Hive_firmwareCheckStatus(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 0;
            int result = -1;

            // Check the size first.
            result = NativeMethods.DUT_Hive_FirmwareCheckStatus(hDUT, IntPtr.Zero, 0, ref recvLen);
            if (result != 0)
            {
                return result;
            }

            // Allocate the memory that can fit the whole content.
            bufferLen = (Int32)recvLen;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_Hive_FirmwareCheckStatus(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Takes no input and returns only the native status; no text comes back from this call.
        /// </summary>
        public int Hive_firmwareUpgrade()
        {
            return NativeMethods.DUT_Hive_FirmwareUpgrade(hDUT);
        }

        /// <summary>
        /// Same two-pass sequence as Hive_getNetworkTopology, returning firmware upgrade status
        /// text.
        /// </summary>
        public int Hive_firmwareUpgradeStatus(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 0;
            int result = -1;

            // Check the size first.
            result = NativeMethods.DUT_Hive_FirmwareUpgradeStatus(hDUT, IntPtr.Zero, 0, ref recvLen);
            if (result != 0)
            {
                return result;
            }

            // Allocate the memory that can fit the whole content.
            bufferLen = (Int32)recvLen;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_Hive_FirmwareUpgradeStatus(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Same two-pass sequence as Hive_getNetworkTopology, for wireless clients reported by a
        /// node.
        /// </summary>
        public int Hive_getWirelessClientFromNode(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 0;
            int result = -1;

            // Check the size first.
            result = NativeMethods.DUT_Hive_GetWirelessClientFromNode(hDUT, IntPtr.Zero, 0, ref recvLen);
            if (result != 0)
            {
                return result;
            }

            // Allocate the memory that can fit the whole content.
            bufferLen = (Int32)recvLen;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_Hive_GetWirelessClientFromNode(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }
            return result;
        }

        /// <summary>
        /// The enable value is forwarded as a raw integer; what values are accepted is decided
        /// natively.
        /// </summary>
        public int Hive_guiAccessMechanism(UInt32 enable)
        {
            return NativeMethods.DUT_Hive_GUIAccessMechanism(hDUT, enable);
        }

        /// <summary>
        /// Forwards the MAC string unchanged and returns the native status.
        /// </summary>
        public int Hive_removeSlave(String mac)
        {
            return NativeMethods.DUT_Hive_RemoveSlave(hDUT, mac);
        }

        /// <summary>
        /// Same two-pass sequence as Hive_getNetworkTopology, for WAN status.
        /// </summary>
        public int Hive_getWanStatus(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 0;
            int result = -1;

            // Check the size first.
            result = NativeMethods.DUT_Hive_GetWanStatus(hDUT, IntPtr.Zero, 0, ref recvLen);
            if (result != 0)
            {
                return result;
            }

            // Allocate the memory that can fit the whole content.
            bufferLen = (Int32)recvLen;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_Hive_GetWanStatus(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Two-pass getter that also returns an integer flag: enable is passed by ref to both
        /// native calls, so it is written during the size query and again during the fill.
        /// </summary>
        public int Hive_getLedUserDefinition(ref uint enable, ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 0;
            int result = -1;

            // Check the size first.
            result = NativeMethods.DUT_Hive_GetLedUserDefinition(hDUT, ref enable, IntPtr.Zero, 0, ref recvLen);
            // On this early return, enable still holds whatever the size query wrote, while
            // retJsonBuffer is left untouched.
            if (result != 0)
            {
                return result;
            }

            // Allocate the memory that can fit the whole content.
            bufferLen = (Int32)recvLen;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_Hive_GetLedUserDefinition(hDUT, ref enable, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Both branches send the same arguments; a null jsonBuffer reaches the native call as null
        /// rather than as an empty string.
        /// </summary>
        public int Hive_setLedUserDefinition(uint enable, String jsonBuffer)
        {
            int result = -1;

            if (jsonBuffer == null)
            {
                result = NativeMethods.DUT_Hive_SetLedUserDefinition(hDUT, enable, null);
            }
            else
            {
                result = NativeMethods.DUT_Hive_SetLedUserDefinition(hDUT, enable, jsonBuffer);
            }

            return result;
        }

        /// <summary>
        /// Same two-pass sequence with a ref enable flag as Hive_getLedUserDefinition, for the LED
        /// schedule.
        /// </summary>
        public int Hive_GetLedSchedule(ref uint enable, ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 0;
            int result = -1;

            // Check the size first.
            result = NativeMethods.DUT_Hive_GetLedSchedule(hDUT, ref enable, IntPtr.Zero, 0, ref recvLen);
            if (result != 0)
            {
                return result;
            }

            // Allocate the memory that can fit the whole content.
            bufferLen = (Int32)recvLen;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_Hive_GetLedSchedule(hDUT, ref enable, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// As in Hive_setLedUserDefinition, a null jsonBuffer is forwarded as null alongside
        /// enable.
        /// </summary>
        public int Hive_SetLedSchedule(uint enable, String jsonBuffer)
        {
            int result = -1;

            if (jsonBuffer == null)
            {
                result = NativeMethods.DUT_Hive_SetLedSchedule(hDUT, enable, null);
            }
            else
            {
                result = NativeMethods.DUT_Hive_SetLedSchedule(hDUT, enable, jsonBuffer);
            }

            return result;
        }

        /// <summary>
        /// Same two-pass sequence as Hive_getNetworkTopology, for the full client list.
        /// </summary>
        public int Hive_getAllClientList(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 0;
            int result = -1;

            // Check the size first.
            result = NativeMethods.DUT_Hive_GetAllClientList(hDUT, IntPtr.Zero, 0, ref recvLen);
            if (result != 0)
            {
                return result;
            }

            // Allocate the memory that can fit the whole content.
            bufferLen = (Int32)recvLen;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_Hive_GetAllClientList(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Single-call getter with a fixed 1024-byte buffer; the reported length in recvLen is
        /// ignored.
        /// </summary>
        public int Hive_getAth1Chan(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 1024;
            int result = -1;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_Hive_GetAth1Chan(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }
            return result;
        }

        /// <summary>
        /// Forwards JSON unchanged and returns the native status.
        /// </summary>
        public int Hive_setAth1Chan(String jsonBuffer)
        {
            return NativeMethods.DUT_Hive_SetAth1Chan(hDUT, jsonBuffer);
        }

        /// <summary>
        /// Single-call getter with a fixed 1024-byte buffer, same shape as Hive_getAth1Chan.
        /// </summary>
        public int Hive_GetCapBackhaulBlock(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 1024;
            int result = -1;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_Hive_GetCapBackhaulBlock(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }
            return result;
        }

        /// <summary>
        /// Forwards JSON unchanged and returns the native status.
        /// </summary>
        public int Hive_setCapBackhaulBlock(String jsonBuffer)
        {
            return NativeMethods.DUT_Hive_SetCapBackhaulBlock(hDUT, jsonBuffer);
        }

        /// <summary>
        /// Single-call getter with a fixed 1024-byte buffer; there is no matching setter in this
        /// group.
        /// </summary>
        public int Hive_getEthBackhaul(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 1024;
            int result = -1;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_Hive_GetEthBackhaul(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }
            return result;
        }


        /// <summary>
        /// Same two-pass sequence as Hive_getNetworkTopology, for the onboarding list.
        /// </summary>
        public int AMAS_getOnboardingList(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 0;
            int result = -1;

            // Check the size first.
            result = NativeMethods.DUT_AMAS_GetOnboardingList(hDUT, IntPtr.Zero, 0, ref recvLen);
            if (result != 0)
            {
                return result;
            }

            // Allocate the memory that can fit the whole content.
            bufferLen = (Int32)recvLen;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_AMAS_GetOnboardingList(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Takes no input and returns only the native status.
        /// </summary>
        public int AMAS_triggerOnboarding()
        {
            return NativeMethods.DUT_AMAS_TriggerOnboarding(hDUT);
        }

        /// <summary>
        /// Forwards JSON unchanged and returns the native status.
        /// </summary>
        public int AMAS_onboardingForNewRE(String jsonBuffer)
        {
            return NativeMethods.DUT_AMAS_OnboardingForNewRE(hDUT, jsonBuffer);
        }

        public int AMAS_changePrivateConfig(String jsonBuffer)
        {
            return NativeMethods.DUT_AMAS_ChangePrivateConfig(hDUT, jsonBuffer);
        }

        /// <summary>
        /// Same two-pass sequence as Hive_getNetworkTopology, for onboarding status.
        /// </summary>
        public int AMAS_getOnboardingStatus(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 0;
            int result = -1;

            // Check the size first.
            result = NativeMethods.DUT_AMAS_GetOnboardingStatus(hDUT, IntPtr.Zero, 0, ref recvLen);
            if (result != 0)
            {
                return result;
            }

            // Allocate the memory that can fit the whole content.
            bufferLen = (Int32)recvLen;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_AMAS_GetOnboardingStatus(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Same two-pass sequence as Hive_getNetworkTopology, for onboarding info.
        /// </summary>
        public int AMAS_getOnboardingInfo(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 0;
            int result = -1;

            // Check the size first.
            result = NativeMethods.DUT_AMAS_GetOnboardingInfo(hDUT, IntPtr.Zero, 0, ref recvLen);
            if (result != 0)
            {
                return result;
            }

            // Allocate the memory that can fit the whole content.
            bufferLen = (Int32)recvLen;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_AMAS_GetOnboardingInfo(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        public int AMAS_slaveResetToDefault(String jsonBuffer)
        {
            return NativeMethods.DUT_AMAS_SlaveResetToDefault(hDUT, jsonBuffer);
        }

        /// <summary>
        /// Fixed-size getter sized by SMARTSYNC_PATHNAME_MAXLEN, like RT_getQoSROGFirstRuleList,
        /// rather than two-pass.
        /// </summary>
        public int AMAS_getReModeConfig(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = SMARTSYNC_PATHNAME_MAXLEN;
            int result = -1;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_AMAS_GetReModeConfig(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }
            return result;
        }

        public int AMAS_setReModeConfig(String jsonBuffer)
        {
            return NativeMethods.DUT_AMAS_SetReModeConfig(hDUT, jsonBuffer);
        }

        /// <summary>
        /// Three values are forwarded in order: enable, the new MAC string and ob_path.
        /// </summary>
        public int AMAS_setOnboardingRESelected(uint enable, String new_re_mac, uint ob_path)
        {
            return NativeMethods.DUT_AMAS_SetOnboardingRESelected(hDUT, enable, new_re_mac, ob_path);
        }

        /// <summary>
        /// Both strings are forwarded unchanged as separate native arguments.
        /// </summary>
        public int AMAS_setGrabReleaseNote(String model_name, String fw_version)
        {
            return NativeMethods.DUT_AMAS_SetGrabReleaseNote(hDUT, model_name, fw_version);
        }

        /// <summary>
        /// Same two-pass sequence as Hive_getNetworkTopology, with its own local names; the result
        /// is returned as text, not parsed into a number.
        /// </summary>
        public int loginRemainingLockTime(ref string retJsonBuffer)
        {

            UInt32 recvLen = 0;
            int remaining_time_length = 0;
            int result = -1;

            // Size query only: a null buffer with length 0 makes the native call report the needed
            // length in recvLen.
            result = NativeMethods.DUTUtil_LoginRemainingLockTime(hDUT, IntPtr.Zero, 0, ref recvLen);
            // A nonzero status returns before any allocation and leaves retJsonBuffer unchanged.
            if (result != 0)
            {
                return result;
            }

            remaining_time_length = (Int32)recvLen;
            IntPtr time_ptr = Marshal.AllocHGlobal(remaining_time_length);
            try
            {
                RtlZeroMemory(time_ptr, remaining_time_length);
                result = NativeMethods.DUTUtil_LoginRemainingLockTime(hDUT, time_ptr, (UInt32)remaining_time_length, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(time_ptr);
            }
            finally
            {
                Marshal.FreeHGlobal(time_ptr);
            }
            return result;
        }

        /// <summary>
        /// Single-call getter with a fixed 1024-byte buffer.
        /// </summary>
        public int BlueCave_getWaveReady(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 1024;
            int result = -1;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_BlueCave_GetWaveReady(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }
            return result;
        }

        public int BlueCave_setWirelessConfig(String jsonBuffer)
        {
            return NativeMethods.DUT_BlueCave_SetWirelessConfig(hDUT, jsonBuffer);
        }

        /// <summary>
        /// Single-call getter with a fixed 1024-byte buffer.
        /// </summary>
        public int BlueCave_getLEDBrightnessCtrl(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 1024;
            int result = -1;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_BlueCave_GetLEDBrightnessCtrl(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        public int BlueCave_setLEDBrightnessCtrl(String jsonBuffer)
        {
            int bufferLen = 2048;
            int result = -1;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                // The caller's jsonBuffer string is what reaches the native setter; the status it
                // returns becomes this method's result.
                result = NativeMethods.DUT_BlueCave_SetLEDBrightnessCtrl(hDUT, jsonBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        /// <summary>
        /// Fixed-size getter with an 8192-byte buffer; unlike most single-call getters, the string
        /// is read only when the native status is 0.
        /// </summary>
        public int AVSLWA_getMetadata(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int result = -1;
            int serial_num_ptr_len = 8192;
            IntPtr serial_num_ptr = Marshal.AllocHGlobal(serial_num_ptr_len);
            try
            {
                RtlZeroMemory(serial_num_ptr, serial_num_ptr_len);
                result = NativeMethods.DUT_AVSLWA_GetMetadata(hDUT, serial_num_ptr, (UInt32)serial_num_ptr_len, ref recvLen);
                if (result != 0)
                {
                    // Returning inside try still runs the finally block, so the buffer is freed
                    // and retJsonBuffer keeps the caller's value on failure.
                    return result;
                }
                retJsonBuffer = Marshal.PtrToStringAnsi(serial_num_ptr);
            }
            finally
            {
                Marshal.FreeHGlobal(serial_num_ptr);
            }
            return result;
        }

        public int AVSLWA_setAuthCode(String jsonBuffer)
        {
            return NativeMethods.DUT_AVSLWA_SetAuthCode(hDUT, jsonBuffer);
        }

        public int AVSLWA_getAVSLanguageList(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int bufferLen = 1024;
            int result = -1;
            IntPtr jsonIntPtr = Marshal.AllocHGlobal(bufferLen);
            try
            {
                RtlZeroMemory(jsonIntPtr, bufferLen);
                result = NativeMethods.DUT_AVSLWA_GetAVSLanguageList(hDUT, jsonIntPtr, (UInt32)bufferLen, ref recvLen);
                retJsonBuffer = Marshal.PtrToStringAnsi(jsonIntPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(jsonIntPtr);
            }

            return result;
        }

        public int AVSLWA_setAccountDeRegister()
        {
            return NativeMethods.DUT_AVSLWA_SetAccountDeRegister(hDUT);
        }

        /// <summary>
        /// The native call writes the status flag into registered through the ref; its return value
        /// is the call status, not the flag.
        /// </summary>
        public int AVSLWA_getDeviceRegisterStatus(ref uint registered)
        {
            return NativeMethods.DUT_AVSLWA_GetDeviceRegisterStatus(hDUT, ref registered);
        }

        /// <summary>
        /// Fixed-size 1024-byte getter that, like AVSLWA_getMetadata, fills retJsonBuffer only on a
        /// 0 status.
        /// </summary>
        public int AVSLWA_getUserCode(ref string retJsonBuffer)
        {
            UInt32 recvLen = 0;
            int result = -1;
            int UserCode_ptr_len = 1024;
            IntPtr UserCode_ptr = Marshal.AllocHGlobal(UserCode_ptr_len);
            try
            {
                RtlZeroMemory(UserCode_ptr, UserCode_ptr_len);
                result = NativeMethods.DUT_AVSLWA_GetUserCode(hDUT, UserCode_ptr, (UInt32)UserCode_ptr_len, ref recvLen);
                if (result != 0)
                {
                    return result;
                }
                retJsonBuffer = Marshal.PtrToStringAnsi(UserCode_ptr);
            }
            finally
            {
                Marshal.FreeHGlobal(UserCode_ptr);
            }
            return result;
        }

        /// <summary>
        /// serviceReady is written through the ref by the native call; the int returned is the call
        /// status.
        /// </summary>
        public int AVSLWA_getAVSServiceReady(ref uint serviceReady)
        {
            return NativeMethods.DUT_AVSLWA_GetAVSServiceReady(hDUT, ref serviceReady);
        }

        /// <summary>
        /// All three values come back through refs in one native call; the int returned is only the
        /// call status.
        /// </summary>
        public int AVSLWA_getLEDStatus(ref uint ctrlmode_enable, ref uint nightmode_enable, ref uint bright_level)
        {
            return NativeMethods.DUT_AVSLWA_GetLEDStatus(hDUT, ref ctrlmode_enable, ref nightmode_enable, ref bright_level);
        }

        /// <summary>
        /// type, onOff and level are forwarded as raw integers in that order.
        /// </summary>
        public int AVSLWA_SetLEDStatus(UInt32 type, UInt32 onOff, UInt32 level)
        {
            return NativeMethods.DUT_AVSLWA_SetLEDStatus(hDUT, type, onOff, level);
        }

        public int AVSLWA_getSpotifyDisplayName(String displayName)
        {
            return NativeMethods.DUT_AVSLWA_SetSpotifyDisplayName(hDUT, displayName);
        }

        public int AVSLWA_setInitReStart()
        {
            return NativeMethods.DUT_AVSLWA_SetInitReStart(hDUT);
        }

        public int AVSLWA_setSpotifyPlayback(UInt32 playbackButton)
        {
            return NativeMethods.DUT_AVSLWA_SetSpotifyPlayback(hDUT, playbackButton);
        }

        public int AVSLWA_setDTSMode(UInt32 dtsMode)
        {
            return NativeMethods.DUT_AVSLWA_SetDTSMode(hDUT, dtsMode);
        }

        /// <summary>
        /// Both integers are forwarded in order; their valid ranges are decided natively.
        /// </summary>
        public int AVSLWA_setWakeVoiceState(UInt32 wake_voice_type, UInt32 enable)
        {
            return NativeMethods.DUT_AVSLWA_SetWakeVoiceState(hDUT, wake_voice_type, enable);
        }
    }
}
