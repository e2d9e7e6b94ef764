/*
 * Wires the client's callbacks to console output and to four ManualResetEvent signals, and the
 * main thread waits on each signal with a timeout before taking the next step. Either logon
 * callback releases the first wait, but only a completed logon sets the exit code to 0. The later
 * waits' results are ignored, so a missing price, bar reply or position change only costs its ten
 * seconds before the program moves on and disconnects.
 */
using System;
using System.Threading;
using TELTEREN;

// The library's example: Example <host> <port> <user> <password>
// Logs on, prints the accounts, the contract groups and a few contracts, then the first price of a contract,
// its hourly bars of the last day, and a market order of one lot on the first account with the position it
// leaves; then disconnects.
static class Program
{
	static int Main(string[] args)
	{
		if (args.Length != 4)
		{
			Console.WriteLine("usage: Example <host> <port> <user> <password>");
			return 2;
		}
		TORLAFENClient client = new TORLAFENClient();
		ManualResetEvent done = new ManualResetEvent(false);
		ManualResetEvent priced = new ManualResetEvent(false), barred = new ManualResetEvent(false), filled = new ManualResetEvent(false);
		// Stays 1 unless OnLoginComplete runs, so a failed or unanswered logon exits with 1, while
		// wrong usage exits with 2.
		int result = 1;
		client.OnLoginFailed += reason => { Console.WriteLine("Logon failed: {0}", reason); done.Set(); };
		client.OnError += ex => Console.WriteLine("Error: {0}", ex.Message);
		client.OnPriceChanged += (contract, price) => { Console.WriteLine("Price of {0}: last {1}, bid {2}, ask {3}", contract.Symbol, price.LastPrice, price.BidPrice, price.AskPrice); priced.Set(); };
		client.OnBarsReceived += (subscription, bars) =>
		{
			Console.WriteLine("{0} hourly bars of {1}", bars.Length, subscription.Contract.Symbol);
			// An empty reply prints only the count; otherwise the last element is described, its
			// Timestamp read as an OLE Automation date.
			if (bars.Length > 0)
				Console.WriteLine("Last bar at {0:u}: open {1}, high {2}, low {3}, close {4}, volume {5}", DateTime.FromOADate(bars[bars.Length - 1].Timestamp), bars[bars.Length - 1].Open, bars[bars.Length - 1].High, bars[bars.Length - 1].Low, bars[bars.Length - 1].Close, bars[bars.Length - 1].Volume);
			barred.Set();
		};
		client.OnOrderConfirmed += (order, oldID) => Console.WriteLine("Order {0} confirmed as {1}", oldID, order.ID);
		client.OnOrderFilled += (order, fill) => Console.WriteLine("Order {0} filled: {1} @ {2}, commission {3}", order.ID, fill.Quantity, fill.Price, fill.Commission);
		client.OnAvgPositionChanged += (account, position) =>
		{
			Console.WriteLine("Position of {0} in {1}: net {2} @ {3}", account.Name, position.Contract.Symbol, position.Net.Volume, position.Net.Price);
			filled.Set();
		};
		client.OnLoginComplete += () =>
		{
			Console.WriteLine("Logged on.");
			for (int i = 0; i < client.Accounts.Count; i++)
			{
				IAccount account = client.Accounts.GetByIndex(i);
				Console.WriteLine("Account {0} (clearing house {1})", account.Name, account.CH != null ? account.CH.Name : "-");
			}
			for (int i = 0; i < client.ContractGroups.Count; i++)
			{
				IContractGroup group = client.ContractGroups.GetByIndex(i);
				Console.WriteLine("Contract group {0}: {1} base contracts", group.Name, group.BaseContracts.Count);
			}
			// Lists at most five contracts, or fewer when the list is shorter.
			for (int i = 0; i < client.Contracts.Count && i < 5; i++)
			{
				IContract contract = client.Contracts.GetByIndex(i);
				Console.WriteLine("Contract {0} ({1}): tick {2}, size {3}{4}", contract.Symbol, contract.Name, contract.TickSize, contract.ContractSize,
					contract.HasExpiration ? ", expires " + DateTime.FromOADate(contract.ExpirationDate).ToString("yyyy-MM-dd") : "");
			}
			result = 0;
			done.Set();
		};
		client.Connect(args[0], int.Parse(args[1]), args[2], args[3], false);
		// The branch below also needs at least one contract and one account, since it uses index 0
		// of both.
		if (!done.WaitOne(TimeSpan.FromSeconds(30)))
			Console.WriteLine("No answer from {0}:{1}", args[0], args[1]);
		else if (result == 0 && client.Contracts.Count > 0 && client.Accounts.Count > 0)
		{
			IContract contract = client.Contracts.GetByIndex(0);
			client.Subscribe(contract);
			priced.WaitOne(TimeSpan.FromSeconds(10));
			// Times are OLE Automation dates, counted in days, so 1.0 / 24 is one hour.
			client.RequestBars(contract, DateTime.UtcNow.AddDays(-1).ToOADate(), DateTime.UtcNow.ToOADate(), 1.0 / 24);
			barred.WaitOne(TimeSpan.FromSeconds(10));
			INewOrderDraft draft = client.CreateDraft();
			draft.Account = client.Accounts.GetByIndex(0);
			draft.Contract = contract;
			draft.Side = TORLAFEN.Data.OrderSide.Buy;
			draft.Quantity = 1;
			draft.Type = TORLAFEN.Data.OrderType.Market;
			// The filled signal is set by the position change callback, not by the fill callback.
			client.SendOrder((IOrderDraft)draft);
			filled.WaitOne(TimeSpan.FromSeconds(10));
		}
		// Reached on every path past the usage check, timeouts included, so the client is always
		// disconnected and disposed before returning.
		client.Disconnect();
		client.Dispose();
		return result;
	}
}
