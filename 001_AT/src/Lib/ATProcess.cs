using System;
using System.Diagnostics;

namespace AT.Lib
{
    /// <summary>
    /// Runs other programs (route, netsh, DUTUtil.exe, ...) without a window.
    /// </summary>
    public class ATProcess
    {
        /// <summary>
        /// Starts a program and returns at once, without waiting for it to end.
        /// </summary>
        /// <returns>true if the program was started</returns>
        public static bool Execute(string file, string args)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, args)
            {
                UseShellExecute = false,
                CreateNoWindow = true
            };
            try
            {
                using (Process process = Process.Start(info))
                {
                    return process != null;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs a program to its end.
        /// </summary>
        /// <param name="output">what the program wrote to its standard output, null if it could not start</param>
        /// <returns>the program's exit code, -1 if it could not start</returns>
        public static int Execute(string file, string args, out string output)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, args)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true
            };
            try
            {
                using (Process process = Process.Start(info))
                {
                    output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    return process.ExitCode;
                }
            }
            catch
            {
                output = null;
                return -1;
            }
        }
    }
}
