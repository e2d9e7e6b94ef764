/*
 * Tests of the client's connection life cycle against a test server: a logon that brings the
 * reference lists and groups its events between a begin and an end event, logon failures reported
 * through OnLoginFailed, and an auto-reconnecting session that comes back after the server drops
 * its connections. Each test creates a client and attaches handlers that feed Events collectors
 * before it calls Connect. It then reads those collectors in the order the asserts expect, so a
 * handler must be attached before the call that raises its event.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TELTEREN;
using TORLAFEN.Data;
using Xunit;

// Connect, log on, disconnect, reconnect; the reference data the logon brings.
public class ConnectionTests : ServerTest
{
	[Fact]
	public void LogonBringsTheReferenceDataInBatches()
	{
		TORLAFENClient client = NewClient();
		Events<string> batches = new Events<string>();
		Events<bool> done = new Events<bool>();
		// Set before Connect, so the logon's events come grouped in a batch: begin, then the logon
		// event, then end, as the next reads check.
		client.EventBatchInterval = 50;
		client.OnBeginEvents += () => batches.Add("begin");
		client.OnEndEvents += () => batches.Add("end");
		client.OnLoginComplete += () => { batches.Add("logon"); done.Add(true); };
		client.Connect("127.0.0.1", Server.Port, "alice", "alice123", false);
		// Waiting on done first means the logon has completed before the order of the batch events
		// is checked.
		Assert.True(done.Next());
		Assert.Equal(new[] { "begin", "logon" }, new[] { batches.Next(), batches.Next() });
		Assert.Equal("end", batches.Next());
		Assert.True(client.CompleteConnected);
		Assert.False(client.ConnectionClosed);

		// Every lookup below reads lists filled during the logon; no further request is made, so
		// these values come from the reference data alone.
		IAccount account = client.Accounts.Item("ALICE-01");
		Assert.Equal("Clearing One", account.CH.Name);
		Assert.Equal(new[] { "WASH-01" }, Names(client.WashAccounts.Count, i => client.WashAccounts.GetByIndex(i).Name));
		Assert.Equal(3, client.Accounts.Count);
		IContract es = client.Contracts.Item("ESH7");
		Assert.Equal(0.25, es.TickSize);
		Assert.Equal(50, es.ContractSize);
		Assert.Equal("ES", es.BaseContract.Symbol);
		Assert.Equal("CME", es.Exchange.Name);
		Assert.Equal("USD", es.Currency.Name);
		Assert.True(es.Currency.IsDefault);
		Assert.Equal(new DateTime(2027, 3, 19), DateTime.FromOADate(es.ExpirationDate).Date);
		Assert.Equal(3, es.Month);
		Assert.Equal(12000, es.BaseContract.InitialMargin);
		// Options are not part of the logon data, so this symbol is absent until RequestContracts
		// or a symbol lookup brings it, as ContractTests shows.
		Assert.Null(client.Contracts.Item("ESOH7C5900"));
		Assert.Equal(1.1, client.Currencies.Item("EUR").CurrentPrice);
		IContractGroup indices = client.ContractGroups.Item("Indices");
		Assert.NotNull(indices.BaseContracts.Item("ES"));
		// Counts the contracts of the group whose base symbol is ES: the four ES futures.
		Assert.Equal(4, CountBase(indices.Contracts, "ES"));
		Assert.NotNull(client.Exchanges.Item("NYMEX"));
		Assert.NotNull(client.ClearingHouses.Item("Clearing Two"));
		Assert.NotNull(client.PitGroups.Item("Floor A"));
		Assert.NotNull(client.Routes.Item("Direct"));
		Assert.NotNull(client.TraderCategories.Item("Retail"));
		Assert.NotNull(client.Traders.Item("bob"));
		// bob is known from the reference data but is not logged on, so Online is false.
		Assert.False(client.Users.Item("bob").Online);
		Assert.NotNull(client.Channels.Item("Desk"));
		Assert.Equal("en", client.Properties.Item("Language"));

		Events<bool> disconnected = new Events<bool>();
		// The argument tells whether the disconnect was unexpected: a Disconnect call gives false
		// here, a server drop gives true in the last test.
		client.OnDisconnected += unexpected => disconnected.Add(unexpected);
		client.Disconnect();
		Assert.False(disconnected.Next());
		Assert.True(client.ConnectionClosed);
		Assert.False(client.CompleteConnected);

		// a disconnect while the socket is still being opened ends that logon too
		client.Connect("127.0.0.1", Server.Port, "alice", "alice123", false);
		client.Disconnect();
		// The pause gives a logon that was not ended time to complete; done staying at zero shows
		// that Disconnect also ended the pending Connect.
		Thread.Sleep(1500);
		Assert.Equal(0, done.Count);
		Assert.True(client.ConnectionClosed);
	}

	/// <summary>
	/// A linear pass over GetByIndex; an empty list or an unknown symbol gives 0.
	/// </summary>
	static int CountBase(IContractList contracts, string symbol)
	{
		int count = 0;
		for (int i = 0; i < contracts.Count; i++)
			if (contracts.GetByIndex(i).BaseContract.Symbol == symbol)
				count++;
		return count;
	}

	/// <summary>
	/// Calls name for each index from 0 to count - 1, so a list can be compared with Assert.Equal
	/// in index order.
	/// </summary>
	static string[] Names(int count, Func<int, string> name)
	{
		string[] names = new string[count];
		for (int i = 0; i < count; i++)
			names[i] = name(i);
		return names;
	}

	[Fact]
	public void LogonFailuresEndInLoginFailed()
	{
		TORLAFENClient client = NewClient();
		client.EventBatchInterval = 400;
		Events<FailReason> failed = new Events<FailReason>();
		client.OnLoginFailed += reason => failed.Add(reason);
		client.Connect("127.0.0.1", Server.Port, "alice", "wrong", false);
		Assert.Equal(FailReason.InvalidUserOrPassword, failed.Next());
		Assert.False(client.CompleteConnected);

		// Port 0 lets the system pick a free loopback port; stopping the listener at once leaves a
		// port where the connect is refused.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		Events<Exception> errors = new Events<Exception>();
		client.OnError += ex => errors.Add(ex);
		// The refused socket raises OnError first and then OnLoginFailed with ServerError, which
		// the next two reads check in that order.
		client.Connect("127.0.0.1", port, "alice", "alice123", false);
		Assert.NotNull(errors.Next());
		Assert.Equal(FailReason.ServerError, failed.Next());
	}

	[Fact]
	public void DroppedConnectionReconnectsAndRelationsFollow()
	{
		TORLAFENClient alice = NewClient();
		Events<bool> logons = new Events<bool>();
		Events<bool> disconnects = new Events<bool>();
		alice.OnLoginComplete += () => logons.Add(alice.InAutoReconnect);
		alice.OnDisconnected += unexpected => disconnects.Add(unexpected);
		// The last argument true turns auto-reconnect on; the logon handler records
		// InAutoReconnect at the moment each logon completes.
		alice.Connect("127.0.0.1", Server.Port, "alice", "alice123", true);
		logons.Next();

		Events<IUser> statuses = new Events<IUser>();
		alice.OnUserStatusChanged += user => statuses.Add(user);
		TORLAFENClient bob = Logon("bob", "bob123");
		// The predicate skips status events of other users until bob's arrives.
		IUser online = statuses.Next(user => user.Name == "bob");
		Assert.True(online.Online);
		bob.Disconnect();
		Assert.False(statuses.Next(user => user.Name == "bob").Online);

		// A server-side drop is reported as unexpected (true), and the client stays in
		// auto-reconnect, not fully connected, until the second logon completes.
		Server.DropConnections();
		Assert.True(disconnects.Next());
		Assert.True(alice.InAutoReconnect);
		Assert.False(alice.CompleteConnected);
		logons.Next();
		Assert.True(alice.CompleteConnected);
		Assert.False(alice.InAutoReconnect);
		Assert.NotNull(alice.Accounts.Item("ALICE-01"));
	}
}
