/*
 * Exposes a native TORLAFEN account to COM clients as IAccount by holding the native object and
 * forwarding each property read to it. Scalar values such as name, ID, type and the flags pass
 * straight through. Related objects are handed to Converter.Intf together with a delegate that
 * wraps them in the matching COM class: the clearing house, position lists, balances, trader, root
 * account, subaccounts and compound groups. Each delegate is built on first use and cached in a
 * static field, so all Account instances reuse it. The wrapper keeps no copy of the data, so every
 * read reaches the native account.
 */
namespace TELTEREN
{
	using System;
	using System.Runtime.InteropServices;
	using TORLAFEN.Data;
	
	//
	// REQUIRED COM INTERFACES
	//
	/// <summary>Summary description for Account.</summary>
	[ClassInterface(ClassInterfaceType.None)]    
	[Guid("1037F1D5-1E68-3D4F-B823-2007BE1051AF")]
	[ComVisible(true)]
	public class Account : IAccount
	{
		/// <summary>
		/// Wrapped native account. Every member dereferences it, so it must be set before any
		/// property is read.
		/// </summary>
		internal TORLAFEN.API.Account _native;
		
		/// <summary>
		/// Leaves _native unset, so a subclass using this constructor has to assign _native itself
		/// before any member is used.
		/// </summary>
		protected Account()
		{
		}
		public Account(TORLAFEN.API.Account init)
		{
			_native = init;
		}
		public string Spec
		{
			get
			{
				return _native.Spec;
			}
		}
		/// <summary>
		/// Static, so it is shared by every Account. The ?? in CH stores the delegate on the first
		/// read, and later reads reuse it instead of building a new lambda.
		/// </summary>
		private static Converter.ConvertDelegate<IClearingHouse, TORLAFEN.API.ClearingHouse> clearingHouseConverter;
		public IClearingHouse CH
		{
			get
			{
				// The native clearing house and the wrapping delegate both go to Converter.Intf,
				// which produces the IClearingHouse handed back to the caller.
				return Converter.Intf(
					_native.CH,
					clearingHouseConverter ?? (clearingHouseConverter = (TORLAFEN.API.ClearingHouse ClearingHouse) =>
					{
						return new ClearingHouse(
							ClearingHouse);
					}));
			}
		}
		public AccountType Type
		{
			get
			{
				return _native.Type;
			}
		}
		/// <summary>
		/// This and the converter fields below follow the same pattern as clearingHouseConverter:
		/// one cached static delegate per property, each set on the first read of its own property.
		/// </summary>
		private static Converter.ConvertDelegate<IAvgPositionList, TORLAFEN.API.AvgPositionList> avgPositionsConverter;
		public IAvgPositionList AvgPositions
		{
			get
			{
				return Converter.Intf(
					_native.AvgPositions,
					avgPositionsConverter ?? (avgPositionsConverter = (TORLAFEN.API.AvgPositionList AvgPositionList) =>
					{
						return new AvgPositionList(
							AvgPositionList);
					}));
			}
		}
		private static Converter.ConvertDelegate<IDetailedPositionList, TORLAFEN.API.DetailedPositionList> detailedPositionsConverter;
		public IDetailedPositionList DetailedPositions
		{
			get
			{
				return Converter.Intf(
					_native.DetailedPositions,
					detailedPositionsConverter ?? (detailedPositionsConverter = (TORLAFEN.API.DetailedPositionList DetailedPositionList) =>
					{
						return new DetailedPositionList(
							DetailedPositionList);
					}));
			}
		}
		private static Converter.ConvertDelegate<ITrader, TORLAFEN.API.Trader> traderConverter;
		public ITrader Trader
		{
			get
			{
				return Converter.Intf(
					_native.Trader,
					traderConverter ?? (traderConverter = (TORLAFEN.API.Trader Trader) =>
					{
						return new Trader(
							Trader);
					}));
			}
		}
		private static Converter.ConvertDelegate<IBalanceList, TORLAFEN.API.BalanceList> balancesConverter;
		public IBalanceList Balances
		{
			get
			{
				return Converter.Intf(
					_native.Balances,
					balancesConverter ?? (balancesConverter = (TORLAFEN.API.BalanceList BalanceList) =>
					{
						return new BalanceList(
							BalanceList);
					}));
			}
		}
		private static Converter.ConvertDelegate<IBalance, TORLAFEN.API.Balance> totalBalanceConverter;
		public IBalance TotalBalance
		{
			get
			{
				return Converter.Intf(
					_native.TotalBalance,
					totalBalanceConverter ?? (totalBalanceConverter = (TORLAFEN.API.Balance Balance) =>
					{
						return new Balance(
							Balance);
					}));
			}
		}
		public string Name
		{
			get
			{
				return _native.Name;
			}
		}
		public int ID
		{
			get
			{
				return _native.ID;
			}
		}
		private static Converter.ConvertDelegate<ICompoundPositionGroupList, TORLAFEN.API.CompoundPositionGroupList> compoundGroupsConverter;
		public ICompoundPositionGroupList CompoundPositionGroups
		{
			get
			{
				return Converter.Intf(
					_native.CompoundPositionGroups,
					compoundGroupsConverter ?? (compoundGroupsConverter = (TORLAFEN.API.CompoundPositionGroupList CompoundPositionGroupList) =>
					{
						return new CompoundPositionGroupList(
							CompoundPositionGroupList);
					}));
			}
		}
		public bool ReadOnly
		{
			get
			{
				return _native.ReadOnly;
			}
		}
		/// <summary>
		/// Root goes back through an Account wrapper of the same class, so a COM client can
		/// navigate from a subaccount up to its root with the same interface.
		/// </summary>
		private static Converter.ConvertDelegate<IAccount, TORLAFEN.API.Account> rootConverter;
		public IAccount Root
		{
			get
			{
				return Converter.Intf(
					_native.Root,
					rootConverter ?? (rootConverter = (TORLAFEN.API.Account Account) =>
					{
						return new Account(
							Account);
					}));
			}
		}
		/// <summary>
		/// Subaccounts come back as an AccountList wrapper, and that class in turn wraps each of
		/// its items as an Account.
		/// </summary>
		private static Converter.ConvertDelegate<IAccountList, TORLAFEN.API.AccountList> subaccountsConverter;
		public IAccountList Subaccounts
		{
			get
			{
				return Converter.Intf(
					_native.Subaccounts,
					subaccountsConverter ?? (subaccountsConverter = (TORLAFEN.API.AccountList AccountList) =>
					{
						return new AccountList(
							AccountList);
					}));
			}
		}
		/// <summary>
		/// Delegates to the native account, so COM and .NET callers see the same text the native
		/// layer gives.
		/// </summary>
		public override string ToString()
		{
			return _native.ToString();
		}
		public bool IsComplianceRiskLimit
		{
			get
			{
				return _native.IsComplianceRiskLimit;
			}
		}
		public RiskLimitsType RiskLimitsType
		{
			get
			{
				return _native.RiskLimitsType;
			}
		}
	}
}
