using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using TORLAFEN;
using TORLAFEN.CommLib;
using TORLAFEN.Data;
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
	public void RequestWithNestedListsCrossesTheSocket()
	{
		var order = new OrderRequest
		{
			Order = new Order { ID = -1, AccountID = 7, Side = OrderSide.SellShort, Comments = "first" },
			Version = new OrderVersion { ID = -2, OrderID = -1, Quantity = 3, Type = OrderType.Limit, Price = 101.25 },
			OrderRequests = new List<OrderRequest> { new OrderRequest { Order = new Order { ID = -3 }, OCOOrderLink = new OCOOrderLink { OrderID = -3, OCOOrderID = -1 } } }
		};
		client.WriteSync(new ClientRequest { Logon = new LogonRequest { UserName = "trader", Password = "secret" }, Order = order, UUID = UUID.TORLAFEN });

		var got = Next(atServer);
		Assert.Equal("trader", got.Logon.UserName);
		Assert.Equal("secret", got.Logon.Password);
		Assert.Equal(UUID.TORLAFEN, got.UUID);
		Assert.Equal(OrderSide.SellShort, got.Order.Order.Side);
		Assert.Equal(7, got.Order.Order.AccountID);
		Assert.Equal(-1, got.Order.Order.ID);
		Assert.Equal(101.25, got.Order.Version.Price);
		Assert.Equal(OrderType.Limit, got.Order.Version.Type);
		Assert.Equal(-1, got.Order.Version.OrderID);
		Assert.Equal("", got.Order.Version.Comments);
		var inner = Assert.Single(got.Order.OrderRequests);
		Assert.Equal(-3, inner.Order.ID);
		Assert.Equal(-1, inner.OCOOrderLink.OCOOrderID);
	}

	[Fact]
	public void ResponseWithAPIDataCrossesTheSocketAndKeepAliveIsNoMessage()
	{
		server.WriteKeepAliveSync();
		var quote = new Quote { ContractID = 5, LastPrice = 12.5 };
		server.WriteSync(new ClientResponse
		{
			InitializationResponse = new APIData
			{
				Exchanges = new List<Exchange> { new Exchange { ID = 1, Name = "CME" }, new Exchange { ID = 2, Name = "ICE" } },
				Accounts = new List<Account> { new Account { ID = 9, Name = "ACC1", ClearingHouseID = 4 } },
				LoginStatus = FailReason.UserDisabled
			},
			Price = new PriceResponse { ContractID = 5, Quote = quote, Bars = new Bars() }
		});

		var got = Next(atClient);
		Assert.Equal(new[] { "CME", "ICE" }, got.InitializationResponse.Exchanges.Select(e => e.Name));
		Assert.Equal(9, got.InitializationResponse.Accounts[0].ID);
		Assert.Equal(4, got.InitializationResponse.Accounts[0].ClearingHouseID);
		Assert.Equal(FailReason.UserDisabled, got.InitializationResponse.LoginStatus);
		Assert.Equal(12.5, got.Price.Quote.LastPrice);
		Assert.Null(got.Price.Quote.AskPrice);
		Assert.NotNull(got.Price.Bars);
		Assert.Null(got.Price.Bars.Items);
		Assert.Empty(atClient);
	}

	[Fact]
	public void EncryptedMessagesOfDifferentLengthsArriveIntact()
	{
		var aes = Aes.Create();
		client.SetCryptoProvider(aes);
		server.SetCryptoProvider(aes);
		foreach (int len in new[] { 1, 15, 16, 17, 300 })
			client.WriteSync(new ClientRequest { UUID = new string('x', len) });
		foreach (int len in new[] { 1, 15, 16, 17, 300 })
			Assert.Equal(new string('x', len), Next(atServer).UUID);
		server.WriteSync(new ClientResponse { Error = new Error { Message = "back", UserID = 3 } });
		Assert.Equal("back", Next(atClient).Error.Message);
	}

	[Fact]
	public void RSAChunksRoundTripAPayloadLongerThanOneBlock()
	{
		var rsa = new RSACryptoServiceProvider(1024);
		var payload = Encoding.UTF8.GetBytes(new string('p', 500));
		var chunks = Tools.RSAChunkEncrypt(rsa, payload).ToList();
		Assert.True(chunks.Count > 1);
		Assert.Equal(payload, Tools.RSAChunkDecrypt(rsa, chunks));
	}
}
