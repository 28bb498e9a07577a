using nfapinet;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace AT.Lib.Net
{
    // Used to control internet connection of all PID.
    public static class ATNetRule
    {
        /// <summary>
        /// Base rules: loopback 127/8 is allowed without filtering, and everything else is filtered
        /// with connect requests reported.
        /// </summary>
        private static List<NF_RULE> rule_base = new List<NF_RULE>() {
            new NF_RULE()
            {
                filteringFlag = (uint)NF_FILTERING_FLAG.NF_ALLOW,
                ip_family = 2, // IPv4
                remoteIpAddress = IPAddress.Parse("127.0.0.1").GetAddressBytes(),
                remoteIpAddressMask = IPAddress.Parse("255.0.0.0").GetAddressBytes()
            },
            new NF_RULE()
            {
                filteringFlag = (uint)(NF_FILTERING_FLAG.NF_FILTER | NF_FILTERING_FLAG.NF_INDICATE_CONNECT_REQUESTS)
            }
        };
        public static Dictionary<uint, NF_RULE> rule_pass = new Dictionary<uint, NF_RULE>();
        static object locker = new object();

        public static void Clear()
        {
            lock(locker)
            {
                rule_pass.Clear();
            }
            NFAPI.nf_deleteRules();
        }
        
        public static void AddPass(uint pid)
        {
            lock (locker)
            {
                if (rule_pass.ContainsKey(pid)) { return; }
                NF_RULE pass_rule = new NF_RULE()
                {
                    filteringFlag = (uint)NF_FILTERING_FLAG.NF_ALLOW,
                    processId = pid
                };
                // The per-process allow rule goes to the driver now. Reset places these pass rules
                // ahead of the base rules.
                NFAPI.nf_addRule(pass_rule, 1);
                rule_pass[pid] = pass_rule;
            }
        }
        
        /// <summary>
        /// The rule is only forgotten here; the driver keeps it until Reset or Clear.
        /// </summary>
        public static void DelPass(uint pid)
        {
            lock (locker)
            {
                if (!rule_pass.ContainsKey(pid)) { return; }
                rule_pass.Remove(pid);
            }
        }

        public static void Reset()
        {
            lock (locker)
            {
                try
                {
                    // Pass rules come first, so a listed process matches its allow rule before the
                    // catch-all filter rule.
                    NF_RULE[] all_rules = rule_pass.Values.Concat(rule_base).ToArray();
                    NFAPI.nf_setRules(all_rules);
                    return;
                }
                catch { }
            }
        }
    }
}
