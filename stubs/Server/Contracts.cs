// Stand-in for the trading server, for development and tests, not the real server.
// This file: base contracts and contracts built from the data file, and the contract requests
// (RequestContracts, SymbolLookup, QuoteDetails, IndexComponents, CreateContract).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TORLAFEN.Data;
using TORLAFEN.Protocol;

namespace StandIn
{
	public partial class Server
	{
		readonly SortedDictionary<int, BaseContract> m_Bases = new SortedDictionary<int, BaseContract>();
		readonly Dictionary<int, BaseContractDef> m_BaseDefs = new Dictionary<int, BaseContractDef>();
		readonly SortedDictionary<int, Market> m_Markets = new SortedDictionary<int, Market>();

		void LoadContracts()
		{
			foreach (var d in m_Data.BaseContracts)
			{
				var b = new BaseContract
				{
					ID = d.ID, Name = d.Name, Symbol = d.Name, ProviderName = d.Name, PitName = d.Name, Description = d.Description,
					PriceFormat = d.PriceFormat, PriceMultiplier = 1, GroupID = d.Group, Active = true, Type = d.Type,
					TickSize = d.TickSize, ContractSize = d.ContractSize, ExchangeID = d.Exchange, ExchangeName = NameOf(m_Data.Exchanges, d.Exchange),
					CurrencyID = d.Currency, CurrencyName = NameOf(m_Data.Currencies, d.Currency)
				};
				b.ContractKind = d.Kind;
				m_Bases[d.ID] = b;
				m_BaseDefs[d.ID] = d;
			}
			foreach (var d in m_Data.Contracts)
			{
				var b = m_Bases[d.Base];
				var c = NewContract(b, d.ID, b.Name + Contract.GetMonthYear(d.Month) + Contract.GetSuffix(b.ContractKind, d.Put, d.Strike));
				c.ExpirationDate = DateTime.SpecifyKind(d.Expiration, DateTimeKind.Utc);
				c.ExpirationMonth = d.Month;
				c.ParentID = d.Parent;
				c.Strike = d.Strike;
				c.Put = d.Put;
				AddMarket(c, d.Price);
			}
			foreach (var m in m_Markets.Values)
			{
				var child = m_Markets.Values.FirstOrDefault(o => o.Contract.ParentID == m.Contract.ID);
				if (child != null) m.Contract.FirstChildOptionsID = child.Contract.ID;
				Market parent;
				if (m_Markets.TryGetValue(m.Contract.ParentID, out parent)) m.Contract.ParentSymbol = parent.Contract.Symbol;
			}
		}

		static string NameOf<T>(List<T> list, int id) where T : NamedDef
		{
			var item = list.Find(d => d.ID == id);
			return item != null ? item.Name : null;
		}

		static Contract NewContract(BaseContract b, int id, string symbol)
		{
			return new Contract
			{
				ID = id, Symbol = symbol, BaseSymbol = b.Name, BaseContractID = b.ID, CurrencyID = b.CurrencyID, CurrencyName = b.CurrencyName,
				TickSize = b.TickSize, ContractSize = b.ContractSize, ContractKind = b.ContractKind, IsValid = true
			};
		}

		void OnContracts(Conn conn, ContractRequest request)
		{
			if (request.SymbolLookup != null)
				SymbolLookup(conn, request.SymbolLookup);
			else if (request.Info != null)
				Info(conn, request.Info);
			else if (request.CreateContract != null)
				CreateForward(conn, request.CreateContract);
			else
			{
				BaseContract b;
				if (!m_Bases.TryGetValue(request.BaseContractID, out b))
				{
					Error(conn, "unknown base contract " + request.BaseContractID);
					return;
				}
				var contracts = m_Markets.Values.Select(m => m.Contract).Where(c => c.BaseContractID == b.ID).ToList();
				conn.Send(new ClientResponse { Contracts = new ContractResponse { BaseContractID = b.ID, Contracts = contracts, BaseContract = b } });
			}
		}

		#region Symbol lookup

		void SymbolLookup(Conn conn, SymbolLookupCriteria criteria)
		{
			var found = Lookup(criteria);
			if (criteria.MaxRecords > 0 && !criteria.ByBaseContractsOnly)
				found = found.Take(criteria.MaxRecords).ToList();
			var bases = found.Select(c => c.BaseContractID).Distinct().Select(id => m_Bases[id]).ToList();
			if (criteria.ByBaseContractsOnly)
			{
				if (criteria.MaxRecords > 0)
					bases = bases.Take(criteria.MaxRecords).ToList();
				found = new List<Contract>();
			}
			conn.Send(new ClientResponse { Contracts = new ContractResponse { SymbolLookup = new SymbolLookupResponse { Request = criteria, Contracts = found, BaseContracts = bases } } });
		}

		List<Contract> Lookup(SymbolLookupCriteria criteria)
		{
			var found = m_Markets.Values.Select(m => m.Contract).Where(c => Matches(criteria, c)).ToList();
			var more = criteria.AdditionalExpression;
			if (more != null && more.Operand != null)
			{
				var other = Lookup(more.Operand);
				if (more.Operator == SymbolLookupOperator.And)
					found = found.Intersect(other).ToList();
				else if (more.Operator == SymbolLookupOperator.Or)
					found = found.Union(other).OrderBy(c => c.ID).ToList();
				else
					found = found.Except(other).ToList();
			}
			return found;
		}

		bool Matches(SymbolLookupCriteria f, Contract c)
		{
			var b = m_Bases[c.BaseContractID];
			string text = f.SearchText ?? "";
			if (text.Length > 0 && !TextMatches(f.Mode, c.Symbol, text) && !TextMatches(f.Mode, b.Name, text) && !TextMatches(f.Mode, b.Description, text))
				return false;
			if (f.ContractKinds != null && f.ContractKinds.Count > 0 && !f.ContractKinds.Contains(c.ContractKind))
				return false;
			if (f.ExchangeID != 0 && f.ExchangeID != b.ExchangeID
				|| f.ContractGroupID != 0 && f.ContractGroupID != b.GroupID
				|| f.ContractType != 0 && f.ContractType != b.Type
				|| f.BaseContractID != 0 && f.BaseContractID != c.BaseContractID
				|| f.ParentContractID != 0 && f.ParentContractID != c.ParentID
				|| f.CompoundType != 0 && f.CompoundType != b.CompoundType)
				return false;
			if (f.OptionsRequired || f.OptionType != SymbolLookupCriteriaOptionType.Any)
			{
				if (c.ContractKind != ContractKind.Option && c.ContractKind != ContractKind.EquityOption)
					return false;
				if (f.OptionType == SymbolLookupCriteriaOptionType.Call && c.Put || f.OptionType == SymbolLookupCriteriaOptionType.Put && !c.Put)
					return false;
			}
			return true;
		}

		static bool TextMatches(SymbolLookupMode mode, string value, string text)
		{
			if (value == null) return false;
			if (mode == SymbolLookupMode.ExactMatch) return string.Equals(value, text, StringComparison.OrdinalIgnoreCase);
			if (mode == SymbolLookupMode.StartsWith) return value.StartsWith(text, StringComparison.OrdinalIgnoreCase);
			return value.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
		}

		#endregion

		#region Quote details, index components, forwards

		void Info(Conn conn, InfoRequest request)
		{
			Market m;
			if (!m_Markets.TryGetValue(request.ContractID, out m))
			{
				Error(conn, "unknown contract " + request.ContractID);
				return;
			}
			var info = new InfoResponse { Request = request };
			if (request.Type == InfoRequestType.QuoteDetails)
				info.QuoteDetails = QuoteDetailsOf(m);
			else
			{
				var index = m_Data.Indexes.Find(i => i.Contract == m.Contract.ID);
				var parts = index != null && index.Components != null ? index.Components.Where(m_Markets.ContainsKey).Select(id => m_Markets[id].Contract).ToList() : new List<Contract>();
				info.IndexInfo = new IndexInfo
				{
					ContractIDs = parts.ConvertAll(c => c.ID), Contracts = parts,
					BaseContracts = parts.Select(c => c.BaseContractID).Distinct().Select(id => m_Bases[id]).ToList()
				};
			}
			conn.Send(new ClientResponse { Contracts = new ContractResponse { Info = info } });
		}

		QuoteDetails QuoteDetailsOf(Market m)
		{
			var c = m.Contract;
			var q = m.Quote;
			var inv = CultureInfo.InvariantCulture;
			var details = new QuoteDetails
			{
				Description = m.Base.Description,
				Details = new List<QuoteDetailsProperty>
				{
					Property("Symbol", c.Symbol), Property("Exchange", m.Base.ExchangeName), Property("Currency", c.CurrencyName),
					Property("TickSize", c.TickSize.ToString(inv)), Property("ContractSize", c.ContractSize.ToString(inv)),
					Property("Expiration", c.ExpirationDate != default(DateTime) ? c.ExpirationDate.ToString("yyyy-MM-dd", inv) : ""),
					Property("Last", q.LastPrice.Value.ToString(inv)), Property("High", q.HighPrice.Value.ToString(inv)),
					Property("Low", q.LowPrice.Value.ToString(inv)), Property("Volume", q.TotalVol.Value.ToString(inv))
				}
			};
			var d = m_Data.QuoteDetails.Find(x => x.Contract == c.ID);
			if (d != null)
			{
				details.Fundamentals = NameValueDef.ToList(d.Fundamentals);
				details.EarningsPerShare = NameValueDef.ToList(d.EarningsPerShare);
				details.AnalystRecommendations = NameValueDef.ToList(d.AnalystRecommendations);
				details.DividendInformation = NameValueDef.ToList(d.DividendInformation);
				details.KeyValuationRatios = NameValueDef.ToList(d.KeyValuationRatios);
				details.OptionStatistics = NameValueDef.ToList(d.OptionStatistics);
			}
			return details;
		}

		static QuoteDetailsProperty Property(string name, string value)
		{
			return new QuoteDetailsProperty { Name = name, Value = value };
		}

		// A forward on a Forex base contract: Symbol = base symbol + " " + yyyyMMdd, priced from the base contract's first contract.
		void CreateForward(Conn conn, CreateContractRequest request)
		{
			var wanted = request.Contract;
			BaseContract b = null;
			if (wanted != null) m_Bases.TryGetValue(wanted.BaseContractID, out b);
			var spot = b != null ? m_Markets.Values.FirstOrDefault(m => m.Contract.BaseContractID == b.ID) : null;
			if (b == null || b.ContractKind != ContractKind.Forex || spot == null || wanted.ExpirationDate == default(DateTime))
			{
				conn.Send(new ClientResponse { Contracts = new ContractResponse { CreateContract = new CreateContractResponse { RequestID = request.RequestID } } });
				Error(conn, "cannot create a forward on base contract " + (wanted != null ? wanted.BaseContractID : 0));
				return;
			}
			string symbol = b.Name + " " + wanted.ExpirationDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
			var forward = m_Markets.Values.FirstOrDefault(m => m.Contract.Symbol == symbol);
			if (forward == null)
			{
				var c = NewContract(b, m_Markets.Keys.Max() + 1, symbol);
				c.ContractKind = ContractKind.ForexForward;
				c.ExpirationDate = wanted.ExpirationDate;
				forward = AddMarket(c, spot.Center);
			}
			conn.Send(new ClientResponse { Contracts = new ContractResponse { CreateContract = new CreateContractResponse { RequestID = request.RequestID, Contract = forward.Contract } } });
		}

		#endregion
	}
}
