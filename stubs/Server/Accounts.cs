// Stand-in for the trading server, for development and tests, not the real server.
// This file: positions, balances and margin, computed from the start-of-day data
// of the data file and today's active fills (average-price method).
using System;
using System.Collections.Generic;
using System.Linq;
using TORLAFEN.Data;
using TORLAFEN.Protocol;

namespace StandIn
{
	public partial class Server
	{
		readonly List<Exec> m_Execs = new List<Exec>();
		readonly List<CompoundPositionGroup> m_Groups = new List<CompoundPositionGroup>();

		// The position effect of a fill: signed quantity on an account (inactive fills count for nothing).
		class Exec
		{
			public Fill Fill;
			public int AccountID;
			public int Signed;
		}

		AccountRequest AccountUpdate(int accountID, int contractID)
		{
			return new AccountRequest
			{
				Operation = AccountOperation.CreateOrUpdate,
				Position = CurrentPosition(accountID, contractID),
				Balance = CurrentBalance(accountID, m_Markets[contractID].Contract.CurrencyID),
				SpanMargin = SpanMargin(accountID)
			};
		}

		// A completed compound order leaves its account a group of the compound's legs, at their leg quantities.
		CompoundPositionGroup NewGroup(OrderRec rec)
		{
			var compound = rec.Order.CustomCompound;
			var group = new CompoundPositionGroup
			{
				ID = ++m_CommonID, AccountID = rec.Order.AccountID, Type = compound.CompoundType, Timestamp = DateTime.UtcNow, Legs = compound.Legs,
				Name = compound.CompoundType + " " + string.Join("/", compound.Legs.Select(l => m_Markets[l.ContractID].Contract.Symbol))
			};
			m_Groups.Add(group);
			return group;
		}

		AccountDef AccountOf(int accountID)
		{
			return m_Data.Accounts.Find(a => a.ID == accountID);
		}

		IEnumerable<int> ContractsOf(int accountID)
		{
			var account = AccountOf(accountID);
			var prev = account != null ? account.Prev.Select(p => p.Contract) : Enumerable.Empty<int>();
			return prev.Concat(m_Execs.Where(e => e.AccountID == accountID).Select(e => e.Fill.ContractID)).Distinct().Where(m_Markets.ContainsKey);
		}

		IEnumerable<int> CurrenciesOf(AccountDef account)
		{
			return account.Cash.Select(c => c.Currency).Concat(ContractsOf(account.ID).Select(c => m_Markets[c].Contract.CurrencyID)).Distinct();
		}

		Position CurrentPosition(int accountID, int contractID)
		{
			double realized;
			return CurrentPosition(accountID, contractID, out realized);
		}

		// Average-price method: a fill that grows |net| re-averages, one that shrinks it realizes
		// closed quantity x (fill price - average) x sign(old net) x ContractSize, one that crosses zero
		// closes the old position and opens the rest at the fill price.
		Position CurrentPosition(int accountID, int contractID, out double realized)
		{
			var account = AccountOf(accountID);
			var prev = account != null ? account.Prev.Find(p => p.Contract == contractID) : null;
			int net = prev != null ? prev.Quantity : 0;
			double avg = prev != null ? prev.Price : 0;
			double size = m_Markets[contractID].Contract.ContractSize;
			realized = 0;
			foreach (var e in m_Execs)
			{
				if (!e.Fill.Active || e.AccountID != accountID || e.Fill.ContractID != contractID) continue;
				int q = e.Signed;
				double price = e.Fill.Price;
				if (net == 0 || Math.Sign(net) == Math.Sign(q))
					avg = (avg * Math.Abs(net) + price * Math.Abs(q)) / Math.Abs(net + q);
				else
				{
					realized += Math.Min(Math.Abs(q), Math.Abs(net)) * (price - avg) * Math.Sign(net) * size;
					if (Math.Abs(q) > Math.Abs(net))
						avg = price;
				}
				net += q;
			}
			return new Position { AccountID = accountID, ContractID = contractID, Quantity = net, Price = net != 0 ? Math.Round(avg, 10) : 0, Date = DateTime.UtcNow };
		}

		// Cash = start-of-day cash + realized - commissions; realized and commissions are today's totals.
		Balance CurrentBalance(int accountID, int currencyID)
		{
			var account = AccountOf(accountID);
			var start = account != null ? account.Cash.Find(c => c.Currency == currencyID) : null;
			double realized = 0;
			foreach (int contractID in ContractsOf(accountID).Where(c => m_Markets[c].Contract.CurrencyID == currencyID))
			{
				double r;
				CurrentPosition(accountID, contractID, out r);
				realized += r;
			}
			double commissions = m_Execs.Where(e => e.Fill.Active && e.AccountID == accountID && m_Markets[e.Fill.ContractID].Contract.CurrencyID == currencyID).Sum(e => e.Fill.Commission);
			return new Balance
			{
				AccountID = accountID, CurrencyID = currencyID, Date = DateTime.UtcNow.Date,
				Cash = (start != null ? start.Amount : 0) + realized - commissions, RealizedPnL = realized, Commissions = commissions
			};
		}

		// Initial and maintenance margin in US dollars: |net| x margin of the base contract x USD rate of its currency.
		SpanMargin SpanMargin(int accountID)
		{
			var margin = new SpanMargin { AccountID = accountID };
			foreach (int contractID in ContractsOf(accountID))
			{
				var c = m_Markets[contractID].Contract;
				var b = m_BaseDefs[c.BaseContractID];
				var currency = m_Data.Currencies.Find(x => x.ID == c.CurrencyID);
				double lots = Math.Abs(CurrentPosition(accountID, contractID).Quantity) * (currency != null ? currency.Rate : 1);
				margin.Initial += lots * b.Initial;
				margin.Maintenance += lots * b.Maintenance;
			}
			return margin;
		}
	}
}
