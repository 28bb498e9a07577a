/*
 * Broadcasts four named window messages to every top-level window, for other processes to pick up.
 * Each message id is registered by name through user32 when the class's static fields initialize.
 * Each public App* method passes its message to Notify with DLL_NAME as wParam and 0 as lParam.
 * Registered ids are shared across processes, so any program that registers the same string gets
 * the same id and can recognize these broadcasts.
 */
using System;
using System.Runtime.InteropServices;

namespace App_Template
{
    class NotifyGameBox
    {
        private const UInt32 DLL_NAME = 13034551;
        /// <summary>
        /// 0xffff is the HWND_BROADCAST handle value, which makes SendMessageTimeout deliver to
        /// every top-level window.
        /// </summary>
        private static readonly IntPtr HWND_BROADCAST = new IntPtr(0xffff);
        /// <summary>
        /// RegisterWindowMessage returns the same id for the same string in every process; it
        /// returns 0 if registration fails.
        /// </summary>
        public static UInt32 NotifyInstall = RegisterWindowMessage("NOTIFY_GC_INSTALL");
        public static UInt32 NotifyUninstall = RegisterWindowMessage("NOTIFY_GC_UNINSTALL");
        public static UInt32 NotifyModeChange = RegisterWindowMessage("NOTIFY_GC_MODECHANGE");
        public static UInt32 NotifyModeListChange = RegisterWindowMessage("NOTIFY_GC_MODELISTCHANGE");

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern UInt32 RegisterWindowMessage(
        string lpString);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern IntPtr SendMessageTimeout(
        IntPtr hWnd, 
        uint Msg, 
        uint wParam, 
        uint lParam,
        uint fuFlags,
        uint uTimeout,
        uint lpdwResult);

        /// <summary>
        /// Returns true when the install broadcast completes without an exception reaching this
        /// method; the other three App* methods follow the same pattern with their own message.
        /// </summary>
        public static bool AppInstall()
        {
           try
            {
                NotifyGameBox.Notify(NotifyGameBox.NotifyInstall, DLL_NAME);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool AppUninstall()
        {
           try
            {
                NotifyGameBox.Notify(NotifyGameBox.NotifyUninstall, DLL_NAME);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool AppModeChange()
        {
           try
            {
                NotifyGameBox.Notify(NotifyGameBox.NotifyModeChange, DLL_NAME);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        
        public static bool AppModeListChange()
        {
           try
            {
                NotifyGameBox.Notify(NotifyGameBox.NotifyModeListChange, DLL_NAME);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// dllName travels as wParam, so receivers get the DLL_NAME value alongside the message id.
        /// </summary>
        private static bool Notify(UInt32 message, UInt32 dllName)
        {
            try
            {
                // Flag 0x0002 (SMTO_ABORTIFHUNG) aborts the send to a hung window, and the 1000 ms
                // timeout applies per window, so no window can stall the broadcast. The result is
                // not read, so true only means no exception was thrown.
                SendMessageTimeout(HWND_BROADCAST, message, dllName, 0, 0x0002, 1000, 0);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
