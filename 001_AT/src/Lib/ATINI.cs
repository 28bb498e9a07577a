/*
 * Reads and writes INI file values through the Win32 profile-string calls; the static _Get and
 * _Set take a path on each call, while an instance keeps one path and forwards to them.
 */
using System;
using System.Runtime.InteropServices;    // DllImport
using System.Text;                       // StringBuilder

namespace AT.Lib
{
    /// <summary>
    /// ini file access
    /// </summary>
    public class ATINI
    {
        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);


        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName,
                                                            string lpDefault, StringBuilder lpReturnedString,
                                                            int nSize, string lpFileName);

        private string ini_file;
        public static string _Get(string ini, string section, string key, string defaultValue = "", int maxValueLen = 1024)
        {
            // At most maxValueLen characters, terminator included, are copied, so longer values
            // come back truncated; Math.Max keeps the buffer capacity at least 1 when maxValueLen
            // is zero or negative.
            StringBuilder tmpValueString = new StringBuilder(Math.Max(maxValueLen, 1));
            // A missing section or key leaves defaultValue in the buffer; the returned character
            // count is ignored.
            GetPrivateProfileString(section, key, defaultValue, tmpValueString, maxValueLen, ini);
            return tmpValueString.ToString();
        }

        public static bool _Set(string ini, string section, string key, string value)
        {
            // Returns the Win32 success flag; on false, SetLastError lets
            // Marshal.GetLastWin32Error give the cause.
            return WritePrivateProfileString(section, key, value, ini);
        }


        public ATINI(string ini_file)
        {
            this.ini_file = ini_file;
        }

        public void Set(string section, string key, object value)
        {
            // A null value throws.
            _Set(ini_file, section, key, value.ToString());
        }

        public string Get(string section, string key, string default_val = null)
        {
            return _Get(ini_file, section, key, default_val);
        }

        public int Get(string section, string key, int default_val = 0)
        {
            int val;
            // With no default passed, a missing key gives an empty string, which fails to parse:
            // "42" yields 42, while "" or "abc" yields default_val.
            if (Int32.TryParse(_Get(ini_file, section, key), out val) == true)
            {
                return val;
            }
            else
            {
                return default_val;
            }
        }

    }
}
