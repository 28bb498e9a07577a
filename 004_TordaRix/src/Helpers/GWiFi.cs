/*
 * Maps Wi-Fi centre frequencies to channel numbers and bands, and runs an external ScanWifi.exe
 * from the executable's directory to scan or list networks. A static constructor walks the
 * frequency table once through Freq2Channel to fill BandChannels with each band's sorted channels.
 * GetWifiList asks the helper for its list and deserializes the JSON it prints into GWifiInfoList,
 * while ScanWifi starts a scan in the background without waiting.
 */
using AT.Lib;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace TordaRix.Helpers
{
    public class GWifiInfo
    {
        public string BSSID;
        public string SSID;
        public string Gateway;
        public double Band;
        public int Channel;
        public int Signal;
        public bool Current;
    }

    public class GWifiInfoList
    {
        public IList<GWifiInfo> current;
        public IList<GWifiInfo> all;
    }

    public class GWiFi : GameTurbo.Helpers.GHelper<GWiFi>
    {
        /// <summary>
        /// Keys are centre frequencies in kHz (2412000 is 2412 MHz, channel 1). Some channels
        /// appear under two keys, as 132 for 3660000 and 3662500, and channel numbers repeat across
        /// bands, so a channel alone does not identify a frequency.
        /// </summary>
        static Dictionary<uint, int> FreqChannelMap = new Dictionary<uint, int>()
        {
            { 2412000, 1 },
            { 2417000, 2 },
            { 2422000, 3 },
            { 2427000, 4 },
            { 2432000, 5 },
            { 2437000, 6 },
            { 2442000, 7 },
            { 2447000, 8 },
            { 2452000, 9 },
            { 2457000, 10 },
            { 2462000, 11 },
            { 2467000, 12 },
            { 2472000, 13 },
            { 2484000, 14 },
            { 3657500,131 },
            { 3662500,132 },
            { 3660000,132 },
            { 3667500,133 },
            { 3665000,133 },
            { 3672500,134 },
            { 3670000,134 },
            { 3677500,135 },
            { 3682500,136 },
            { 3680000,136 },
            { 3687500,137 },
            { 3685000,137 },
            { 3689500,138 },
            { 3690000,138 },
            { 5035000,  7 },
            { 5040000,  8 },
            { 5045000,  9 },
            { 5055000, 11 },
            { 5060000, 12 },
            { 5080000, 16 },
            { 5160000, 32 },
            { 5170000, 34 },
            { 5180000, 36 },
            { 5190000, 38 },
            { 5200000, 40 },
            { 5210000, 42 },
            { 5220000, 44 },
            { 5230000, 46 },
            { 5240000, 48 },
            { 5250000, 50 },
            { 5260000, 52 },
            { 5270000, 54 },
            { 5280000, 56 },
            { 5290000, 58 },
            { 5300000, 60 },
            { 5310000, 62 },
            { 5320000, 64 },
            { 5340000, 68 },
            { 5480000, 96 },
            { 5500000,100 },
            { 5510000,102 },
            { 5520000,104 },
            { 5530000,106 },
            { 5540000,108 },
            { 5550000,110 },
            { 5560000,112 },
            { 5570000,114 },
            { 5580000,116 },
            { 5590000,118 },
            { 5600000,120 },
            { 5610000,122 },
            { 5620000,124 },
            { 5630000,126 },
            { 5640000,128 },
            { 5660000,132 },
            { 5670000,134 },
            { 5680000,136 },
            { 5690000,138 },
            { 5700000,140 },
            { 5710000,142 },
            { 5720000,144 },
            { 5745000,149 },
            { 5755000,151 },
            { 5765000,153 },
            { 5775000,155 },
            { 5785000,157 },
            { 5795000,159 },
            { 5805000,161 },
            { 5825000,165 },
            { 5845000,169 },
            { 5865000,173 },
            { 4915000,183 },
            { 4920000,184 },
            { 4925000,185 },
            { 4935000,187 },
            { 4940000,188 },
            { 4945000,189 },
            { 4960000,192 },
            { 4980000,196 },
            { 58320000, 1 },
            { 60480000, 2 },
            { 62640000, 3 },
            { 64800000, 4 },
            { 66960000, 5 },
            { 69120000, 6 }
        };

        /// <summary>
        /// Keys are the only bands Freq2Channel can return for a table entry, so the static
        /// constructor's indexer always finds a list; a channel listed under two frequencies is
        /// added twice.
        /// </summary>
        public static Dictionary<double, List<int>> BandChannels { get; set; } = new Dictionary<double, List<int>>
        {
            { 2.4 , new List<int>() },
            { 3.6 , new List<int>() },
            { 5.0 , new List<int>() },
            { 60.0, new List<int>() },
        };
        static GWiFi()
        {
            foreach(var kv in FreqChannelMap)
            {
                if (Freq2Channel(kv.Key, out var channel, out var band))
                {
                    BandChannels[band].Add(channel);
                }
            }
            foreach(var kv in BandChannels)
            {
                // Orders each band ascending, e.g. the 5.0 list begins 7, 8, 9, while the entries
                // 183 to 196, above the 4900000 threshold, sort to its end.
                kv.Value.Sort((a, b) => { return a.CompareTo(b); });
            }
        }

        static public bool Freq2Channel(uint freq, out int channel, out double band)
        {
            channel = 0;
            band = 0.0;
            // An unknown frequency returns false with channel 0 and band 0.0; otherwise the
            // thresholds pick the band, e.g. 5180000 gives channel 36 in band 5.0.
            if (!FreqChannelMap.ContainsKey(freq)) return false;
            channel = FreqChannelMap[freq];
            if (freq > 58000_000)
            {
                band = 60.0;
            }
            else if (freq > 4900_000)
            {
                band = 5.0;
            }
            else if (freq > 3600_000)
            {
                band = 3.6;
            }
            else
            {
                band = 2.4;
            }

            return true;
        }

        public static GWifiInfoList GetWifiList()
        {
            GWifiInfoList wifi = null;
            // Any failure, from starting the helper or parsing its output, is swallowed and null
            // is returned, so callers must check for null.
            try
            {
                string res;
                ATProcess.Execute(Path.Combine(ATWin.ExeDir, "ScanWifi.exe"), "list", out res);
                wifi = JsonConvert.DeserializeObject<GWifiInfoList>(res);
            }
            catch { }
            return wifi;
        }

        public static void ScanWifi()
        {
            // Runs the scan on the thread pool and returns at once with the helper's result
            // discarded, so a following GetWifiList call may not yet see the new scan.
            Task.Run(() =>
            {
                string res;
                return ATProcess.Execute(Path.Combine(ATWin.ExeDir, "ScanWifi.exe"), "scan", out res);
            });
        }
    }
}
