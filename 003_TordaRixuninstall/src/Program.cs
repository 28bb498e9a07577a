/*
 * Reads a product code from a 32-bit registry key and runs msiexec to remove that product silently
 * without restarting, waiting until it finishes; any failure, including an absent key, ends the
 * program without output.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;

namespace TordaRix_uninstall
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // An absent key yields null, so the next line throws into the outer catch.
                RegistryKey InstKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\BRIVERIA\TordaRix IV");
                string ProductGuid = (string)InstKey.GetValue("GUID");
                Process UnInstaller = new Process();
                UnInstaller.StartInfo.FileName = "msiexec.exe";
                // Embedded quotes are stripped so the code stays one quoted argument; a null value
                // gives empty quotes.
                UnInstaller.StartInfo.Arguments = @"/quiet  /norestart /uninstall " + '"' + (ProductGuid ?? "").Replace("\"", "") + '"';
                UnInstaller.StartInfo.UseShellExecute = false;
                try
                {
                    UnInstaller.Start();
                    UnInstaller.WaitForExit();
                    UnInstaller.Close();
                }
                catch { }
            }
            catch { }

        }
    }
}
