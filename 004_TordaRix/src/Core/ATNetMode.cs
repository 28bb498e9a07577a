using AT.Lib.Net;
using System.Collections.Generic;

namespace AT.Lib.Core
{
    /// <summary>
    /// One QoS mode: the policy of each group, as gf.db holds it for the mode.
    /// </summary>
    public class ATNetMode
    {
        public class Policy
        {
            public AT_NET_PRIORITY_TYPE priority = AT_NET_PRIORITY_TYPE.MEDIUM;
            public AT_NET_RULE_TYPE rule = AT_NET_RULE_TYPE.LIMIT;
            public ulong upload;
            public ulong download;
            public int net;
            public bool block;
            public bool speed;
        }

        public Dictionary<AT_NET_GROUP_TYPE, Policy> policies = new Dictionary<AT_NET_GROUP_TYPE, Policy>();

        Policy Get(AT_NET_GROUP_TYPE group)
        {
            if (!policies.ContainsKey(group))
            {
                policies[group] = new Policy();
            }
            return policies[group];
        }

        public void SetPolicy(AT_NET_GROUP_TYPE group, AT_NET_PRIORITY_TYPE priority, AT_NET_RULE_TYPE rule, ulong upload, ulong download, int net)
        {
            Policy p = Get(group);
            p.priority = priority;
            p.rule = rule;
            p.upload = upload;
            p.download = download;
            p.net = net;
        }

        public void SetBlock(AT_NET_GROUP_TYPE group, bool block)
        {
            Get(group).block = block;
        }

        public void SetSpeed(AT_NET_GROUP_TYPE group, bool speed)
        {
            Get(group).speed = speed;
        }

        /// <summary>
        /// Gives the group this mode's policy. Block drops the group's traffic; a speed test lets
        /// it through uncapped; both keep the stored caps for later.
        /// </summary>
        public void Apply(ATNetGroup group)
        {
            if (!policies.ContainsKey(group.type)) return;
            Policy p = policies[group.type];
            group.block_enabled = p.block;
            group.speed_enabled = p.speed;
            group.SetRule(p.block ? AT_NET_RULE_TYPE.BLOCK : (p.speed ? AT_NET_RULE_TYPE.ALLOW : p.rule), p.upload, p.download);
            group.priority = p.priority;
            group.net_index = p.net;
        }
    }
}
