/*
 * Defines the account messages: AccountRequest names an operation and has one field for each
 * single account-related record, while AccountData carries whole lists of accounts, balances,
 * positions, margins and related records, plus the highest compound position group ID.
 */
namespace TORLAFEN.Protocol
{
	using System.Collections.Generic;

	using ProtoSharp.Core;
	
	using TORLAFEN.Data;
	
	public class AccountRequest
	{
		[Tag(1)]
		public AccountOperation Operation;
		[Tag(2)]
		public TORLAFEN.Data.Account Account;
		[Tag(3)]
		public TORLAFEN.Data.Balance Balance;
		[Tag(4)]
		public TORLAFEN.Data.Position Position;
		[Tag(5)]
		public TORLAFEN.Data.Account OldAccount;
		[Tag(6)]
		public TORLAFEN.Data.CurrencyRate CurrencyRate;
		[Tag(7)]
		public TORLAFEN.Data.CompoundPositionGroup CompoundPositionGroup;
		[Tag(10)]
		public ProviderLoadingState LoadingState;
		[Tag(104)]
		public List<TORLAFEN.Data.Margin> Margins;
		[Tag(105)]
		public TORLAFEN.Data.ExternalAccountCredentials ExternalAccountCredentials;
		[Tag(108)]
		public int ContractID;
		/// <summary>
		/// Tag numbers count per class, so tags 104 and 108 here do not clash with the same numbers
		/// inside the nested AccountData.
		/// </summary>
		[Tag(1000)]
		public AccountData AccountData;
		[Tag(1001)]
		public TORLAFEN.Data.SpanMargin SpanMargin;
	} //AccountRequest class

	public class AccountData
	{
		[Tag(100)]
		public List<TORLAFEN.Data.Account> Accounts;
		[Tag(101)]
		public List<TORLAFEN.Data.Balance> Balances;
		[Tag(102)]
		public List<TORLAFEN.Data.Position> Positions;
		[Tag(103)]
		public List<TORLAFEN.Data.ClearingHouse> ClearingHouses;
		[Tag(104)]
		public List<TORLAFEN.Data.Margin> Margins;
		[Tag(105)]
		public List<TORLAFEN.Data.ExternalAccountCredentials> ExternalAccountCredentials;
		[Tag(106)]
		public List<TORLAFEN.Data.CurrencyRate> CurrencyRates;
		[Tag(107)]
		public List<TORLAFEN.Data.CompoundPositionGroup> CompoundPositionGroups;
		[Tag(108)]
		public int CompoundPositionGroupMaxID;
		[Tag(109)]
		public List<SpanMargin> SpanMargins;
	} //AccountData class
}
