using nfapinet;
using System;
using System.Runtime.InteropServices;

namespace AT.Lib.Net
{
    /// <summary>
    /// Holds one intercepted TCP or UDP packet as a managed copy so it can be queued and
    /// re-injected later, after the native buffers it came from are gone.
    /// </summary>
    public class ATNetPacket
    {
        /// <summary>
        /// Counts come from the enum names, so adding a member to the enum changes these sizes.
        /// </summary>
        public static int DIRECTIONS = Enum.GetNames(typeof(AT_NET_DIRECTION)).Length; // Send, Recv
        public static int PKT_TYPES = Enum.GetNames(typeof(AT_NET_PKT_TYPE)).Length; // TCP, UDP

        private AT_NET_PKT_TYPE type;
        private AT_NET_DIRECTION direction;
        private ulong id;

        private byte[] buf;
        private int buf_len;

        private byte[] remote;
        private int remote_len;

        private byte[] options;
        private int options_len;

        public ATNetExeInfo exe;
        /// <summary>
        /// Shared counter for serial numbers; it is incremented without a lock, so packets built on
        /// different threads may repeat a number.
        /// </summary>
        public static uint SN = 0;
        public uint serial_number;
        /// <summary>
        /// UDP form: copies the payload, a fixed 28-byte remote address block and the options,
        /// because the native pointers are only valid during the callback.
        /// </summary>
        public ATNetPacket(ATNetExeInfo exe, AT_NET_DIRECTION direction, ulong id, IntPtr buf, int len, IntPtr remoteAddress, IntPtr options, int optionsLen)
        {
            serial_number = SN++;
            this.exe = exe;
            this.type = AT_NET_PKT_TYPE.UDP;
            this.direction = direction;
            this.id = id;
            this.buf_len = len;
            this.buf = new byte[len];
            Marshal.Copy(buf, this.buf, 0, len);
            // Exactly 28 bytes are always read from remoteAddress, so the pointer must cover at
            // least that many.
            this.remote = new byte[28];
            this.remote_len = 28;
            Marshal.Copy(remoteAddress, this.remote, 0, remote_len);
            this.options_len = optionsLen;
            this.options = new byte[options_len];
            Marshal.Copy(options, this.options, 0, options_len);
        }

        /// <summary>
        /// TCP form: only the payload is copied; remote and options stay null and options_len stays
        /// 0.
        /// </summary>
        public ATNetPacket(ATNetExeInfo exe, AT_NET_DIRECTION direction, ulong id, IntPtr buf, int len)
        {
            serial_number = SN++;
            this.exe = exe;
            this.type = AT_NET_PKT_TYPE.TCP;
            this.direction = direction;
            this.id = id;
            this.buf_len = len;
            this.buf = new byte[len];
            Marshal.Copy(buf, this.buf, 0, len);
        }

        public int Len
        {
            get
            {
                // For UDP the options bytes are included, so this is larger than the payload
                // alone.
                return buf_len + options_len;
            }
        }

        public AT_NET_PKT_TYPE Type
        {
            get
            {
                return this.type;
            }
        }

        public AT_NET_DIRECTION Direction
        {
            get
            {
                return this.direction;
            }
        }

        public ulong ID
        {
            get
            {
                return this.id;
            }
        }

        /// <summary>
        /// Sets the connection state to 0 before re-injecting in the packet's own direction; an
        /// unknown direction leaves the result as NF_STATUS_FAIL.
        /// </summary>
        public NF_STATUS PostProcess()
        {
            NF_STATUS status = NF_STATUS.NF_STATUS_FAIL;
            if (Type == AT_NET_PKT_TYPE.TCP)
            {
                NFAPI.nf_tcpSetConnectionState(ID, 0);
            }
            else if (Type == AT_NET_PKT_TYPE.UDP)
            {
                NFAPI.nf_udpSetConnectionState(ID, 0);
            }
            if (Direction == AT_NET_DIRECTION.SEND)
            {
                status = PostSend();
            }
            else if (Direction == AT_NET_DIRECTION.RECV)
            {
                status = PostReceive();
            }
            return status;
        }

        public unsafe NF_STATUS PostSend()
        {
            // The arrays are pinned only for the length of the native call, so the driver must not
            // keep the pointers after it returns.
            fixed (byte* p = buf)
            {
                if (Type == AT_NET_PKT_TYPE.TCP)
                {
                    return NFAPI.nf_tcpPostSend(ID, (IntPtr)p, buf_len);
                } 
                else if (Type == AT_NET_PKT_TYPE.UDP)
                {
                    fixed (byte* dst_ptr = remote)
                    {
                        fixed (byte* opt = options)
                        {
                            return NFAPI.nf_udpPostSend(ID, (IntPtr)dst_ptr, (IntPtr)p, buf_len, (IntPtr)opt);
                        }
                    }
                }
            }
            // Reached only when Type is neither TCP nor UDP.
            return NF_STATUS.NF_STATUS_IO_ERROR;
        }

        public unsafe NF_STATUS PostReceive()
        {
            fixed (byte* p = buf)
            {
                if (Type == AT_NET_PKT_TYPE.TCP)
                {
                    return NFAPI.nf_tcpPostReceive(ID, (IntPtr)p, buf_len);
                }
                else if (Type == AT_NET_PKT_TYPE.UDP)
                {
                    fixed (byte* dst_ptr = remote)
                    {
                        fixed (byte* opt = options)
                        {
                            return NFAPI.nf_udpPostReceive(ID, (IntPtr)dst_ptr, (IntPtr)p, buf_len, (IntPtr)opt);
                        }
                    }
                }
            }
            return NF_STATUS.NF_STATUS_IO_ERROR;
        }
    }
}
