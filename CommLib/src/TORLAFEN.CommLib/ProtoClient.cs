/*
 * Wraps a connected Socket in a ProtoSocket over a PacketSocket and turns it into a message
 * client. Reads run either on a background thread (StartSync) or as a chain of BeginRead callbacks
 * (StartAsync), and each non-null TInput goes to OnNewMessage while a null read counts as a
 * keep-alive. Writes and keep-alives serialize on a lock taken on m_Socket. Any I/O failure goes
 * through Close, which flips m_Closed once, closes the socket and raises OnDisconnected, while
 * LastRead and LastWrite let callers poll CheckTimeout for stale links.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Diagnostics;

namespace TORLAFEN.CommLib
{
	public class ProtoClient<TInput, TOutput> : IDisposable where TInput : class, new()
	{
		/// <summary>
		/// Trace sends output here as well as to Log, and NetFilter attaches to this source's
		/// "System.Net" listener.
		/// </summary>
		private static TraceSource mySource = new TraceSource("TORLAFEN.CommLib");

		/// <summary>
		/// Lets the "System.Net" listener through only while the static Enabled flag is set, and
		/// the TraceLevel setter drives that flag from bit 0x20.
		/// </summary>
		public class NetFilter : TraceFilter
		{
			public static bool Enabled;
			/// <summary>
			/// Runs on first access to a static member, such as the Enabled write in the TraceLevel
			/// setter. It installs the filter only if that listener exists, and swallows any error
			/// so type initialization does not fail.
			/// </summary>
			static NetFilter()
			{
				try
				{
					if (mySource != null && mySource.Listeners["System.Net"] != null)
					{
						mySource.Listeners["System.Net"].Filter = new NetFilter();
					}
				}
				catch { }
			}
			public override bool ShouldTrace(TraceEventCache cache, string source, TraceEventType eventType, int id, string formatOrMessage, object[] args, object data1, object[] data)
			{
				return Enabled;
			}
		}

		/// <summary>
		/// Also the lock object for every write and keep-alive path; reads never take it.
		/// </summary>
		protected readonly ProtoSocket m_Socket;

		public delegate void ClientHandler<T>(ProtoClient<TInput, TOutput> client, T item);

		public event ClientHandler<TInput> OnNewMessage;
		public event ClientHandler<Exception> OnDisconnected;

		#region Properties

		public override string ToString()
		{
			return Name;
		}

		public string GetStats()
		{
			return m_Socket.GetStats();
		}

		readonly Socket m_Sock;
		string m_Host;
		public string Host
		{
			get { return m_Host; }
		}

		string m_Name = "Unknown";
		public string Name
		{
			get { return m_Name; }
		}

		/// <summary>
		/// Volatile so the reader sees a Close made on another thread; it is set only inside Close,
		/// under lock(this).
		/// </summary>
		volatile bool m_Closed;
		public bool Closed
		{
			get { return m_Closed; }
		}

		/// <summary>
		/// Starts at construction time so a new client is not reported stale before its first read.
		/// </summary>
		DateTime m_LastRead = DateTime.UtcNow;
		public DateTime LastRead
		{
			get { return m_LastRead; }
		}

		DateTime m_LastWrite = DateTime.UtcNow;
		public DateTime LastWrite
		{
			get { return m_LastWrite; }
		}

		/// <summary>
		/// Used only in trace text, counting received and sent keep-alives.
		/// </summary>
		int m_rKeepAlive;
		int m_wKeepAlive;

		public TimeSpan Timeout = TimeSpan.FromSeconds(300);

		#endregion

		public ProtoClient(Socket sock)
		{
			m_Sock = sock;
			// Disables Nagle batching so small messages and keep-alives are sent at once.
			sock.NoDelay = true;
			// RemoteEndPoint must be an IPEndPoint, or the cast throws before any ProtoSocket is
			// created.
			SetRemoteName();
			m_Socket = new ProtoSocket(new PacketSocket(sock));
		}

		public void SetRemoteName()
		{
			m_Host = ((IPEndPoint)m_Sock.RemoteEndPoint).Address.ToString();
			m_Name = m_Sock.RemoteEndPoint.ToString();
		}

		public void SetLocalName()
		{
			m_Host = ((IPEndPoint)m_Sock.LocalEndPoint).Address.ToString();
			m_Name = m_Sock.LocalEndPoint.ToString();
		}

		public void StartAsync()
		{
			ReadLoopAsync();
		}

		public void StartSync()
		{
			StartSync(m_Host);
		}

		public void StartSync(string name)
		{
			// Being a background thread, it does not keep the process alive, and it exits once
			// m_Closed is set.
			var reader = new Thread(ReadLoop)
			{
				Name = string.Format("Reader {0}", name),
				IsBackground = true
			};
			reader.Start();
		}

		public void Stop()
		{
			try
			{
				// The synthetic exception means OnDisconnected still fires, and any error thrown
				// by its handlers is swallowed here.
				Close(new Exception("app request"));
			}
			catch
			{ }
		}

		public void WriteSync(TOutput item)
		{
			if (m_Closed) return;

			try
			{
				Trace(0x1, "{0} Begin WriteSync\t{1}", Name, item);
				while (true)
				{
					// Each try waits up to a second and the loop repeats until the lock is won,
					// tracing every miss.
					if (Monitor.TryEnter(m_Socket, TimeSpan.FromSeconds(1)))
					{
						try
						{
							m_Socket.Write(item);
						}
						finally
						{
							Monitor.Exit(m_Socket);
						}
						// Stamped only after a successful Write; if Write throws, this is skipped
						// and the client closes.
						m_LastWrite = DateTime.UtcNow;
						break;
					}
					Trace(0x1, "{0} WriteSync locked, retrying\t{1}", Name, item);
				}
				Trace(0x5, "{0} End WriteSync", Name);
			}
			catch (Exception ex)
			{
				Trace(0x1, "{0} WriteSync {1}", Name, ex);
				Close(ex);
			}
		}

		private void ReadLoopAsync()
		{
			if (m_Closed) return;
			Trace(0x12, "{0} ReadLoop - Enter", Name);
			try
			{
				Trace(0x6, "{0} BeginRead", Name);
				// OnRead calls ReadLoopAsync again, so each completion starts the next read.
				m_Socket.BeginRead(OnRead);
			}
			catch (Exception ex)
			{
				Close(ex);
			}
			Trace(0x12, "{0} ReadLoop - Exit ", Name);
		}

		private void OnRead(IAsyncResult ar)
		{
			TInput item = null;
			try
			{
				// A null result is a keep-alive: it refreshes LastRead but is not dispatched.
				item = m_Socket.EndRead<TInput>(ar);
				m_LastRead = DateTime.UtcNow;
				if (item != null)
				{
					Trace(0x2, "{0} EndRead\t{1}\t{2}", Name, ar.CompletedSynchronously, item);
				}
				else
					Trace(0xA, "{0} EndRead\t{1}\tKeepAlive {2}", Name, ar.CompletedSynchronously, ++m_rKeepAlive);
			}
			catch (Exception ex)
			{
				Close(ex);
			}
			// Covers both a failed EndRead and a Close made elsewhere while this read was pending.
			if (m_Closed) return;
			if (item != null)
			{
				// A handler exception is logged with the item and does not close the connection.
				// With no subscriber, the message is logged as discarded.
				try
				{
					if(OnNewMessage != null)
						OnNewMessage(this, item);
					else
						Log.WriteLine("{0} Message {1} discarded", Name, item);
				}
				catch (Exception ex)
				{
					Log.WriteLine(Severity.Err, "{0} Error processing message {1} : {2}", Name, ex, item);
				}
			}
			ReadLoopAsync();
		}

		private void ReadLoop()
		{
			while (!m_Closed)
			{
				try
				{
					// Blocks until a frame arrives, and the check after it drops anything read
					// after the client closed.
					var t = m_Socket.Read<TInput>();
					if (m_Closed) break;
					m_LastRead = DateTime.UtcNow;
					if (t != null)
					{
						Trace(0x2, "{0} Read\t{1}", Name, t);
						try
						{
							if(OnNewMessage != null)
								OnNewMessage(this, t);
							else
								Log.WriteLine("{0} Message {1} discarded", Name, t);
						}
						catch (Exception ex)
						{
							Log.WriteLine(Severity.Err, "{0} Error processing message {1} : {2}", Name, ex, t);
						}
					}
					else
						Trace(0xA, "{0} Read\t{1}\tKeepAlive", Name, ++m_rKeepAlive);
				}
				catch (Exception ex)
				{
					// Close sets m_Closed, so the while condition ends the thread after the first
					// failure.
					Close(ex);
				}
			}
		}

		public void Close(string msg)
		{
			Close(new Exception(msg));
		}

		/// <summary>
		/// The lock makes closing one-shot: when reader and writer fail at once, only the first
		/// caller closes the socket and raises OnDisconnected with its exception. The event runs
		/// outside the lock, on the failing thread.
		/// </summary>
		private void Close(Exception ex)
		{
			lock(this)
			{
				if (m_Closed) return;
				m_Closed = true;
			}
			Trace(0x10, "{0} Closing {1}", Name, ex);

			try
			{
				m_Socket.Close();
			}
			catch
			{
			}

			if (OnDisconnected != null)
				OnDisconnected(this, ex);
		}

		#region IO

		public void WriteAsync(TOutput item)
		{
			BeginWrite(item, EndWrite);
		}

		public void BeginWrite(TOutput item, AsyncCallback callback)
		{
			if (m_Closed) return;
			try
			{
				Trace(0x1, "{0} BeginWrite\t{1}", Name, item);
				while (true)
				{
					// Same one-second retry as WriteSync, but the lock covers only starting the
					// write; completion arrives in the callback.
					if (Monitor.TryEnter(m_Socket, TimeSpan.FromSeconds(1)))
					{
						try
						{
							m_Socket.BeginWrite(item, callback);
							break;
						}
						finally
						{
							Monitor.Exit(m_Socket);
						}
					}
					Trace(0x1, "{0} Write timeout, retrying\t{1}", Name, item);
				}
			}
			catch (Exception ex)
			{
				Trace(0x1, "{0} BeginWrite {1}", Name, ex);
				Close(ex);
			}
		}

		/// <summary>
		/// LastWrite moves here, on completion, not in BeginWrite.
		/// </summary>
		public void EndWrite(IAsyncResult ar)
		{
			try
			{
				m_Socket.EndWrite(ar);
				m_LastWrite = DateTime.UtcNow;
				Trace(0x5, "{0} EndWrite\t{1}", Name, ar.CompletedSynchronously);
			}
			catch (Exception ex)
			{
				Trace(0x5, "{0} OnWrite {1}", Name, ex);
				Close(ex);
			}
		}

		#endregion

		/// <summary>
		/// Disposes the socket only: Closed is not set and OnDisconnected is not raised.
		/// </summary>
		public void Dispose()
		{
			try
			{
				m_Socket.Dispose();
			}
			catch
			{
			}
		}

		#region Crypto

		public void SetCryptoProvider(SymmetricAlgorithm alg)
		{
			m_Socket.SetCryptoProvider(alg);
		}
		#endregion


		public void WriteKeepAliveSync()
		{
			if (m_Closed) return;
			try
			{
				Trace(0x9, "{0} WriteKeepAliveSync {1}", Name, ++m_wKeepAlive);
				// Keep-alives wait just 1 ms for the lock and are dropped if a write holds it; the
				// counter still advances.
				if (Monitor.TryEnter(m_Socket, TimeSpan.FromMilliseconds(1)))
				{
					try
					{
						m_Socket.WriteKeepAliveSync();
						Trace(0xD, "{0} EndWriteKeepAliveSync", Name);
					}
					finally
					{
						Monitor.Exit(m_Socket);
					}
					m_LastWrite = DateTime.UtcNow;
				}
				else
					Trace(0x9, "{0} WriteKeepAliveSync discarded", Name, m_wKeepAlive);
			}
			catch (Exception ex)
			{
				Trace(0x9, "{0} WriteKeepAliveSync {1}", Name, ex);
				Close(ex);
			}
		}

		public void WriteKeepAlive()
		{
			if (m_Closed) return;
			try
			{
				Trace(0x9, "{0} WriteKeepAlive {1}", Name, ++m_wKeepAlive);
				if (Monitor.TryEnter(m_Socket, TimeSpan.FromMilliseconds(1)))
				{
					try
					{
						m_Socket.WriteKeepAlive(OnWriteKeepAlive);
					}
					finally
					{
						Monitor.Exit(m_Socket);
					}
				}
				else
					Trace(0x9, "{0} WriteKeepAlive discarded", Name, m_wKeepAlive);
			}
			catch (Exception ex)
			{
				Trace(0x9, "{0} WriteKeepAlive {1}", Name, ex);
				Close(ex);
			}
		}

		private void OnWriteKeepAlive(IAsyncResult ar)
		{
			try
			{
				m_Socket.EndWrite(ar);
				m_LastWrite = DateTime.UtcNow;
				Trace(0xD, "{0} EndWriteKeepAlive\t{1}", Name, ar.CompletedSynchronously);
			}
			catch (Exception ex)
			{
				Trace(0xD, "{0} OnWriteKeepAlive {1}", Name, ex);
				Close(ex);
			}
		}

		#region Debug
		int _TraceLevel;
		public int TraceLevel
		{
			get { return _TraceLevel; }
			set 
			{
				_TraceLevel = value;
				NetFilter.Enabled = (value & 0x20) > 0;
			}
		}

		private void Trace(int level, string format, params object[] args)
		{
			// Every bit of level must be set in TraceLevel. With TraceLevel 0x3, levels 0x1 and
			// 0x2 print but 0x5 does not, since 0x5 & 0x3 = 0x1.
			if ((level & TraceLevel) == level)
			{
				Log.WriteLine(format, args);
				mySource.TraceInformation(format, args);
			}
		}

		public string GetDnsName()
		{
			try
			{
				// Reverse lookup of the stored address; a failure comes back as text instead of
				// being thrown.
				return m_Host != null ? Dns.GetHostEntry(m_Host).HostName : "Not connected";
			}
			catch (Exception ex)
			{
				return m_Host +":"+ ex.Message;
			}
		}

		public bool CheckTimeout()
		{
			return CheckTimeout(Timeout);
		}

		/// <summary>
		/// Reads are checked before writes, so when both are stale only the read timeout is logged.
		/// With period 300 s and the last read 400 s ago, it logs Read Timeout and returns true. A
		/// closed client returns false.
		/// </summary>
		public bool CheckTimeout(TimeSpan period)
		{
			if (!Closed)
			{
				var cutoff = DateTime.UtcNow - period;
				if (LastRead < cutoff)
				{
					Log.WriteLine("{0} Read Timeout", Name);
				}
				else if (LastWrite < cutoff)
				{
					Log.WriteLine("{0} Write Timeout", Name);
				}
				else
					return false;
				// Resetting both stamps means the same stale link is reported once per period, not
				// on every poll.
				m_LastWrite = m_LastRead = DateTime.UtcNow;
				return true;
			}
			return false;
		}
		#endregion
	}
}
