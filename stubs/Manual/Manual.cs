// Stand-in for Manual.exe, the maker's manual viewer that TordaRix's help button starts from its
// own folder. It shows no manual: it records that it was started, with its command line, as a
// line in the file named by MANUAL_LOG (else on stdout).
using System;
using System.IO;

namespace Manual
{
    static class Program
    {
        static void Main(string[] args)
        {
            string line = "Manual.exe " + string.Join(" ", args);
            string log = Environment.GetEnvironmentVariable("MANUAL_LOG");
            if (string.IsNullOrEmpty(log))
            {
                Console.WriteLine(line);
            }
            else
            {
                File.AppendAllText(log, line + Environment.NewLine);
            }
        }
    }
}
