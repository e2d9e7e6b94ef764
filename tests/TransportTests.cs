using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading.Tasks;
using TORLAFEN.CommLib;
using TORLAFEN.Protocol;
using Xunit;

// The transport every job rests on: ProtoClient over a loopback socket, both ends.
public class TransportTests : IDisposable
{
	/// <summary>
	/// The first type argument is the message read, and the second is the message written, so the
	/// two ends are mirrored.
	/// </summary>
	readonly ProtoClient<ClientResponse, ClientRequest> client;
	readonly ProtoClient<ClientRequest, ClientResponse> server;
	readonly BlockingCollection<ClientRequest> atServer = new BlockingCollection<ClientRequest>();
	readonly BlockingCollection<ClientResponse> atClient = new BlockingCollection<ClientResponse>();

	public TransportTests()
	{
		// Port 0 lets the system pick a free loopback port.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		sock.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
		server = new ProtoClient<ClientRequest, ClientResponse>(listener.AcceptSocket());
		// Only one connection is needed, so the listener stops once it is accepted.
		listener.Stop();
		client = new ProtoClient<ClientResponse, ClientRequest>(sock);
		// Handlers go on before StartSync, so an early message has somewhere to go.
		server.OnNewMessage += (c, m) => atServer.Add(m);
		client.OnNewMessage += (c, m) => atClient.Add(m);
		server.StartSync();
		client.StartSync();
	}

	public void Dispose()
	{
		client.Stop();
		server.Stop();
	}

	static T Next<T>(BlockingCollection<T> queue)
	{
		T item;
		Assert.True(queue.TryTake(out item, 5000), "no message arrived");
		return item;
	}

	[Fact]
	public void KeepAliveDeliversNoMessage()
	{
		server.WriteKeepAliveSync();
		server.WriteSync(new ClientResponse { Error = new Error { Message = "after the keep-alive" } });
		// The message sent after the keep-alive arrives first, so the keep-alive itself was never
		// delivered.
		Assert.Equal("after the keep-alive", Next(atClient).Error.Message);
		// Nothing else came, the keep-alive included.
		Assert.Empty(atClient);
	}
}

// The packet and message streams over a plain stream.
public class PacketStreamTests
{
	// A stream whose writes wait until the test ends them, and then fail.
	class StalledStream : MemoryStream
	{
		public AsyncCallback Callback;
		public IAsyncResult Pending;

		public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
		{
			Callback = callback;
			// The returned task is never completed, so the write stays pending until the test
			// calls Callback.
			return Pending = new TaskCompletionSource<int>(state).Task;
		}

		public override void EndWrite(IAsyncResult ar) { throw new IOException("broken pipe"); }
	}

	[Fact]
	public void AFailedWriteFailsTheWritesQueuedBehindIt()
	{
		var stalled = new StalledStream();
		var stream = new PacketStream(stalled);
		IAsyncResult first = stream.BeginWrite(new byte[] { 1 }, delegate { });
		// The first write has not ended, so this one waits behind it.
		IAsyncResult queued = stream.BeginWrite(new byte[] { 2 }, delegate { });
		// Ending the first write makes its EndWrite throw.
		stalled.Callback(stalled.Pending);
		Assert.Throws<IOException>(() => stream.EndWrite(first));
		// The queued write must end rather than hang once the write ahead of it fails.
		Assert.True(queued.AsyncWaitHandle.WaitOne(1000), "the queued write never ended");
		Assert.Throws<IOException>(() => stream.EndWrite(queued));
	}

	[Fact]
	public void APacketIsReadWithoutACallback()
	{
		var buffer = new MemoryStream();
		var writer = new PacketStream(buffer);
		writer.Write(new byte[] { 1 });
		writer.Write(new byte[] { 2 });
		buffer.Position = 0;
		var reader = new PacketStream(buffer);
		Assert.Equal(new byte[] { 1 }, reader.Read());
		// A null callback is allowed, and EndRead still returns the next packet.
		Assert.Equal(new byte[] { 2 }, reader.EndRead(reader.BeginRead(null)));
	}

	[Fact]
	public void AnEncryptedMessageReadsBackWhole()
	{
		// Both ends use the same Aes instance, so key and IV match.
		var aes = Aes.Create();
		var buffer = new MemoryStream();
		var writer = new ProtoStream(new PacketStream(buffer));
		writer.SetCryptoProvider(aes);
		writer.Write(new ClientResponse { Error = new Error { Message = "sealed" } });
		buffer.Position = 0;
		var reader = new ProtoStream(new PacketStream(buffer));
		reader.SetCryptoProvider(aes);
		Assert.Equal("sealed", reader.Read<ClientResponse>().Error.Message);
	}
}
