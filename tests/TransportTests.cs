using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using TORLAFEN.CommLib;
using TORLAFEN.Protocol;
using Xunit;

// The transport every job rests on: ProtoClient over a loopback socket, both ends.
public class TransportTests : IDisposable
{
	readonly ProtoClient<ClientResponse, ClientRequest> client;
	readonly ProtoClient<ClientRequest, ClientResponse> server;
	readonly BlockingCollection<ClientRequest> atServer = new BlockingCollection<ClientRequest>();
	readonly BlockingCollection<ClientResponse> atClient = new BlockingCollection<ClientResponse>();

	public TransportTests()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		sock.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
		server = new ProtoClient<ClientRequest, ClientResponse>(listener.AcceptSocket());
		listener.Stop();
		client = new ProtoClient<ClientResponse, ClientRequest>(sock);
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
		Assert.Equal("after the keep-alive", Next(atClient).Error.Message);
		Assert.Empty(atClient);
	}
}
