// Stand-in for the trading server, for development and tests, not the real server.
// The data file it reads at start (data.xml, read with the framework's XmlSerializer): users with their
// rights, accounts, reference lists, base contracts, contracts with initial prices, quote details,
// index components and the OSM algo XML. Server-only data stays in these classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using TORLAFEN.Data;

namespace StandIn
{
	[XmlRoot("Data")]
	public class DataFile
	{
		[XmlArrayItem("Exchange")]
		public List<NamedDef> Exchanges = new List<NamedDef>();
		[XmlArrayItem("Currency")]
		public List<CurrencyDef> Currencies = new List<CurrencyDef>();
		[XmlArrayItem("Group")]
		public List<NamedDef> ContractGroups = new List<NamedDef>();
		[XmlArrayItem("ClearingHouse")]
		public List<NamedDef> ClearingHouses = new List<NamedDef>();
		[XmlArrayItem("PitGroup")]
		public List<NamedDef> PitGroups = new List<NamedDef>();
		[XmlArrayItem("Route")]
		public List<NamedDef> Routes = new List<NamedDef>();
		[XmlArrayItem("Category")]
		public List<NamedDef> Categories = new List<NamedDef>();
		[XmlArrayItem("Channel")]
		public List<NamedDef> Channels = new List<NamedDef>();
		[XmlArrayItem("User")]
		public List<UserDef> Users = new List<UserDef>();
		[XmlArrayItem("Property")]
		public List<PropertyDef> UserProperties = new List<PropertyDef>();
		[XmlArrayItem("Account")]
		public List<AccountDef> Accounts = new List<AccountDef>();
		[XmlArrayItem("BaseContract")]
		public List<BaseContractDef> BaseContracts = new List<BaseContractDef>();
		[XmlArrayItem("Contract")]
		public List<ContractDef> Contracts = new List<ContractDef>();
		[XmlArrayItem("Quote")]
		public List<QuoteDetailsDef> QuoteDetails = new List<QuoteDetailsDef>();
		[XmlArrayItem("Index")]
		public List<IndexDef> Indexes = new List<IndexDef>();
		// The OSM algo list, sent as it is: <Algos><Algo Name=".."><Param Name=".." Type=".." Default=".."/></Algo></Algos>
		[XmlAnyElement("Algos")]
		public XmlElement Algos;

		public static DataFile Load(string path)
		{
			using (var reader = File.OpenText(path))
			{
				return (DataFile)new XmlSerializer(typeof(DataFile)).Deserialize(reader);
			}
		}
	}

	public class NamedDef
	{
		[XmlAttribute]
		public int ID;
		[XmlAttribute]
		public string Name;

		public T To<T>() where T : NamedEntity, new()
		{
			return new T { ID = ID, Name = Name };
		}
	}

	public class CurrencyDef : NamedDef
	{
		[XmlAttribute]
		public double Rate;		// currency to USD
	}

	public class UserDef
	{
		[XmlAttribute]
		public int ID;
		[XmlAttribute]
		public string Name;
		[XmlAttribute]
		public string Password;
		[XmlAttribute]
		public bool Active;
		[XmlAttribute(DataType = "date")]
		public DateTime Expiration;	// absent: never expires
		[XmlAttribute]
		public int[] Accounts;
		[XmlAttribute]
		public int[] Read;		// channels the user may read
		[XmlAttribute]
		public int[] Write;		// channels the user may write to
		[XmlAttribute]
		public string[] UUIDs;	// absent: every application may log on

		public bool HasAccount(int id)
		{
			return Accounts != null && Array.IndexOf(Accounts, id) >= 0;
		}

		public bool MayRead(int channel)
		{
			return Read != null && Array.IndexOf(Read, channel) >= 0;
		}

		public bool MayWrite(int channel)
		{
			return Write != null && Array.IndexOf(Write, channel) >= 0;
		}

		public bool MayUse(string uuid)
		{
			return UUIDs == null || UUIDs.Length == 0 || Array.Exists(UUIDs, u => string.Equals(u, uuid, StringComparison.OrdinalIgnoreCase));
		}
	}

	public class PropertyDef
	{
		[XmlAttribute]
		public int User;
		[XmlAttribute]
		public string Name;
		[XmlAttribute]
		public string Value;
	}

	public class AccountDef
	{
		[XmlAttribute]
		public int ID;
		[XmlAttribute]
		public string Name;
		[XmlAttribute]
		public int ClearingHouse;
		[XmlAttribute]
		public AccountType Type;
		[XmlAttribute]
		public int Trader;
		[XmlAttribute]
		public int Parent;
		[XmlElement("Cash")]
		public List<CashDef> Cash = new List<CashDef>();		// start-of-day cash per currency
		[XmlElement("Prev")]
		public List<PrevDef> Prev = new List<PrevDef>();		// start-of-day positions
	}

	public class CashDef
	{
		[XmlAttribute]
		public int Currency;
		[XmlAttribute]
		public double Amount;
	}

	public class PrevDef
	{
		[XmlAttribute]
		public int Contract;
		[XmlAttribute]
		public int Quantity;
		[XmlAttribute]
		public double Price;
	}

	public class BaseContractDef
	{
		[XmlAttribute]
		public int ID;
		[XmlAttribute]
		public string Name;		// the symbol root, also BaseContract.Symbol and Contract.BaseSymbol
		[XmlAttribute]
		public string Description;
		[XmlAttribute]
		public ContractKind Kind;
		[XmlAttribute]
		public ContractType Type;
		[XmlAttribute]
		public int Exchange;
		[XmlAttribute]
		public int Group;
		[XmlAttribute]
		public int Currency;
		[XmlAttribute]
		public double TickSize;
		[XmlAttribute]
		public double ContractSize;
		[XmlAttribute]
		public int PriceFormat;
		[XmlAttribute]
		public double Initial;		// margin per contract
		[XmlAttribute]
		public double Maintenance;
		[XmlAttribute]
		public double Commission;	// per contract, in the base contract's currency
	}

	public class ContractDef
	{
		[XmlAttribute]
		public int ID;
		[XmlAttribute]
		public int Base;
		[XmlAttribute]
		public int Month;		// YYYYMM, 0 when the contract does not expire
		[XmlAttribute(DataType = "date")]
		public DateTime Expiration;
		[XmlAttribute]
		public double Price;	// initial last price
		[XmlAttribute]
		public int Parent;		// options: the underlying contract
		[XmlAttribute]
		public double Strike;
		[XmlAttribute]
		public bool Put;
	}

	public class QuoteDetailsDef
	{
		[XmlAttribute]
		public int Contract;
		[XmlElement("Fundamental")]
		public List<NameValueDef> Fundamentals = new List<NameValueDef>();
		[XmlElement("EarningsPerShare")]
		public List<NameValueDef> EarningsPerShare = new List<NameValueDef>();
		[XmlElement("AnalystRecommendation")]
		public List<NameValueDef> AnalystRecommendations = new List<NameValueDef>();
		[XmlElement("Dividend")]
		public List<NameValueDef> DividendInformation = new List<NameValueDef>();
		[XmlElement("KeyValuationRatio")]
		public List<NameValueDef> KeyValuationRatios = new List<NameValueDef>();
		[XmlElement("OptionStatistic")]
		public List<NameValueDef> OptionStatistics = new List<NameValueDef>();
	}

	public class NameValueDef
	{
		[XmlAttribute]
		public string Name;
		[XmlAttribute]
		public string Value;

		public static List<QuoteDetailsProperty> ToList(List<NameValueDef> list)
		{
			return list.ConvertAll(p => new QuoteDetailsProperty { Name = p.Name, Value = p.Value });
		}
	}

	public class IndexDef
	{
		[XmlAttribute]
		public int Contract;
		[XmlAttribute]
		public int[] Components;
	}
}
