using AT.Lib.Net;
using nfapinet;

namespace AT.Lib.Core
{
    /// <summary>
    /// The QoS engine: the packet-filter driver and the event handler that feeds the groups.
    /// </summary>
    public class ATNetCore
    {
        public ATNetEvents events = new ATNetEvents();
        bool enabled = false;

        /// <summary>
        /// Starts the driver with the event handler and turns filtering on; false if the driver
        /// cannot start.
        /// </summary>
        public bool Start()
        {
            if (NFAPI.nf_init("tordarix", events) != NF_STATUS.NF_STATUS_SUCCESS)
            {
                return false;
            }
            IsEnabled = true;
            return true;
        }

        public void Stop()
        {
            ATNetRule.Clear();
            NFAPI.nf_free();
        }

        /// <summary>
        /// QoS on gives the driver its rules, so traffic reaches the handler; off takes them away.
        /// </summary>
        public bool IsEnabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                if (enabled)
                {
                    ATNetRule.Reset();
                }
                else
                {
                    ATNetRule.Clear();
                }
            }
        }
    }
}
