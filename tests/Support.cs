using System;
using System.Collections.Concurrent;
using System.Threading;
using TELTEREN;
using Xunit;

// A test's own stand-in server on a free loopback port with frozen prices, and clients logged on to it
// through TELTEREN.TORLAFENClient. Everything started here stops with the test.
public abstract class ServerTest : IDisposable
{
	protected static readonly TimeSpan Patience = TimeSpan.FromSeconds(10);
	protected readonly StandIn.Server Server;
	readonly ConcurrentBag<TORLAFENClient> clients = new ConcurrentBag<TORLAFENClient>();

	protected ServerTest()
	{
		// TickInterval 0 keeps prices from moving.
		Server = new StandIn.Server(StandIn.Server.DefaultDataFile) { TickInterval = 0 };
		// Port 0 takes a free port, and Server.Port gives the one taken.
		Server.Start(0);
	}

	public void Dispose()
	{
		// The clients are disposed before the server they are connected to.
		foreach (TORLAFENClient client in clients)
			client.Dispose();
		Server.Dispose();
	}

	protected TORLAFENClient NewClient()
	{
		TORLAFENClient client = new TORLAFENClient();
		clients.Add(client);
		return client;
	}

	/// <summary>
	/// A client logged on as the user, its model built.
	/// </summary>
	protected TORLAFENClient Logon(string user = "alice", string password = "alice123")
	{
		TORLAFENClient client = NewClient();
		Events<bool> done = new Events<bool>();
		client.OnLoginComplete += () => done.Add(true);
		// A failed logon ends the wait at once with false, rather than letting it run out of time.
		client.OnLoginFailed += reason => done.Add(false);
		client.Connect("127.0.0.1", Server.Port, user, password, false);
		Assert.True(done.Next(), "logon failed");
		return client;
	}

	/// <summary>
	/// Waits until the condition holds.
	/// </summary>
	protected static void Until(Func<bool> condition, string what)
	{
		DateTime end = DateTime.UtcNow + Patience;
		while (!condition())
		{
			Assert.True(DateTime.UtcNow < end, "timed out waiting for " + what);
			Thread.Sleep(20);
		}
	}
}

// Values an event handler hands to the test, in the order they came.
public class Events<T>
{
	readonly BlockingCollection<T> items = new BlockingCollection<T>();

	public void Add(T item) { items.Add(item); }

	public int Count { get { return items.Count; } }

	public T Next()
	{
		T item;
		// This waits up to 10 seconds per value, so a Next with a match can wait that long for
		// each value it skips.
		Assert.True(items.TryTake(out item, TimeSpan.FromSeconds(10)), "no event came");
		return item;
	}

	/// <summary>
	/// The next value that passes the test, the others skipped.
	/// </summary>
	public T Next(Func<T, bool> match)
	{
		while (true)
		{
			T item = Next();
			if (match(item))
				return item;
		}
	}
}
