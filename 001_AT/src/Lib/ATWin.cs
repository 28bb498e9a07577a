using System;
using System.Diagnostics;      // FileVersionInfo
using System.IO;               // Path
using System.Reflection;       // Assembly
using System.Security.Principal; // WindowsIdentity

using Microsoft.Win32;

namespace AT.Lib
{
    /// <summary>
    /// The Windows operating system. Win32 APIs.
    /// </summary>
    public class ATWin
    {
        /// <summary>
        /// This caches the path built on the first read of TempDir, and it stays null until then.
        /// </summary>
        static string temp_dir = null;

        public ATWin()
        {
        }

        /// <summary>
        /// Get executable directory
        /// ex: c:\Program Files (x86)\BRIVERIA\TordaRix
        /// </summary>
        public static string ExeDir
        {
            get
            {
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
        }

        /// <summary>
        /// Get User data directory (The place to put data related to loacl user...)
        /// ex: c:\Users\[User_Name]\AppData\Local\BRIVERIA\TordaRix
        /// </summary>
        public static string UserDir
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\BRIVERIA\\TordaRix";
            }
        }

        /// <summary>
        /// Get Application data directory (The place to put common data which is not related to a specific local user)
        /// ex: c:\ProgramData\BRIVERIA\TordaRix
        /// </summary>
        public static string DataDir
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\BRIVERIA\\TordaRix";
            }
        }

        /// <summary>
        /// Get the temp directory of the application
        /// ex: C:\Users\[User_Name]\AppData\Local\Temp\TordaRix\
        /// </summary>
        public static string TempDir
        {
            get
            {
                if (temp_dir != null)
                {
                    return temp_dir;
                }
                else
                {
                    // GetTempPath already ends in a separator, so the folder name is appended
                    // directly and keeps a trailing backslash.
                    temp_dir = Path.GetTempPath() + "TordaRix\\";

                    if (Directory.Exists(temp_dir) == false)
                    {
                        // The folder is created on the first read only, so if it is deleted later
                        // it will not be recreated while the cached path is still held.
                        Directory.CreateDirectory(temp_dir);
                    }
                    return temp_dir;
                }
            }
        }

        /// <summary>
        /// Delete the temp diectory
        /// </summary>
        public static void DelTempDir()
        {
            // Nothing is deleted unless TempDir has been read in this process.
            if (temp_dir == null)
            {
                return;
            }
            try
            {
                // The non-recursive delete fails when the folder holds files, and any such failure
                // is swallowed.
                Directory.Delete(temp_dir);
            }
            catch { }
        }


        /// <summary>
        /// Check whether current user is as administrator or not.
        /// </summary>
        public static bool IsAdministrator
        {
            get
            {
                // On Windows with UAC this reflects the elevation of the current token, so an
                // admin account running without elevation returns false.
                WindowsIdentity current_identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(current_identity);

                return principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        /// <summary>
        /// Get the version of a specifat file. ex: a.exe
        /// </summary>
        /// <param name="file_path"></param>
        /// <returns></returns>
        public static FileVersionInfo GetFileVersionInfo(string file_path)
        {
            // A missing file returns null instead of throwing.
            if (File.Exists(file_path) == false)
            {
                return null;
            }

            return FileVersionInfo.GetVersionInfo(file_path);
        }

        /// <summary>
        /// Check if Windows 10 is installed in the system
        /// </summary>
        /// <returns>true if installed</returns>
        public static bool IsWindows10()
        {
            string product_name;
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion"))
            {
                product_name = (string)key.GetValue("ProductName");
            }

            // This compares the registry ProductName prefix, so its result depends on that
            // string's exact wording, and it throws if the key or the value is absent.
            return (product_name.StartsWith("Windows 10"));
        }
    }
}
