/*
 * Defines the top-level messages between client and server, along with the order, logon,
 * authentication, error and bulk-data records they carry. ClientRequest and ClientResponse are
 * envelopes whose fields are separate optional sections, each under its own tag. Several section
 * types, such as OrderRequest, AccountRequest, MessageRequest and RiskRequest, appear in both
 * directions. Tags are the serialized field numbers, so each must stay fixed and unique within its
 * class for both ends to read each other's messages.
 */
namespace TORLAFEN.Protocol
{
	using System;
	using System.Collections.Generic;

	using ProtoSharp.Core;

	using TORLAFEN.Data;

	/// <summary>
	/// Every field is a separate tagged section that may be left null, false or zero; the class
	/// serves as the order section of both ClientRequest and ClientResponse.
	/// </summary>
	public class OrderRequest
	{
		[Tag(1)]
		public TORLAFEN.Data.Order Order;
		[Tag(2)]
		public TORLAFEN.Data.OrderCommand Command;
		[Tag(3)]
		public TORLAFEN.Data.OrderVersion Version;
		[Tag(4)]
		public TORLAFEN.Data.AllocationBlock AllocBlock;
		[Tag(5)]
		public TORLAFEN.Data.OrderExtendedData OrderExtData;

		[Tag(6)]
		public TORLAFEN.Data.Fill Fill;
		[Tag(7)]
		public TORLAFEN.Data.FillExtendedData FillExtData;
		[Tag(8)]
		public TORLAFEN.Data.State State;
		[Tag(9)]
		public TORLAFEN.Data.ExtOrderState ExtOrderState;
		[Tag(10)]
		public ExtOrderType ExtOrderType;
		[Tag(11)]
		public bool Held;
		/// <summary>
		/// PitOrder and PitCommand reuse the Order and OrderCommand types of tags 1 and 2 under
		/// their own tags, so one message can carry both pairs at once.
		/// </summary>
		[Tag(12)]
		public TORLAFEN.Data.Order PitOrder;
		[Tag(13)]
		public TORLAFEN.Data.OrderCommand PitCommand;
		[Tag(14)]
		public int ReplaceLocalID;
		[Tag(15)]
		public ProviderLoadingState LoadingState;
		[Tag(16)]
		public bool Activate;
		
		[Tag(17)]
		public TORLAFEN.Data.RootABOrder RootABOrder;
		[Tag(18)]
		public TORLAFEN.Data.ChildABOrder ChildABOrder;
		[Tag(19)]
		public TORLAFEN.Data.OrderLink OrderLink;
		[Tag(20)]
		public TORLAFEN.Data.OCOOrderLink OCOOrderLink;
		[Tag(21)]
		public TORLAFEN.Data.OsmOrderLink OsmOrderLink;
		
		[Tag(22)]
		public TORLAFEN.Data.Session Session;
		[Tag(23)]
		public TORLAFEN.Data.SessionEnd SessionEnd;
		[Tag(24)]
		public TORLAFEN.Data.CommandSessionRec CommandSession;
		[Tag(25)]
		public TORLAFEN.Data.Account Account;

		[Tag(26)]
		public TORLAFEN.Data.RoutedChildOrderLink RoutedChildOrderLink;
		[Tag(27)]
		public TORLAFEN.Data.CommissionRecord Commissions;

		[Tag(29)]
		public TORLAFEN.Data.ClientKey SenderKey;
		[Tag(30)]
		public TORLAFEN.Data.RemotingSession RemotingSession;

		/// <summary>
		/// A list of this same type, so one OrderRequest can batch further OrderRequests, and each
		/// of those can nest its own.
		/// </summary>
		[Tag(100)]
		public List<OrderRequest> OrderRequests;

		[Tag(1000)]
		public OrderData OrderData;
	} //OrderRequest class

	/// <summary>
	/// Groups its tags by kind: three highest-ID counters at 10 to 12, entity lists from 100,
	/// extended data from 110, link lists from 120 and orders to purge at 130.
	/// </summary>
	public class OrderData
	{
		[Tag(10)]
		public int MaxOrderID;

		[Tag(11)]
		public int MaxCommonID;

		[Tag(12)]
		public int MaxSessionID;

		[Tag(100)]
		public List<TORLAFEN.Data.Order> Orders;

		[Tag(101)]
		public List<TORLAFEN.Data.OrderCommand> Commands;

		[Tag(102)]
		public List<TORLAFEN.Data.OrderVersion> Versions;

		[Tag(103)]
		public List<TORLAFEN.Data.State> States;

		[Tag(104)]
		public List<TORLAFEN.Data.Fill> Fills;

		[Tag(105)]
		public List<TORLAFEN.Data.RootABOrder> RootABs;

		[Tag(106)]
		public List<TORLAFEN.Data.ChildABOrder> ChildABs;

		[Tag(110)]
		public List<TORLAFEN.Data.OrderExtendedData> OrderExtData;

		[Tag(111)]
		public List<TORLAFEN.Data.FillExtendedData> FillExtData;

		[Tag(120)]
		public List<TORLAFEN.Data.OrderLink> OrderLinks;

		[Tag(121)]
		public List<TORLAFEN.Data.OCOOrderLink> OCOOrderLinks;

		[Tag(122)]
		public List<TORLAFEN.Data.OsmOrderLink> OsmOrderLinks;

		[Tag(123)]
		public List<TORLAFEN.Data.RoutedChildOrderLink> RoutedChildOrderLinks;
		
		/// <summary>
		/// Has the same element type as Orders at tag 100 but a tag of its own, so a receiver can
		/// tell the two sets apart.
		/// </summary>
		[Tag(130)]
		public List<TORLAFEN.Data.Order> PurgeOrders;
	} //OrderData class



	public class ClientRequest
	{
		[Tag(1)]
		public LogonRequest Logon;
		[Tag(2)]
		public OrderRequest Order;
		[Tag(3)]
		public PriceRequest Price;
		[Tag(4)]
		public MessageRequest Message;
		[Tag(5)]
		public AccountRequest Account;
		[Tag(6)]
		public ContractRequest Contracts;

		[Tag(7)]
		public TORLAFEN.Data.OsmAlgoList OsmAlgoList;

		[Tag(8)]
		public OsmAlgoListRequest LoadOsmAlgo;
		[Tag(9)]
		public RiskRequest Risk;

		[Tag(10)]
		public TORLAFEN.Data.UserAllocationBlockList AllocationBlocks;
		
		[Tag(11)]
		public TORLAFEN.Data.LoggedUserSessionCommand LoggedUserSessionCommand;
		
		[Tag(1000)]
		public AuthResponse AuthResponse;

		/// <summary>
		/// This class and LogonRequest each have their own UUID field, here at tag 1001 and there
		/// at tag 8.
		/// </summary>
		[Tag(1001)]
		public string UUID;
		
		public override string ToString()
		{
			return Tools.DumpFields<ClientRequest>(this);
		}

	} //ClientRequest class

	/// <summary>
	/// Reuses request types such as OrderRequest, AccountRequest, MessageRequest and RiskRequest as
	/// payloads, while the price and contract sections use dedicated response types.
	/// </summary>
	public class ClientResponse
	{
		[Tag(1)]
		public AuthChallenge Challenge;
		[Tag(2)]
		public Error Error;
		[Tag(3)]
		public APIData InitializationResponse;

		[Tag(4)]
		public OrderRequest Order;
		[Tag(5)]
		public PriceResponse Price;
		[Tag(6)]
		public AccountRequest Account;
		[Tag(7)]
		public MessageRequest Message;
		[Tag(8)]
		public ContractResponse Contracts;

		[Tag(9)]
		public TORLAFEN.Data.OsmAlgoList OsmAlgoList;
		
		[Tag(10)]
		public List<TORLAFEN.Data.Trader> Traders;
		[Tag(11)]
		public List<TORLAFEN.Data.PitGroup> PitGroups;
		/// <summary>
		/// Relations is a list of UserStatus while tag 13 holds a single one, so one response can
		/// carry both a set of statuses and one status.
		/// </summary>
		[Tag(12)]
		public List<TORLAFEN.Data.UserStatus> Relations;
		[Tag(13)]
		public TORLAFEN.Data.UserStatus UserStatus;
		[Tag(14)]
		public List<TORLAFEN.Data.Route> Routes;	

		[Tag(15)]
		public RiskRequest Risk;

		[Tag(16)]
		public TORLAFEN.Data.UserAllocationBlockList AllocationBlocks;

		[Tag(17)]
		public List<TORLAFEN.Data.LoggedUserSession> LoggedUserClients;

		public override string ToString()
		{
			return Tools.DumpFields<ClientResponse>(this);
		}

	} //ClientResponse class
	
	/// <summary>
	/// Info, the base contract record and a contract-creation result each get their own tag next to
	/// the ID, the contract list and the lookup results.
	/// </summary>
	public class ContractResponse
	{
		[Tag(1)]
		public int BaseContractID; // The base contract of contracts in response.

		[Tag(2)]
		public List<TORLAFEN.Data.Contract> Contracts; // The contracts requested.

		[Tag(3)]
		public SymbolLookupResponse SymbolLookup; // The symbol lookup results.

		[Tag(4)]
		public InfoResponse Info;

		[Tag(5)]
		public TORLAFEN.Data.BaseContract BaseContract;

		[Tag(6)]
		public CreateContractResponse CreateContract;

	} //ContractResponse class

	/// <summary>
	/// Holds one encrypted key, one IV and a list of encrypted chunks whose order in the list is
	/// kept.
	/// </summary>
	public class AuthResponse
	{
		[Tag(1)]
		public byte[] EncryptedKey;
	
		[Tag(2)]
		public byte[] IV;
	
		[Tag(3)]
		public List<byte[]> EncryptedChunks;

	} //AuthResponse class

	/// <summary>
	/// The RSA public key travels as raw modulus and exponent byte arrays, the two parts needed to
	/// rebuild it.
	/// </summary>
	public class AuthChallenge
	{
		[Tag(1)]
		public string ServerVersion;

		[Tag(10)]
		public byte[] PublicKeyM; // The RSA public key modulus bytes.

		[Tag(11)]
		public byte[] PublicKeyE; // The RSA public key exponent bytes.

	} //AuthChallenge class

	/// <summary>
	/// Carries credentials at tags 1 and 2, then version strings for the client, API, framework and
	/// OS, a brand number and a UUID.
	/// </summary>
	public class LogonRequest
	{
		[Tag(1)]
		public string UserName;		// Username or whatever will come in password field. (should be email address)

		[Tag(2)]
		public string Password;		// Password of the user clear text.                 (should be password plus SecureID token/pin)

		[Tag(3)]
		public string ClientVersion; // e.g. "2.4.6400.322 beta"

		[Tag(4)]
		public string APIVersion; // e.g. ".2.4.2 beta"

		[Tag(5)]
		public string FrameworkVersion; // e.g. "2.0"

		[Tag(6)]
		public int BrandId; // e.g. 1

		[Tag(7)]
		public string OSVersion; // Windows XP SP2 (5.1.2600.2949)
		
		[Tag(8)]
		public string UUID;
	} //LogonRequest class

	/// <summary>
	/// Pairs an error text with a user ID; UserID stays 0 if it is never assigned.
	/// </summary>
	public class Error
	{
		[Tag(1)]
		public string Message;

		[Tag(2)]
		public int UserID;

	} //Error class

	/// <summary>
	/// Reference data comes at tags 1 to 7, then the delta lists, then user, channel, routing, risk
	/// and allocation data, with SpanMargins at 500 and the logon outcome at 1000.
	/// </summary>
	public class APIData
	{
		[Tag(1)]
		public List<TORLAFEN.Data.Exchange> Exchanges;
	
		[Tag(2)]
		public List<TORLAFEN.Data.Currency> Currencies;

		[Tag(3)]
		public List<TORLAFEN.Data.ContractGroup> ContractGroups;

		[Tag(4)]
		public List<TORLAFEN.Data.BaseContract> BaseContracts;

		[Tag(5)]
		public List<TORLAFEN.Data.Contract> Contracts;

		[Tag(6)]
		public List<TORLAFEN.Data.CommissionRecord> Commissions;

		[Tag(7)]
		public List<TORLAFEN.Data.Account> Accounts;
	
		// the following are delta updates and the first are should be atomic pushed.
		[Tag(8)]
		public List<TORLAFEN.Data.Order> Orders;

		[Tag(9)]
		public List<TORLAFEN.Data.Fill> Fills;

		[Tag(10)]
		public List<TORLAFEN.Data.State> States;

		[Tag(11)]
		public List<TORLAFEN.Data.OrderVersion> Versions;

		[Tag(12)]
		public List<TORLAFEN.Data.OrderCommand> Commands;

		[Tag(13)]
		public List<TORLAFEN.Data.Position> Positions;

		/// <summary>
		/// Shares the Position type with tag 13, and ReadChannels and WriteChannels likewise share
		/// the Channel type; in each pair only the tag keeps the two sets apart.
		/// </summary>
		[Tag(14)]
		public List<TORLAFEN.Data.Position> PrevPositions;

		[Tag(15)]
		public List<TORLAFEN.Data.Balance> CashHistory;
	
		[Tag(16)]
		public List<TORLAFEN.Data.UserStatus> Relations;

		[Tag(17)]
		public List<TORLAFEN.Data.Channel> ReadChannels;

		[Tag(18)]
		public List<TORLAFEN.Data.Channel> WriteChannels;

		[Tag(19)]
		public List<TORLAFEN.Data.PitGroup> PitGroups;

		[Tag(20)]
		public List<TORLAFEN.Data.Category> UserCategories;

		[Tag(21)]
		public List<TORLAFEN.Data.ClearingHouse> ClearingHouses;

		[Tag(22)]
		public List<TORLAFEN.Data.UserProperty> UserProperties;

		[Tag(23)]
		public List<TORLAFEN.Data.NewsMessage> NewsMessages;

		[Tag(24)]
		public List<TORLAFEN.Data.ChatMessage> ChatMessages;

		[Tag(25)]
		public List<TORLAFEN.Data.Trader> Traders;

		[Tag(26)]
		public List<TORLAFEN.Data.Margin> Margins;

		[Tag(27)]
		public List<TORLAFEN.Data.AllocationBlock> AllocBlocks;

		[Tag(28)]
		public List<TORLAFEN.Data.OrderExtendedData> OrderExtData;

		[Tag(29)]
		public List<TORLAFEN.Data.FillExtendedData> FillExtData;

		[Tag(30)]
		public List<TORLAFEN.Data.CurrencyRate> CurrencyRates;

		[Tag(31)]
		public List<TORLAFEN.Data.Route> Routes;

		[Tag(32)]
		public List<TORLAFEN.Data.CompoundPositionGroup> CompoundPositionGroups;

		[Tag(33)]
		public List<TORLAFEN.Data.ContractRiskLimit> ContractRiskLimits;
		
		[Tag(34)]
		public List<TORLAFEN.Data.OrderLink> OrderLinks;
		
		[Tag(35)]
		public List<TORLAFEN.Data.OCOOrderLink> OCOOrderLinks;
		
		[Tag(36)]
		public List<TORLAFEN.Data.AccountRiskLimit> AccountRiskLimits;

		[Tag(37)]
		public TORLAFEN.Data.UserAllocationBlockList AllocationBlocks;

		[Tag(38)]
		public List<TORLAFEN.Data.LoggedUserSession> LoggedUserClients;
		
		[Tag(500)]
		public List<TORLAFEN.Data.SpanMargin> SpanMargins;

		// final logon response
		[Tag(1000)]
		public TORLAFEN.Data.FailReason LoginStatus;
	} //APIData class
}
