// Stand-in for ScanWifi.exe, the Wi-Fi adapter's scanner (a device that is not here). The networks
// in range live in the file named by SCANWIFI_NETWORKS, one a line:
//     BSSID|SSID|band GHz|channel|signal %|gateway
// A network with a gateway is one the adapter is connected to.
//   ScanWifi.exe list  prints {"current":[...],"all":[...]} as TordaRix's GWiFi reads it
//   ScanWifi.exe scan  asks the adapter for a new scan: here the next list reads the file again
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace ScanWifi
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "scan")
            {
                return 0;
            }
            if (args.Length != 1 || args[0] != "list")
            {
                Console.Error.WriteLine("usage: ScanWifi.exe list|scan");
                return 1;
            }
            var current = new List<Dictionary<string, object>>();
            var all = new List<Dictionary<string, object>>();
            string file = Environment.GetEnvironmentVariable("SCANWIFI_NETWORKS");
            if (file != null && File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] f = line.Split('|');
                    if (line.StartsWith("#") || f.Length < 5)
                    {
                        continue;
                    }
                    bool connected = f.Length > 5 && f[5].Trim() != "";
                    var network = new Dictionary<string, object>
                    {
                        ["BSSID"] = f[0].Trim(),
                        ["SSID"] = f[1],
                        ["Gateway"] = connected ? f[5].Trim() : null,
                        ["Band"] = double.Parse(f[2], CultureInfo.InvariantCulture),
                        ["Channel"] = int.Parse(f[3]),
                        ["Signal"] = int.Parse(f[4]),
                        ["Current"] = connected,
                    };
                    all.Add(network);
                    if (connected)
                    {
                        current.Add(network);
                    }
                }
            }
            Console.WriteLine(JsonConvert.SerializeObject(new { current, all }));
            return 0;
        }
    }
}
