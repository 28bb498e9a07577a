using System;

namespace AT.Lib.Net
{
    /// <summary>
    /// Per-second traffic statistics: bytes of each packet type (TCP, UDP) in each direction, kept
    /// in a ring of SECONDS slots. The caller chooses the slot (ATNetQoS moves it every second).
    /// </summary>
    public class ATNetStatistics
    {
        /// <summary>
        /// Number of one-second slots kept, which is also the length of the history.
        /// </summary>
        public const uint SECONDS = 60;

        private ulong[,,] bytes = new ulong[SECONDS, ATNetPacket.PKT_TYPES, ATNetPacket.DIRECTIONS];
        private Object locker = new Object();

        public void Reset(ulong slot)
        {
            lock (locker)
            {
                for (int type = 0; type < ATNetPacket.PKT_TYPES; ++type)
                {
                    for (int direction = 0; direction < ATNetPacket.DIRECTIONS; ++direction)
                    {
                        bytes[slot, type, direction] = 0;
                    }
                }
            }
        }

        public void CountPkt(AT_NET_PKT_TYPE pkt_type, ulong slot, AT_NET_DIRECTION direction, int len)
        {
            lock (locker)
            {
                bytes[slot, (int)pkt_type, (int)direction] += (ulong)len;
            }
        }

        /// <summary>
        /// Bytes of all packet types in one direction during one slot.
        /// </summary>
        public ulong GetByte(ulong slot, AT_NET_DIRECTION direction)
        {
            ulong sum = 0;
            lock (locker)
            {
                for (int type = 0; type < ATNetPacket.PKT_TYPES; ++type)
                {
                    sum += bytes[slot, type, (int)direction];
                }
            }
            return sum;
        }

        public void Print(ulong slot)
        {
            foreach (AT_NET_PKT_TYPE type in Enum.GetValues(typeof(AT_NET_PKT_TYPE)))
            {
                Console.WriteLine("[{0}] {1} send {2} recv {3}", slot, type,
                    bytes[slot, (int)type, (int)AT_NET_DIRECTION.SEND], bytes[slot, (int)type, (int)AT_NET_DIRECTION.RECV]);
            }
        }
    }
}
