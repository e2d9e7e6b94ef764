using System;
using System.Threading;
using TELTEREN;

// The library's example: Example <host> <port> <user> <password>
// Logs on, prints the accounts, the contract groups and a few contracts with their first price, then disconnects.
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
		ManualResetEvent priced = new ManualResetEvent(false);
		int result = 1;
		client.OnLoginFailed += reason => { Console.WriteLine("Logon failed: {0}", reason); done.Set(); };
		client.OnError += ex => Console.WriteLine("Error: {0}", ex.Message);
		client.OnPriceChanged += (contract, price) => { Console.WriteLine("Price of {0}: last {1}, bid {2}, ask {3}", contract.Symbol, price.LastPrice, price.BidPrice, price.AskPrice); priced.Set(); };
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
		if (!done.WaitOne(TimeSpan.FromSeconds(30)))
			Console.WriteLine("No answer from {0}:{1}", args[0], args[1]);
		else if (result == 0 && client.Contracts.Count > 0)
		{
			client.Subscribe(client.Contracts.GetByIndex(0));
			priced.WaitOne(TimeSpan.FromSeconds(10));
		}
		client.Disconnect();
		client.Dispose();
		return result;
	}
}
