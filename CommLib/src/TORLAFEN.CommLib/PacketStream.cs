/*
 * Splits an underlying Stream into packets, each sent as a 4-byte length written by BinaryWriter
 * followed by that many bytes, and rebuilds whole packets from the incoming bytes. Both read paths
 * first ask Decode for a packet already held in m_RcvBuf, and only then read up to 16384 bytes
 * into m_buffer and pass them to Decode. Writes go one at a time: m_inWrite and m_WriteLock,
 * changed under lock(this), mark the writer in progress. Async writes that arrive while one is
 * running wait in m_Queue and are started by CheckQueue, while synchronous Write blocks on
 * m_WriteLock. A zero length decodes to an empty packet, used as a ping.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;

namespace TORLAFEN.CommLib
{
	public class PacketStream : IDisposable
	{
		/// <summary>
		/// Largest length header accepted (256 MiB); a negative or larger header makes Decode throw
		/// InvalidDataException.
		/// </summary>
		private const int MaxSize = 1024*1024*256;
		private const int bufsize = 16384;
		private Stream m_Stream;
		/// <summary>
		/// Receive scratch buffer shared by Read and the BeginRead/OnRead chain; each read fills it
		/// from offset 0.
		/// </summary>
		private byte[] m_buffer = new byte[bufsize];
		/// <summary>
		/// Holds received bytes: Position marks the first undecoded byte and Length marks the end
		/// of the received data.
		/// </summary>
		private MemoryStream m_RcvBuf = new MemoryStream(bufsize);
		/// <summary>
		/// Payload bytes of decoded non-empty packets, without the 4-byte headers; shown by
		/// GetStats.
		/// </summary>
		private long m_InCount = 0;

		private ManualResetEvent m_WriteLock = new ManualResetEvent(true);			// forbid parallel access to output stream
		private bool m_inWrite;													// to shedule new write operations
		private Queue<AsyncResult> m_Queue = new Queue<AsyncResult>();	// queued IAsyncResults
		/// <summary>
		/// Outgoing byte total shown by GetStats, advanced by both BeginWrite and Write.
		/// </summary>
		private long m_OutCount = 0;

		public PacketStream(Stream stream)
		{
			m_Stream = stream;
		}

		public IAsyncResult BeginRead (AsyncCallback callback)
		{
			AsyncResult ar = new AsyncResult(){Callback = callback};
			// Decode(null, 0) appends nothing and only checks what is already buffered, so a
			// packet left from an earlier read completes at once without touching the stream.
			ar.Buffer = Decode(null, 0);
			if (ar.Buffer != null)
			{
				ar.Complete();
			}
			else
			{
				m_Stream.BeginRead(m_buffer, 0, bufsize, new AsyncCallback(OnRead), ar);
			}
			return ar;
		}

		private void OnRead(IAsyncResult ar)
		{
			AsyncResult ar2 = (AsyncResult)ar.AsyncState;
			// The setter ANDs the value in, so once any step of the read chain completes
			// asynchronously the result stays asynchronous.
			ar2.CompletedSynchronously = ar.CompletedSynchronously;

			byte[] packet = null;
			try
			{
				int sz = m_Stream.EndRead(ar);
				// Zero bytes from EndRead means the peer closed; the stored EndOfStreamException
				// is rethrown by EndRead.
				if (sz == 0)
				{
					ar2.Exception = new EndOfStreamException("Connection closed");
					ar2.Complete();
					return;
				}

				packet = Decode(m_buffer, sz);
				// With no whole packet yet, another read reuses the same result object, which
				// completes only once a packet decodes; if CanRead is false it completes with a
				// null buffer.
				if (packet == null && m_Stream.CanRead)
				{
					m_Stream.BeginRead(m_buffer, 0, bufsize, new AsyncCallback(OnRead), ar2);
					return;
				}
			}
			catch (Exception ex)
			{
				// Exceptions from EndRead or Decode, such as InvalidDataException, are stored here
				// and rethrown by EndRead.
				ar2.Exception = ex;
			}

			ar2.Buffer = packet;
			ar2.Complete();
		}

		public byte[] EndRead(IAsyncResult ar)
		{
			var result = (AsyncResult)ar;
			// Blocks until Complete sets the event, then releases it, so each result is ended only
			// once.
			result.AsyncWaitHandle.WaitOne();
			result.Dispose();

			if (result.Exception != null)
			{
				throw result.Exception;
			}
			return result.Buffer;
		}

		public byte[] Read()
		{
			byte[] pending = Decode(null, 0);
			if (pending != null)
			{
				return pending;
			}

			int sz = m_Stream.Read(m_buffer, 0, bufsize);
			if (sz == 0)
			{
				throw new EndOfStreamException("Connection closed");
			}

			byte [] packet = Decode(m_buffer, sz);
			if (packet == null)
			{
				// Each recursive call reads and appends one more chunk until Decode returns a
				// whole packet.
				return Read();
			}

			return packet;
		}

		/// <summary>
		/// Returns at most one packet per call, or null while a header or body is incomplete. With
		/// 12 bytes buffered and header 8, it reads the 8-byte body and position equals length.
		/// With 10 bytes buffered, only 6 body bytes remain, so the position goes back to oldpos
		/// and it returns null.
		/// </summary>
		private byte[] Decode(byte[] buf, int size)
		{
			byte[] packet = null;
			long oldpos = m_RcvBuf.Position;

			if (size > 0)
			{
				// write new bytes at the end
				m_RcvBuf.Seek(0, SeekOrigin.End);
				m_RcvBuf.Write(buf, 0, size);
				// restore position to read
				m_RcvBuf.Position = oldpos;
			}

			// Disposing this reader would also close m_RcvBuf, which later calls keep using.
			BinaryReader reader = new BinaryReader(m_RcvBuf);
			if (m_RcvBuf.Length - m_RcvBuf.Position >= 4)
			{
				int hdr = reader.ReadInt32();
				if (hdr < 0 || hdr > MaxSize)
				{
					throw new InvalidDataException();
				}
				else if (hdr == 0)
				{
					// ping
					packet = new byte[0];
				}
				else if ((m_RcvBuf.Length - m_RcvBuf.Position) < hdr)
				{
					// incomplete packet, restore position
					m_RcvBuf.Position = oldpos;
				}
				else
				{
					packet = reader.ReadBytes(hdr);
					m_InCount += hdr;
				}
			}
			// Once every buffered byte is consumed, a new empty stream replaces the old one, so
			// the buffer does not keep growing.
			if (m_RcvBuf.Position == m_RcvBuf.Length && m_RcvBuf.Length > 0)
			{
				// packets read clear whole buffer
				m_RcvBuf = new MemoryStream(bufsize);
			}
			else if (m_RcvBuf.Length > 256 * 1024 && m_RcvBuf.Position > m_RcvBuf.Length/2)
			{
				// Compaction: above 256 KiB with more than half consumed, the unread tail moves
				// into a new stream at position 0. For example, length 300000 at position 200000
				// copies 100000 bytes into a stream of capacity 116384.
				byte[] tmp = reader.ReadBytes((int)(m_RcvBuf.Length - m_RcvBuf.Position));
				m_RcvBuf = new MemoryStream(tmp.Length + bufsize);
				m_RcvBuf.Write(tmp, 0, tmp.Length);
				m_RcvBuf.Position = 0;
			}

			return packet;
		}

		public IAsyncResult BeginWrite (byte[] packet, AsyncCallback callback)
		{
			// write size and data to memory stream and copy it to buffer
			// (less system read/write byte[4] calls)
			MemoryStream ms = new MemoryStream(packet.Length + 4);
			BinaryWriter bw = new BinaryWriter(ms);
			// The Int32 length is what Decode reads back with ReadInt32.
			bw.Write(packet.Length);
			bw.Write(packet, 0, packet.Length);
			byte[] buf = ms.ToArray();
			ms.Dispose();

			m_OutCount += packet.Length;
			AsyncResult ar = new AsyncResult(){Callback = callback, Buffer = buf};
			lock (this)
			{
				// While another write runs, this result only joins the queue; CheckQueue sends
				// queued results in arrival order.
				if (m_inWrite)
				{
					// to be able to sed consequent packets asynchronously we need
					// to hold the queue of IAsyncResults until current write returns
					m_Queue.Enqueue(ar);
					return ar;
				}
				m_inWrite = true;
				// Resetting the event makes a synchronous Write wait until the queue drains.
				m_WriteLock.Reset();
			}

			// send the first buffer portion, rest will be sent from OnWrite,
			// which will check the queue and re-order more writes once completed.
			SendBufferPortion(ar);
			return ar;
		}

		private void SendBufferPortion(AsyncResult ar)
		{
			// Sends at most bufsize bytes per call and moves BufPos forward first, so OnWrite can
			// tell whether bytes remain. A 40004-byte frame goes out as 16384, 16384 and 7236
			// bytes.
			int sz = Math.Min(bufsize, ar.Buffer.Length - ar.BufPos);
			ar.BufPos += sz;
			m_Stream.BeginWrite(ar.Buffer, ar.BufPos - sz, sz, new AsyncCallback(OnWrite), ar);
		}

		private void OnWrite(IAsyncResult ar_)
		{
			AsyncResult ar2 = (AsyncResult) ar_.AsyncState;
			ar2.CompletedSynchronously = ar_.CompletedSynchronously;
			try
			{
				m_Stream.EndWrite(ar_);
				// check if more data left, re-order write operation
				if (ar2.BufPos < ar2.Buffer.Length)
				{
					SendBufferPortion(ar2);
					return;
				}

				// This write completes before the next queued one starts.
				ar2.Complete();
				// check the queue
				CheckQueue();
			}
			catch (Exception ex)
			{
				// allow following Write operations, Read will fail anyway; the queued writes fail too
				AsyncResult[] queued = new AsyncResult[0];
				// On failure the writer role is released and each queued result fails with the
				// same exception.
				try { lock (this) { m_inWrite = false; queued = m_Queue.ToArray(); m_Queue.Clear(); m_WriteLock.Set(); } }
				catch { }
				ar2.Exception = ex;
				ar2.Complete();
				foreach (AsyncResult q in queued)
				{
					q.Exception = ex;
					q.Complete();
				}
			}
		}

		/// <summary>
		/// Either hands the writer role to the next queued result or, when the queue is empty,
		/// clears m_inWrite and sets m_WriteLock to wake a waiting Write.
		/// </summary>
		private void CheckQueue()
		{
			AsyncResult ar = null;
			lock (this)
			{
				if (m_Queue.Count == 0)
				{
					m_inWrite = false;
					m_WriteLock.Set();
					return;
				}
				ar = m_Queue.Dequeue();
			}
			SendBufferPortion(ar);
		}

		public void EndWrite(IAsyncResult ar)
		{
			AsyncResult result = (AsyncResult)ar;
			result.AsyncWaitHandle.WaitOne();
			result.Dispose();

			if (result.Exception != null)
			{
				throw result.Exception;
			}
		}

		public void Write(byte[] packet)
		{
			// write size and data to memory stream and copy it to buffer
			// (less system read/write byte[4] calls)
			MemoryStream ms = new MemoryStream(packet.Length + 4);
			BinaryWriter bw = new BinaryWriter(ms);
			bw.Write(packet.Length);
			bw.Write(packet, 0, packet.Length);
			byte[] buf = ms.ToArray();
			ms.Dispose();

			while (true)
			{
				// Waits up to one minute; after waking it rechecks m_inWrite under the lock
				// because another writer may have taken the role first, and loops if so.
				if (!m_WriteLock.WaitOne(TimeSpan.FromMinutes(1), true))
				{
					throw new IOException("Stream.Write timed out");
				}
				lock (this)
				{
					if (!m_inWrite)
					{
						m_inWrite = true;
						m_WriteLock.Reset();
						break;
					}
				}
			}

			try
			{
				for (int offset = 0; offset < buf.Length; offset += bufsize)
				{
					int sz = Math.Min(bufsize, buf.Length-offset);
					m_Stream.Write(buf, offset, sz);
				}
				m_OutCount += buf.Length;
			}
			finally
			{
				// In finally, so the writer role is released, or the next queued async write
				// starts, even when Stream.Write throws.
				CheckQueue();
			}
		}

		public void Close()
		{
			m_Stream.Close();
		}

		public void Dispose()
		{
			m_Stream.Dispose();
			m_RcvBuf.Dispose();
		}

		public string GetStats()
		{
			return string.Format("Rcv: {0:#,0.0}K\tWrt: {1:#,0.0}K\tQue: {2}" ,
				m_InCount / 1024.0, m_OutCount / 1024.0, m_Queue.Count);
		}

		/// <summary>
		/// Removes queued writes without completing their results.
		/// </summary>
		internal void DropQueue()
		{
			lock (this)
			{
				m_Queue.Clear();
			}
		}

		/// <summary>
		/// Carries the framed buffer, the send position and any exception for one operation;
		/// AsyncState is always null.
		/// </summary>
		private class AsyncResult : IAsyncResult, IDisposable
		{
			public Exception Exception;
			public byte[] Buffer;
			public int BufPos;
			public AsyncCallback Callback;
			public ManualResetEvent WaitHandle = new ManualResetEvent(false);
			private bool m_sync = true;
			private volatile bool m_completed = false;

			public object AsyncState { get { return null; } }
			public WaitHandle AsyncWaitHandle{ get { return WaitHandle; } }
			public bool CompletedSynchronously { get { return m_sync; } set { m_sync &= value; } }
			public bool IsCompleted { get { return m_completed; } }

			/// <summary>
			/// The m_completed check makes later calls do nothing; the event is set before the
			/// callback runs.
			/// </summary>
			public void Complete()
			{
				if (!m_completed)
				{
					m_completed = true;
					if (WaitHandle != null)
					{
						WaitHandle.Set();
					}
					if (Callback != null)
					{
						Callback(this);
					}
					Callback = null;
				}
			}
			/// <summary>
			/// Nulling the handle makes a later Complete skip Set.
			/// </summary>
			public void Dispose ()
			{
				((IDisposable)WaitHandle).Dispose();
				WaitHandle = null;
			}
		}
	}
}
