/*
 * Wraps native device calls that all take the handle hDUT, exposing each as a method that returns
 * the native int status and, for readers, a text result through a ref string. Most readers call
 * their native function twice. The first call passes a null pointer and a size of 0 and gets back
 * the needed byte length in retBufferSize. The second call reads into an unmanaged block of that
 * length, which is zeroed first, converted to an ANSI string and freed in a finally block.
 * AMAS_getReModeConfig skips the sizing call and reads into a fixed 1024-byte block. Writers pass
 * the caller's string as a char array, or a flag or type number as a uint, and no method keeps
 * state of its own beyond the shared handle.
 */
using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace TordaRix
{
    public partial class DUTUtil
    {
        //Get LAN mac address
        public int RT_getLanHwaddr(ref string retJsonBuffer)
        {
            // retBufferSize must start at 0 because it is passed by reference and the first native
            // call writes the needed byte length into it. The 1024 in defaultSize is replaced
            // before it is used once the sizing call returns 0.
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_RT_GetLanHwaddr(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            // A nonzero status from the sizing call ends the method with retJsonBuffer untouched,
            // so the caller keeps whatever string it passed in. Only a status of 0 lets the read
            // go ahead.
            if (result != 0)
                return result;

            // The block is sized from the reported length: a report of 57 gives a 57-byte block.
            // In this unchecked cast, a reported length above int.MaxValue would wrap to a
            // negative int.
            defaultSize = (int)retBufferSize;
            // The allocation sits before the try, so if it throws there is no block yet and the
            // finally that frees it is never entered.
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                // The second call gets the same length the first call reported. Its status, not
                // the sizing call's, is what the method returns, even when it is nonzero.
                result = NativeMethods.DUT_RT_GetLanHwaddr(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                // PtrToStringAnsi copies bytes up to the first zero byte. Because the block was
                // zeroed, a read that writes nothing yields an empty string rather than leftover
                // heap bytes. retJsonBuffer is assigned whatever status the second call returned.
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                // Freeing here runs even if the native call or the string conversion throws. The
                // text has already been copied into a managed string, so nothing uses pTmpAddr
                // after this point.
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        //Get prof.cfg encrypt wifi result
        public int RT_getEncryptWifiResult(ref string retJsonBuffer)
        {
            // The read follows the same two-step sequence as RT_getLanHwaddr, and the block size
            // comes from the same native function that later fills it.
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_RT_GetEncryptWifiResult(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            // On failure the caller sees the sizing call's status, and its ref string stays as it
            // was.
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_RT_GetEncryptWifiResult(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                // If the second call fails, the caller still gets a string here, empty when
                // nothing was written into the zeroed block, together with the failing status.
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        //Get board wifi country code
        public int RT_getCountryCode(ref string retJsonBuffer)
        {
            // The method holds no data between calls, so calling it again repeats both native
            // calls against hDUT rather than reusing an earlier result.
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_RT_GetCountryCode(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            // Returning here before any allocation means a failed sizing call never touches
            // unmanaged memory.
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_RT_GetCountryCode(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        //Get board territory code
        public int RT_getTerritoryCode(ref string retJsonBuffer)
        {
            // This is the same sizing-then-reading sequence, applied to the territory code call.
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_RT_GetTerritoryCode(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                // retBufferSize still holds the first call's reported length and is passed again
                // by reference. The managed code does not read it after this call.
                result = NativeMethods.DUT_RT_GetTerritoryCode(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        /// <summary>
        /// This passes only the handle and returns the native status. No text comes back, so any
        /// list the device produces is not returned by this method.
        /// </summary>
        public int RT_updateClientList()
        {
            //Get cfg_device_list immediately
            int result = NativeMethods.DUT_RT_UpdateClientList(hDUT);
            return result;
        }

        // Gets the value of TrendMicro EULA or IoT data collection notice
        public int RT_get_TM_EULA(ref string retJsonBuffer)
        {
            // This reads the text for the notice value with the two-step sequence, and the text is
            // empty if the native read leaves the zeroed block unchanged.
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_RT_Get_TM_EULA(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            // The length used for the block is exactly what the sizing call reported, with no
            // extra byte added here.
            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_RT_Get_TM_EULA(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        // Sets the value of TrendMicro EULA or IoT data collection notice
        public int RT_set_TM_EULA(string jsonBuffer)
        {
            // ToCharArray gives an array holding exactly the string's characters, with no added
            // terminating character. A null jsonBuffer throws NullReferenceException before the
            // native call is reached.
            int result = NativeMethods.DUT_RT_Set_TM_EULA(hDUT, jsonBuffer.ToCharArray());

            return result;
        }

        // Sets the value of SmartConnect
        public int RT_setSmartConnect(uint type)
        {
            // type is forwarded unchanged, and the managed side applies no range check, so any
            // uint value reaches the native call.
            int result = NativeMethods.DUT_RT_SetSmartConnect(hDUT, type);
            return result;
        }

        // Sets diagnostic log
        public int RT_setDiagnosticLog(string jsonBuffer)
        {
            // The caller's string is passed as a char array, and a null string throws here instead
            // of reaching the native side.
            int result = NativeMethods.DUT_RT_SetDiagnosticLog(hDUT, jsonBuffer.ToCharArray());

            return result;
        }

        //Hive AIMesh 2.0 / AiMesh 1.0 / AiMesh 3.0
        public int Hive_getNetworkTopology(ref string retJsonBuffer)
        {
            // This reads the topology text with the two calls. A nonzero status from the first
            // call returns at once, leaving retJsonBuffer as the caller passed it.
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_Hive_GetNetworkTopology(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                // The topology text is read into a block sized by the first call, so its length is
                // whatever the device reported at that moment.
                result = NativeMethods.DUT_Hive_GetNetworkTopology(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        /// <summary>
        /// This reads the group id text through the same size query, zeroed block and ANSI
        /// conversion as the other readers.
        /// </summary>
        public int Hive_getGroupId(ref string retJsonBuffer)
        {
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_Hive_GetGroupId(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            // Only a status of 0 from the sizing call continues, and any other value is handed
            // straight back.
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_Hive_GetGroupId(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        /// <summary>
        /// This writes the group id from the caller's string. It converts with ToCharArray, so
        /// jsonBuffer must not be null.
        /// </summary>
        public int Hive_setGroupId(string jsonBuffer)
        {
            int result = NativeMethods.DUT_Hive_SetGroupId(hDUT, jsonBuffer.ToCharArray());
            return result;
        }

        /// <summary>
        /// This reads the client list text with the two-step sequence. The returned status is the
        /// second call's when the first succeeds.
        /// </summary>
        public int Hive_getClientList(ref string retJsonBuffer)
        {
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_Hive_GetClientList(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                // The list is read into a block of the reported size, and PtrToStringAnsi stops at
                // the first zero byte inside it.
                result = NativeMethods.DUT_Hive_GetClientList(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        /// <summary>
        /// This reads the device alias text through the sizing call followed by the filling call.
        /// </summary>
        public int Hive_getDeviceAlias(ref string retJsonBuffer)
        {
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_Hive_GetDeviceAlias(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_Hive_GetDeviceAlias(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        /// <summary>
        /// This sends the alias string as a char array. Unlike the LED setters, it has no null
        /// branch, so null input throws.
        /// </summary>
        public int Hive_setDeviceAlias(string jsonBuffer)
        {
            int result = NativeMethods.DUT_Hive_SetDeviceAlias(hDUT, jsonBuffer.ToCharArray());
            return result;
        }

        /// <summary>
        /// This reads the WAN port text with the same query, allocate, zero, read and free steps.
        /// </summary>
        public int Hive_getWanPort(ref string retJsonBuffer)
        {
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_Hive_GetWanPort(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_Hive_GetWanPort(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        /// <summary>
        /// This passes the WAN port string as a char array and returns the native status unchanged.
        /// </summary>
        public int Hive_setWanPort(string jsonBuffer)
        {
            int result = NativeMethods.DUT_Hive_SetWanPort(hDUT, jsonBuffer.ToCharArray());
            return result;
        }

        /// <summary>
        /// This reads the user place text using the reported length from its first native call.
        /// </summary>
        public int Hive_getUserPlace(ref string retJsonBuffer)
        {
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_Hive_GetUserPlace(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_Hive_GetUserPlace(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        /// <summary>
        /// This converts the user place string with ToCharArray before the call, so null input
        /// throws NullReferenceException.
        /// </summary>
        public int Hive_setUserPlace(string jsonBuffer)
        {
            int result = NativeMethods.DUT_Hive_SetUserPlace(hDUT, jsonBuffer.ToCharArray());
            return result;
        }

        /// <summary>
        /// This sends only the handle and returns the status. No status text is read here;
        /// firmwareCheckStatus is the separate reader.
        /// </summary>
        public int Hive_firmwareCheck()
        {
            int result = NativeMethods.DUT_Hive_FirmwareCheck(hDUT);
            return result;
        }

        /// <summary>
        /// This reads the check status text through the two-step sequence and frees the block
        /// before returning.
        /// </summary>
        public int Hive_firmwareCheckStatus(ref string retJsonBuffer)
        {
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_Hive_FirmwareCheckStatus(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_Hive_FirmwareCheckStatus(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        /// <summary>
        /// This passes only the handle and returns the native status, with no text result.
        /// </summary>
        public int Hive_firmwareUpgrade()
        {
            int result = NativeMethods.DUT_Hive_FirmwareUpgrade(hDUT);
            return result;
        }

        /// <summary>
        /// This reads the upgrade status text. A failed sizing call returns before any memory is
        /// allocated.
        /// </summary>
        public int Hive_firmwareUpgradeStatus(ref string retJsonBuffer)
        {
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_Hive_FirmwareUpgradeStatus(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_Hive_FirmwareUpgradeStatus(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        /// <summary>
        /// This reads the wireless client text from the device using the reported length.
        /// </summary>
        public int Hive_getWirelessClientFromNode(ref string retJsonBuffer)
        {
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_Hive_GetWirelessClientFromNode(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_Hive_GetWirelessClientFromNode(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        /// <summary>
        /// enable is forwarded as a raw uint with no managed check, so the native side decides how
        /// values other than 0 and 1 are treated.
        /// </summary>
        public int Hive_guiAccessMechanism(uint enable)
        {
            int result = NativeMethods.DUT_Hive_GUIAccessMechanism(hDUT, enable);
            return result;
        }

        /// <summary>
        /// This reads the WAN status text with the sizing call and then the filling call.
        /// </summary>
        public int Hive_getWanStatus(ref string retJsonBuffer)
        {
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_Hive_GetWanStatus(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_Hive_GetWanStatus(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        /// <summary>
        /// enable is passed by reference to both native calls, so what the caller sees is what the
        /// second call left in it. If the sizing call fails, only that first call has written to
        /// enable.
        /// </summary>
        public int Hive_getLedUserDefinition(ref uint enable, ref string retJsonBuffer)
        {
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_Hive_GetLedUserDefinition(hDUT, ref enable, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            IntPtr pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                // The same enable variable goes into the second call, so a value written by the
                // first call is what the second call receives.
                result = NativeMethods.DUT_Hive_GetLedUserDefinition(hDUT, ref enable, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        /// <summary>
        /// The status starts at -1 but is always overwritten, because exactly one of the two native
        /// calls runs.
        /// </summary>
        public int Hive_setLedUserDefinition(uint enable, string jsonBuffer)
        {
            int result = -1;

            // A null jsonBuffer is passed on as a null array instead of calling ToCharArray, so
            // this setter accepts null. Any non-null string is sent as its characters.
            if (jsonBuffer == null)
                result = NativeMethods.DUT_Hive_SetLedUserDefinition(hDUT, enable, null);
            else
                result = NativeMethods.DUT_Hive_SetLedUserDefinition(hDUT, enable, jsonBuffer.ToCharArray());

            return result;
        }

        /// <summary>
        /// This reads the schedule text and the enable flag together. enable goes by reference
        /// through both the sizing call and the read.
        /// </summary>
        public int Hive_GetLedSchedule(ref uint enable, ref string retJsonBuffer)
        {
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_Hive_GetLedSchedule(hDUT, ref enable, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            IntPtr pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                // Whatever this second call writes into enable replaces any value the sizing call
                // left there.
                result = NativeMethods.DUT_Hive_GetLedSchedule(hDUT, ref enable, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        /// <summary>
        /// The initial -1 is replaced by whichever native call runs below.
        /// </summary>
        public int Hive_SetLedSchedule(uint enable, string jsonBuffer)
        {
            int result = -1;

            // A null schedule string goes to the native call as a null array. A non-null string is
            // copied to a char array.
            if (jsonBuffer == null)
                result = NativeMethods.DUT_Hive_SetLedSchedule(hDUT, enable, null);
            else
                result = NativeMethods.DUT_Hive_SetLedSchedule(hDUT, enable, jsonBuffer.ToCharArray());

            return result;
        }

        /// <summary>
        /// This reads the full client list text with the two-step sequence.
        /// </summary>
        public int Hive_getAllClientList(ref string retJsonBuffer)
        {
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_Hive_GetAllClientList(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_Hive_GetAllClientList(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        /// <summary>
        /// This reads the Ath1 channel text. pTmpAddr is declared only after the sizing check, so
        /// the failure path never holds a pointer at all.
        /// </summary>
        public int Hive_getAth1Chan(ref string retJsonBuffer)
        {
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_Hive_GetAth1Chan(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            IntPtr pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_Hive_GetAth1Chan(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        /// <summary>
        /// This sends the channel string as a char array. Null input throws before the native call.
        /// </summary>
        public int Hive_setAth1Chan(string jsonBuffer)
        {
            int result = NativeMethods.DUT_Hive_SetAth1Chan(hDUT, jsonBuffer.ToCharArray());
            return result;
        }

        /// <summary>
        /// No buffer is involved here: the native call writes straight into the caller's enable
        /// through the reference, and only the status is returned.
        /// </summary>
        public int Hive_getCapAPMode(ref uint enable)
        {
            int result = NativeMethods.DUT_Hive_GetCapAPMode(hDUT, ref enable);
            return result;
        }

        /// <summary>
        /// enable is passed by value, and the native status is returned unchanged.
        /// </summary>
        public int Hive_setCapAPMode(uint enable)
        {
            int result = NativeMethods.DUT_Hive_SetCapAPMode(hDUT, enable);
            return result;
        }

        /// <summary>
        /// This reads the backhaul block text using the length reported by the first call.
        /// </summary>
        public int Hive_GetCapBackhaulBlock(ref string retJsonBuffer)
        {
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_Hive_GetCapBackhaulBlock(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            IntPtr pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_Hive_GetCapBackhaulBlock(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        /// <summary>
        /// This reads the Ethernet backhaul text through the same query and fill steps as the other
        /// readers.
        /// </summary>
        public int Hive_getEthBackhaul(ref string retJsonBuffer)
        {
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_Hive_getEthBackhaul(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            IntPtr pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_Hive_getEthBackhaul(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        // Get AMAS re onboarding candidate list
        public int AMAS_getOnboardingList(ref string retJsonBuffer)
        {
            // This reads the onboarding candidate text with the two calls. The caller's string is
            // left unchanged if the sizing call fails.
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_AMAS_GetOnboardingList(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_AMAS_GetOnboardingList(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        // Trigger onboarding
        public int AMAS_triggerOnboarding()
        {
            // This passes only the handle, so the onboarding outcome is not returned here beyond
            // the native status.
            int result = NativeMethods.DUT_AMAS_TriggerOnboarding(hDUT);
            return result;
        }

        // AMAS on-boarding whether a new universal re is on-boarding
        public int AMAS_onboardingForNewRE(string jsonBuffer)
        {
            // The string is copied to a char array before the call, so null input throws
            // NullReferenceException.
            int result = NativeMethods.DUT_AMAS_OnboardingForNewRE(hDUT, jsonBuffer.ToCharArray());
            return result;
        }

        // Change private config
        public int AMAS_changePrivateConfig(string jsonBuffer)
        {
            // This sends the config string as a char array and returns the native status
            // unchanged.
            int result = NativeMethods.DUT_AMAS_ChangePrivateConfig(hDUT, jsonBuffer.ToCharArray());
            return result;
        }

        /// <summary>
        /// This reads the onboarding status text with the sizing call followed by the read into a
        /// zeroed block.
        /// </summary>
        public int AMAS_getOnboardingStatus(ref string retJsonBuffer)
        {
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_AMAS_GetOnboardingStatus(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_AMAS_GetOnboardingStatus(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        /// <summary>
        /// This reads the onboarding info text. The method returns the second call's status once
        /// the first call returns 0.
        /// </summary>
        public int AMAS_getOnboardingInfo(ref string retJsonBuffer)
        {
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_AMAS_GetOnboardingInfo(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_AMAS_GetOnboardingInfo(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        // Receiver reset to default
        public int AMAS_slaveResetToDefault(string jsonBuffer)
        {
            // This passes the caller's string as a char array, and a null string throws before the
            // native call runs.
            int result = NativeMethods.DUT_AMAS_SlaveResetToDefault(hDUT, jsonBuffer.ToCharArray());

            return result;
        }

        // Get re mode configguration
        public int AMAS_getReModeConfig(ref string retJsonBuffer)
        {
            // There is no sizing call, so retBufferSize goes into the read still 0 and defaultSize
            // keeps its 1024.
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            // The block is a fixed 1024 bytes rather than a reported length, and the returned text
            // holds only what the native call writes into those bytes.
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                // This single call's status is returned directly. retBufferSize is not read
                // afterwards, so any length the native side reports is ignored here.
                result = NativeMethods.DUT_AMAS_GetReModeConfig(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        // Set re mode configguration
        public int AMAS_setReModeConfig(ref string jsonBuffer)
        {
            // jsonBuffer is taken by reference but only read, so the caller's string is never
            // changed by this method.
            int result = NativeMethods.DUT_AMAS_SetReModeConfig(hDUT, jsonBuffer.ToCharArray());

            return result;
        }

        //Login remaining lock time
        public int loginRemainingLockTime(ref string retJsonBuffer)
        {
            // This reads the lock time text with the two-step sequence. The text is empty if the
            // read leaves the zeroed block unchanged.
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUTUtil_LoginRemainingLockTime(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUTUtil_LoginRemainingLockTime(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            return result;
        }

        // Get the device wave ready
        public int BlueCave_getWaveReady(ref string retJsonBuffer)
        {
            // This reads the wave readiness text using the length from the first call.
            uint retBufferSize = 0;
            int defaultSize = 1024;
            int result = -1;
            IntPtr pTmpAddr = IntPtr.Zero;

            //first call API, retBufferSize will change to data length
            result = NativeMethods.DUT_BlueCave_GetWaveReady(hDUT, IntPtr.Zero, 0, ref retBufferSize);
            if (result != 0)
                return result;

            defaultSize = (int)retBufferSize;
            pTmpAddr = Marshal.AllocHGlobal(defaultSize);
            try
            {
                //memory cleanup to avoid unpredictable result
                RtlZeroMemory(pTmpAddr, defaultSize);
                result = NativeMethods.DUT_BlueCave_GetWaveReady(hDUT, pTmpAddr, (uint)defaultSize, ref retBufferSize);
                retJsonBuffer = Marshal.PtrToStringAnsi(pTmpAddr);
            }
            finally
            {
                Marshal.FreeHGlobal(pTmpAddr);
            }

            // This is the second call's status, reached only after the first returned 0 and the
            // block has been freed.
            return result;
        }
    }
}
