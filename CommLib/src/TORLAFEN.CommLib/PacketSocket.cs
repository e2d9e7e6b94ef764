/*
 * Frames byte arrays over a connected Socket with a 4-byte length prefix, and reads frames back by
 * reading the prefix and then exactly that many bytes. Blocking calls loop in chunks of at most
 * MaxBuf and treat a zero-byte transfer as a disconnect. The asynchronous read chains callbacks
 * through a private AsyncResult. First the prefix buffer fills, then it is swapped for the
 * payload, and the caller's callback runs once on success or error.
 */
using System;
using System.Net.Sockets;
using System.IO;

namespace TORLAFEN.CommLib
{
    public class PacketSocket : IDisposable
    {
        const int MaxBuf = 65536;
        /// <summary>
        /// Payload limit of 256 * 1048576 = 268,435,456 bytes, checked before any payload buffer is
        /// allocated.
        /// </summary>
        const int MaxLen = 256 * 1048576;
        Socket m_Sock;
        private byte[] lenbuf = new byte[4];
        private byte[] packet;
        /// <summary>
        /// Counts whole frames, not bytes.
        /// </summary>
        private long m_InCount;
        private long m_OutCount;

        public PacketSocket(Socket sock)
        {
            m_Sock = sock;
            Init();
        }

        public void Write(byte[] buffer)
        {
            WriteLen(AddLength(buffer));
        }

        /// <summary>
        /// BinaryWriter writes packet.Length as a little-endian int before the payload, so a
        /// 10-byte payload becomes 14 bytes starting 0A 00 00 00.
        /// </summary>
        byte[] AddLength(byte[] packet)
        {
            MemoryStream ms = new MemoryStream(packet.Length + 4);
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(packet.Length);
            bw.Write(packet, 0, packet.Length);
            byte[] AllData = ms.ToArray();
            ms.Dispose();
            return AllData;
        }

        /// <summary>
        /// Loops because Send may take fewer bytes than offered; the frame is counted only after
        /// every byte is sent.
        /// </summary>
        public void WriteLen(byte[] buf)
        {
            int i = 0;
            while (i < buf.Length)
            {
                int sent = m_Sock.Send(buf, i, Math.Min(MaxBuf, buf.Length - i), SocketFlags.None);
                if (sent == 0) throw new IOException("Disconnected");
                i += sent;
            }
            m_OutCount++;
        }

        public byte[] Read()
        {
            // BitConverter decodes the prefix in machine byte order, which matches BinaryWriter's
            // little-endian prefix on little-endian hosts.
            ReadLen(lenbuf, 4);
            int length = BitConverter.ToInt32(lenbuf, 0);
            // A zero length passes this check and yields an empty array.
            if (length > MaxLen || length < 0) throw new IOException("Invalid packet length");

            packet = new byte[length];
            ReadLen(packet, length);
            m_InCount++;
            return packet;
        }

        /// <summary>
        /// Receive may return fewer bytes than asked, so this loops until exactly length bytes are
        /// in buf; a return of 0 means the peer closed.
        /// </summary>
        void ReadLen(byte[] buf, int length)
        {
            int i = 0;
            while (i < length)
            {
                int count = m_Sock.Receive(buf, i, Math.Min(MaxBuf, length - i), SocketFlags.None);
                if (count == 0) throw new IOException("Disconnected");
                i += count;
            }
        }

        /// <summary>
        /// Any exception is swallowed, so closing an already broken socket does not throw.
        /// </summary>
        internal void Close()
        {
            try
            {
                if (m_Sock.Connected) m_Sock.Disconnect(false);
                m_Sock.Close();
            }
            catch{}
        }

        public string GetStats()
        {
            // Divides frame counts by 1024, e.g. 2048 frames in and 512 out print Rcv: 2.0K and
            // Wrt: 0.5K.
            return string.Format("Rcv: {0:#,0.0}K\tWrt: {1:#,0.0}K", m_InCount / 1024.0, m_OutCount / 1024.0);
        }

        public override string ToString()
        {
            try
            {
                return m_Sock.RemoteEndPoint.ToString();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        void Init()
        {
        }

        #region IAsync

        public IAsyncResult BeginWrite(byte[] buf, AsyncCallback callback, object state)
        {
            byte[] databuf = AddLength(buf);
            return m_Sock.BeginSend(databuf, 0, databuf.Length, SocketFlags.None, callback, state);
        }

        public void EndWrite(IAsyncResult ar)
        {
            m_Sock.EndSend(ar);
            m_OutCount++;
        }

        /// <summary>
        /// The returned result has no wait handle, so completion is seen only through the callback,
        /// which then calls EndRead for the payload.
        /// </summary>
        internal IAsyncResult BeginRead(AsyncCallback callback)
        {
            AsyncResult ar = new AsyncResult();
            ar.Callback = callback;
            ar.Buffer = new byte[4];
            ar.BufPos = 0;
            ar.InternalCallback = OnLenRead;
            DoRead(ar);
            return ar;
        }

        void OnLenRead(IAsyncResult ar)
        {
            AsyncResult result = ar as AsyncResult;
            byte[] prefix = result.Buffer;

            // Runs once all 4 prefix bytes are in Buffer; a prefix of 5 swaps in a new 5-byte
            // Buffer, resets BufPos and makes OnPacketRead the next step.
            int length = BitConverter.ToInt32(prefix, 0);
            if (length > MaxLen)
            {
                result.Exception = new IOException("Invalid packet length");
                result.Complete();
                return;
            }
            else if (length == 0)
            {
                // A zero-length frame completes at once, with no zero-byte receive issued.
                result.Buffer = new byte[length];
                result.BufPos = 0;
                result.Complete();
                return;
            }

            result.Buffer = new byte[length];
            result.BufPos = 0;
            result.InternalCallback = OnPacketRead;
            DoRead(result);
        }

        void OnPacketRead(IAsyncResult ar)
        {
            AsyncResult result = ar as AsyncResult;
            result.Complete();
        }

        /// <summary>
        /// Asks only for the bytes still missing, capped at MaxBuf; a synchronous BeginReceive
        /// failure completes the read with that exception.
        /// </summary>
        void DoRead(AsyncResult ar)
        {
            try
            {
                m_Sock.BeginReceive(ar.Buffer, ar.BufPos, Math.Min(ar.Buffer.Length - ar.BufPos, MaxBuf),
                    SocketFlags.None, OnRead, ar);
            }
            catch (Exception ex)
            {
                ar.Exception = ex;
                ar.Complete();
            }
        }

        /// <summary>
        /// AsyncState of the socket's result is our AsyncResult. Each callback advances BufPos and
        /// reissues DoRead until the buffer is full, then runs InternalCallback, while zero bytes
        /// or an exception complete the read with an error.
        /// </summary>
        void OnRead(IAsyncResult ar)
        {
            AsyncResult state = ar.AsyncState as AsyncResult;
            try
            {
                int count = m_Sock.EndReceive(ar);
                if (count == 0)
                {
                    state.Exception = new IOException("Disconnected");
                    state.Complete();
                    return;
                }

                state.BufPos += count;
                if (state.BufPos < state.Buffer.Length)
                    DoRead(state);
                else
                    state.InternalCallback(state);
            }
            catch (Exception ex)
            {
                state.Exception = ex;
                state.Complete();
            }
        }

        public byte[] EndRead(IAsyncResult ar)
        {
            AsyncResult result = ar as AsyncResult;
            if (result.Exception != null)
                throw result.Exception;
            return result.Buffer;
        }

        #endregion

        class AsyncResult : IAsyncResult, IDisposable
        {
            public Exception Exception;
            public byte[] Buffer;
            public int BufPos;
            public AsyncCallback Callback;
            public AsyncCallback InternalCallback;

            public object AsyncState
            {
                get { return null; }
            }

            public System.Threading.WaitHandle AsyncWaitHandle
            {
                get { return null; }
            }

            /// <summary>
            /// The setter ANDs, so once false the value stays false.
            /// </summary>
            bool m_sync = true;
            public bool CompletedSynchronously
            {
                get { return m_sync; }
                set { m_sync &= value; }
            }

            volatile bool m_completed = false;
            public bool IsCompleted
            {
                get
                {
                    return m_completed;
                }  
            }

            /// <summary>
            /// The flag lets the caller's callback run at most once, even if several error paths
            /// reach here.
            /// </summary>
            public void Complete()
            {
                if (!m_completed)
                {
                    m_completed = true;
                    Callback(this);
                    Callback = null;
                }
            }

            
            #region IDisposable Members

            public void Dispose()
            {
            }

            #endregion
        }

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion

        internal void DropQueue()
        {
        }
    }
}
