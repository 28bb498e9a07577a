using nfapinet;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Timers;

namespace AT.Lib.Net
{ 
    public delegate void TimerElapsedCallback(ulong pointer);

    public class ATNetQoS : ATNetStatistics
    {
        public static int PRIORITIES = Enum.GetNames(typeof(AT_NET_PRIORITY_TYPE)).Length;
        /// <summary>
        /// Each statistics slot covers one second of traffic.
        /// </summary>
        public const uint INTERVAL = 1000; // 1 sec

        private System.Timers.Timer timer;
        public TimerElapsedCallback timer_elapsed_cb = null;
        public bool qos_enabled = true;

        // ATNet read statistics throughout sec.
        private ulong pointer;

        #region Buffers
        public static bool buffers_enabled = true;
        // buffers ordering with packet
        private static ConcurrentQueue<ATNetPacket>[] buffers = new ConcurrentQueue<ATNetPacket>[Enum.GetValues(typeof(AT_NET_PRIORITY_TYPE)).Length];
        private static ManualResetEvent buffers_event = new ManualResetEvent(false);
        private static Thread buffer_handler = null;

        public static bool queue_enabled = true;
        // Packets would be sent to network in sequence with this queue
        // it is multi-thread safe.
        public static int QUEUE_THREADS = 1;
        private static ConcurrentQueue<ATNetPacket> queue = new ConcurrentQueue<ATNetPacket>();
        private static ManualResetEvent queue_event = new ManualResetEvent(false);
        private static Thread[] queue_handler;

        /// <summary>
        /// The batch per pass is (PRIORITIES - priority) * queue_batch. With 6 priorities and a
        /// batch of 10, HIGHEST (1) takes 50 packets and LOWEST (5) takes 10.
        /// </summary>
        private static int queue_batch = 10; // It should not less than number of priorities. 
        #endregion

        /// <summary>
        /// The handler threads start before the buffer queues exist, so a packet enqueued that
        /// early would hit a null entry.
        /// </summary>
        static ATNetQoS()
        {
            // one thread for one core to handle queue
            // It is not recommend a number of threads which is over than a number of CPU cores.
            queue_handler = new Thread[QUEUE_THREADS];
            for(int i = 0; i < QUEUE_THREADS; ++i){
                queue_handler[i] = new Thread(QueueHandlerThread);
                queue_handler[i].IsBackground = true;
                queue_handler[i].Start();
            }
            buffer_handler = new Thread(PriorityBufferHandlerThread);
            buffer_handler.IsBackground = true;
            buffer_handler.Start();
            foreach(AT_NET_PRIORITY_TYPE priority in Enum.GetValues(typeof(AT_NET_PRIORITY_TYPE)))
            {
                buffers[(int)priority] = new ConcurrentQueue<ATNetPacket>();
            }
        }

        public ATNetQoS()
        {
            timer = new System.Timers.Timer();
            timer.Interval = INTERVAL;
            timer.Elapsed += TimerElapsedCallback;
            timer.Start(); // Item POINTER would be increased in this event.
        }

        /// <summary>
        /// Runs only when an instance is finalized, yet it stops the static workers that every
        /// instance shares.
        /// </summary>
        ~ATNetQoS()
        {
            queue_enabled = false;
            for(int i =0; i < QUEUE_THREADS; ++i)
            {
                queue_event.Set();
            }
            buffers_enabled = false;
            buffers_event.Set();              
        }

        private void TimerElapsedCallback(object sender, ElapsedEventArgs e)
        {
            // The slot after the current one is cleared before it becomes current, so each second
            // starts counting from zero.
            Reset((pointer + 1) % SECONDS);
            pointer++;
            if (timer_elapsed_cb != null)
            {
                timer_elapsed_cb(Pointer);
            }
            // Check priority buffers.
            buffers_event.Set();
        }

        public ulong Pointer
        {
            get
            {
                return pointer % SECONDS;
            }
        }

        public void CountPkt(AT_NET_PKT_TYPE pkt_type, AT_NET_DIRECTION direction, int len)
        { 
            CountPkt(pkt_type, Pointer, direction, len);
        }

        public ulong[] GetBytes(AT_NET_DIRECTION direction)
        {
            // The result is filled from its end, ordered relative to the current slot.
            ulong offset = Pointer;
            ulong[] result = new ulong[ATNetQoS.SECONDS];
            for(ulong i = 0; i < ATNetQoS.SECONDS; ++i)
            {
                result[ATNetQoS.SECONDS - i - 1] = GetByte(offset, direction);
                offset = (offset + 1) % ATNetStatistics.SECONDS;
            }
            return result;
        }

        public ulong GetByte(AT_NET_DIRECTION direction)
        {
            return GetByte(Pointer, direction);
        }

        public ulong GetBytePrevious(AT_NET_DIRECTION direction)
        {
            // At pointer 0 this reads slot 0, the current second, because there is no earlier
            // second yet.
            return GetByte((pointer > 0 ? pointer - 1 : 0) % ATNetStatistics.SECONDS, direction);
        }

        public void Print()
        {
            Print(Pointer);
        }

        public static bool EnqueuePriorityBuffer(ATNetPacket pkt, AT_NET_PRIORITY_TYPE priority_type)
        {
            buffers[(int)priority_type].Enqueue(pkt);
            buffers_event.Set();
            return true;
        }

        public static bool DequeuePriorityBuffer(AT_NET_PRIORITY_TYPE priority_type, out ATNetPacket pkt)
        {
            return buffers[(int)priority_type].TryDequeue(out pkt);
        }

        public static int CountBuffer(AT_NET_PRIORITY_TYPE priority_type)
        {
            return buffers[(int)priority_type].Count;
        }

        /// <summary>
        /// Sends EXTREME packets at once and without a limit. Other levels are batched by the
        /// weights above, so higher priorities move more packets on each pass.
        /// </summary>
        private static void PriorityBufferHandlerThread()
        {
            // Dequeue all packets from buffer
            // Enqueue accourding packet's priority to send them out.
            // Filter packet's priority and send them out from buffer; however it also has limit to read packets from those buffers by batch.
            while (true)
            {
                buffers_event.WaitOne();
                // The reset comes before draining, so a Set that lands during the drain is not
                // lost: it leads to another round.
                buffers_event.Reset();
                // Loop to process all queue even if all packets was added after exit a loop.
                int process_cnt;
                // Repeats until a whole pass moves nothing, so packets that arrive during a pass
                // are not left waiting for the next signal.
                do{
                    process_cnt = 0;
                    foreach (AT_NET_PRIORITY_TYPE priority in Enum.GetValues(typeof(AT_NET_PRIORITY_TYPE)))
                    {
                        // EXTREME packets are not counted in process_cnt, so they alone never
                        // cause another pass.
                        if (priority == AT_NET_PRIORITY_TYPE.EXTREME)
                        {
                            // No delay.
                            while (true)
                            {
                                ATNetPacket pkt;
                                if (!DequeuePriorityBuffer(priority, out pkt))
                                {
                                    break;
                                }
                                pkt.PostProcess();
                            }
                        }
                        else
                        {
                            for (int i = 0; i < ((PRIORITIES - (int)priority) * queue_batch); ++i)
                            {
                                ATNetPacket pkt;
                                if (!DequeuePriorityBuffer(priority, out pkt))
                                {
                                    break;
                                }
                                process_cnt++;
                                // Skip bwc process
                                if (!buffers_enabled || !queue_enabled)
                                {
                                    pkt.PostProcess();
                                }
                                else
                                {
                                    queue.Enqueue(pkt);
                                    queue_event.Set();
                                }
                            }
                        }
                    }
                } while (process_cnt != 0);
            }
        }

        public bool Enabled
        {
            get
            {
                // Reads as false when the static buffers_enabled is off, even if this instance's
                // qos_enabled is true.
                return qos_enabled && buffers_enabled;
            }
            set
            {
                qos_enabled = value;
            }
        }

        private static void QueueHandlerThread()
        {
            while (true)
            {
                queue_event.WaitOne();
                // Reset before the drain, as above.
                queue_event.Reset();
                while(queue.TryDequeue(out ATNetPacket pkt))
                {
                    pkt.PostProcess();
                }
            }
        }
    }
}
