using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace AT.Lib
{
    public class ATUtil
    {
        /// <summary>
        /// Normalize the exe file name
        /// </summary>
        /// <param name="exe_name">process name</param>
        /// <returns></returns>
        public static string NormalizeFileName(string exe_name)
        {
            if (exe_name == null)
            {
                return null;
            }

            // This keeps only the last path segment, so a full path and a bare name normalize to
            // the same value, for example "C:\\Games\\Foo.EXE" becomes "foo".
            string str_exe = Path.GetFileName(exe_name).ToLower().Trim();

            if (str_exe.EndsWith(".exe"))
            {
                // This removes the four characters of ".exe", and the check is made after
                // lower-casing so ".EXE" is handled too.
                return str_exe.Remove(str_exe.Length - 4);
            }
            else
            {
                return str_exe;
            }
        }

        public static string NormalizeCorporationName(string corp_name)
        {
            if (corp_name == null)
            {
                return null;
            }

            // This gives a case- and whitespace-insensitive key, for example " Contoso " becomes
            // "contoso".
            return corp_name.ToLower().Trim();
        }

        /// <summary>
        /// Hash of a (normalized) file name, as the database keeps exe names: lower-case hex MD5
        /// of its UTF-8 bytes.
        /// </summary>
        public static string GetFileNameHash(string file_name)
        {
            if (file_name == null)
            {
                return null;
            }

            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(file_name));
                return BitConverter.ToString(hash).Replace("-", "").ToLower();
            }
        }
    }
}
