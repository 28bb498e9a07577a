/*
 * Command-line helper that handles each argument in order. /install copies the library beside the
 * executable into a folder under the machine-wide application data directory, then broadcasts an
 * install message. /uninstall broadcasts first, then deletes that copy. The two mode switches only
 * broadcast. Unknown arguments are ignored, and switches can be combined: "/install /modechange"
 * installs and then sends a mode change.
 */
using System;
using App_Template;
using System.IO;
using System.Reflection;

namespace GamingCenterNotify
{
    class Program
    {
        // The file name for gaming center lib
        private static string dll_file = "C6E437.dll";

        // Where the file would be located
        private static string dll_source = Program.GetExecutingLocation + @"\" + dll_file;
        /// <summary>
        /// Both paths are built once during static initialization, before Main runs.
        /// </summary>
        private static string dll_dest = Program.GetCommonApplicationDataLocation + @"\BRIVERIA\GamingCenterLib\" + dll_file;
        
        static void Main(string[] args)
        {
            foreach (var s in args)
            {
                switch (s)
                {
                    case "/install":
                        // If the copy already exists, install does nothing, not even broadcast, so
                        // a second /install sends no notification.
                        if (!File.Exists(dll_dest))
                        {
                            // make directory if necessary
                            if (!Directory.Exists(Program.GetCommonApplicationDataLocation + @"\BRIVERIA"))
                            {
                                Directory.CreateDirectory(Program.GetCommonApplicationDataLocation + @"\BRIVERIA");
                            }
                            if (!Directory.Exists(Program.GetCommonApplicationDataLocation + @"\BRIVERIA\GamingCenterLib"))
                            {
                                Directory.CreateDirectory(Program.GetCommonApplicationDataLocation + @"\BRIVERIA\GamingCenterLib");
                            }
                            // An exception here is not caught, so the program stops and any later
                            // arguments are skipped.
                            File.Copy(dll_source, dll_dest);
                            NotifyGameBox.AppInstall();
                        }
                        break;
                    case "/uninstall":
                        // The uninstall message goes out while the library file still exists.
                        NotifyGameBox.AppUninstall();
                        if (File.Exists(dll_dest))
                        {
                            File.Delete(dll_dest);
                        }
                        break;
                    case "/modechange":
                        NotifyGameBox.AppModeChange();
                        break;
                    case "/modelistchange":
                        NotifyGameBox.AppModeListChange();
                        break;
                }

            }
            // Nothing more to do here...
        }
        public static string GetExecutingLocation
        {
            get
            {
                // Directory of the running assembly, so the library must ship beside the
                // executable.
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
        }
        public static string GetCommonApplicationDataLocation
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            }
        }
    }
}
