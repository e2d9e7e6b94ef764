/*
 * Wraps objects from TORLAFEN.API in COM-visible classes so COM clients can read allocation block
 * items and per-currency balances through the I-prefixed interfaces. Each wrapper holds one native
 * object in an internal _native field and forwards every member to it. Where a member returns
 * another native object, a static converter delegate that builds a new wrapper is passed to
 * Converter.Intf along with the native value. Collections offer two enumeration paths:
 * GetEnumerator for .NET callers, and _NewEnum, which returns an _EnumVariant subclass whose Next
 * wraps each fetched native item for IEnumVARIANT callers. Methods that take an interface argument
 * cast it back to the concrete wrapper to reach its _native field.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using TORLAFEN.API;
using TORLAFEN.API.Bases;

namespace TELTEREN
{
	#region AllocationBlockItem
	/// <summary>
	/// ClassInterfaceType.None means COM sees no generated class interface, only
	/// IAllocationBlockItem, and the fixed Guid is the COM class identity, so changing it breaks
	/// clients registered against the old value.
	/// </summary>
	[
	global::System.Runtime.InteropServices.Guid("1037F1D5-1E68-3D4F-B823-2007BDECC8AE"),
	global::System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None),
	global::System.Runtime.InteropServices.ComVisible(true),
	]
	public class AllocationBlockItem : IAllocationBlockItem
	{
		/// <summary>
		/// The wrapped native item that every member reads or writes through; the protected
		/// constructor leaves it null, so any forwarding member called before a subclass assigns it
		/// throws NullReferenceException.
		/// </summary>
		internal TORLAFEN.API.AllocationBlockItem _native;
		#pragma warning disable 618
		/// <summary>Inheritance Contructor</summary>
		// this constructor is used by custom classes that inherit from the native implementation
		protected AllocationBlockItem()
		{}
		#pragma warning restore 618
		[CLSCompliantAttribute(false)]
		public AllocationBlockItem(TORLAFEN.API.AllocationBlockItem init)
		{
			// Stores the reference as given with no null check, so a null init only surfaces when
			// a member is first used.
			this._native = init;
		}
		public int Lots
		{
			get
			{	
				return _native.Lots;
			}
			set
			{
				// Writes straight into the native item; this wrapper keeps no state of its own, so
				// nothing else needs updating.
				_native.Lots = value;
			}
		}

		/// <summary>
		/// Static and stateless, so one delegate instance serves every item; it only wraps its
		/// argument in a new Account.
		/// </summary>
		private static Converter.ConvertDelegate<IAccount, TORLAFEN.API.Account> accountConverter = delegate(TORLAFEN.API.Account Account)
		{
			return new Account(Account);
		};
		public IAccount Account
		{
			get
			{	
				return Converter.Intf<IAccount, TORLAFEN.API.Account>(_native.Account, accountConverter);
			}
		}

		public bool Valid
		{
			get
			{	
				return _native.Valid;
			}
		}

		public int Index
		{
			get
			{	
				return _native.Index;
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
		#pragma warning disable 108
		public override string ToString()
		{
			return _native.ToString();
		}
		#pragma warning restore 108
	}
	#endregion
	#region _EnumVariant
	/// <summary>
	/// Adapts a native enumerator for COM IEnumVARIANT clients; the batching is left to the
	/// inherited Fetch, and Next supplies only the per-item wrapping step.
	/// </summary>
	public class _EnumVariantAllocationBlockItems : _EnumVariant, IEnumVARIANT
	{
		public _EnumVariantAllocationBlockItems(IEnumerator enumerator)
			: base(enumerator)
		{}

		public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
		{
			// Each fetched element is cast to the native item type before wrapping, so an
			// enumerator yielding any other type fails with InvalidCastException.
			return Fetch(celt, rgvar, pceltFetched, item => new TELTEREN.AllocationBlockItem((TORLAFEN.API.AllocationBlockItem)item));
		}
	}
	#endregion
	#region AllocationBlockItems
	[
	global::System.Runtime.InteropServices.Guid("1037F1D5-1E68-3D4F-B823-20072EB7C8AE"),
	global::System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None),
	global::System.Runtime.InteropServices.ComVisible(true),
	]
	public class AllocationBlockItems : IAllocationBlockItems
	{
		/// <summary>
		/// Native collection behind the wrapper; unlike BalanceList it has no initializer, so only
		/// the public constructor gives it a value.
		/// </summary>
		internal TORLAFEN.API.AllocationBlockItems _native;
		#pragma warning disable 618
		/// <summary>Inheritance Contructor</summary>
		// this constructor is used by custom classes that inherit from the native implementation
		protected AllocationBlockItems()
		{}
		#pragma warning restore 618
		[CLSCompliantAttribute(false)]
		public AllocationBlockItems(TORLAFEN.API.AllocationBlockItems init)
		{
			this._native = init;
		}
		#pragma warning disable 618
		/// <summary>COM helper</summary>
		// this member is not CLSCompliant, exposed for language interfaces that don't support attribute-based binding
		[DispId(-4)]
		public object _NewEnum
		{
			// DispId -4 is the standard COM DISPID_NEWENUM, which lets For Each in script and VB
			// clients find this enumerator; it walks _native.Values and wraps items as they are
			// fetched.
			get
			{
				return new _EnumVariantAllocationBlockItems(_native.Values.GetEnumerator());
			}
		}
		#pragma warning restore 618
		public IEnumerator GetEnumerator()
		{
			// Being an iterator, it does not read _native.Values until the first MoveNext, and
			// each yielded element is a new AllocationBlockItem, so two passes give wrappers that
			// are not reference-equal even for the same native item.
			foreach (TORLAFEN.API.AllocationBlockItem item in _native.Values)
				yield return new AllocationBlockItem(item);
		}
		public int Count
		{
			get
			{	
				return _native.Count;
			}
		}

		private static Converter.ConvertDelegate<IAllocationBlockItem, TORLAFEN.API.AllocationBlockItem> firstConverter = delegate(TORLAFEN.API.AllocationBlockItem AllocationBlockItem)
		{
			return new AllocationBlockItem(AllocationBlockItem);
		};
		public IAllocationBlockItem First
		{
			get
			{	
				return Converter.Intf<IAllocationBlockItem, TORLAFEN.API.AllocationBlockItem>(_native.First, firstConverter);
			}
		}

		private static Converter.ConvertDelegate<IAllocationBlockItem, TORLAFEN.API.AllocationBlockItem> lastConverter = delegate(TORLAFEN.API.AllocationBlockItem AllocationBlockItem)
		{
			return new AllocationBlockItem(AllocationBlockItem);
		};
		public IAllocationBlockItem Last
		{
			get
			{	
				return Converter.Intf<IAllocationBlockItem, TORLAFEN.API.AllocationBlockItem>(_native.Last, lastConverter);
			}
		}

		public void Remove(IAllocationBlockItem item)
		{
			// The argument is cast back to the concrete wrapper to reach its native item, so a
			// null argument throws NullReferenceException and an IAllocationBlockItem implemented
			// elsewhere throws InvalidCastException before the native Remove runs.
			_native.Remove(((AllocationBlockItem)item)._native);
		}

		public void Clear()
		{
			_native.Clear();
		}

		public void Move(int Index, bool Up)
		{
			// Index and the direction flag go to the native Move unchanged; this wrapper does no
			// range check.
			_native.Move(Index, Up);
		}

		public int IndexOf(IAllocationBlockItem item)
		{
			// Uses the same cast as Remove, so it fails the same way on null or on a foreign
			// implementation.
			return _native.IndexOf(((AllocationBlockItem)item)._native);
		}

		public bool ContainsKey(int key)
		{
			return _native.ContainsKey(key);
		}

		private static Converter.ConvertDelegate<IAllocationBlockItem, TORLAFEN.API.AllocationBlockItem> byIndexConverter = delegate(TORLAFEN.API.AllocationBlockItem AllocationBlockItem)
		{
			return new AllocationBlockItem(AllocationBlockItem);
		};
		public IAllocationBlockItem GetByIndex(int Index)
		{
			return Converter.Intf<IAllocationBlockItem, TORLAFEN.API.AllocationBlockItem>(_native.GetByIndex(Index), byIndexConverter);
		}
		#pragma warning disable 108
		public override string ToString()
		{
			return _native.ToString();
		}
		#pragma warning restore 108
		private static Converter.ConvertDelegate<IAllocationBlockItem, TORLAFEN.API.AllocationBlockItem> byNameConverter = delegate(TORLAFEN.API.AllocationBlockItem AllocationBlockItem)
		{
			return new AllocationBlockItem(AllocationBlockItem);
		};
		public IAllocationBlockItem Item(string key)
		{	
			// The string key passes through Converter.CheckNull before it reaches the native
			// string indexer.
			return Converter.Intf<IAllocationBlockItem, TORLAFEN.API.AllocationBlockItem>( _native[Converter.CheckNull(key)], byNameConverter);
		}
		private static Converter.ConvertDelegate<IAllocationBlockItem, TORLAFEN.API.AllocationBlockItem> itemByIndexConverter = delegate(TORLAFEN.API.AllocationBlockItem AllocationBlockItem)
		{
			return new AllocationBlockItem(AllocationBlockItem);
		};
		public IAllocationBlockItem ItemByIndex(int key)
		{	
			// Makes the same native call as GetByIndex; the two differ only in which static
			// converter they pass.
			return Converter.Intf<IAllocationBlockItem, TORLAFEN.API.AllocationBlockItem>(_native.GetByIndex(key), itemByIndexConverter);
		}

		private static Converter.ConvertDelegate<IAllocationBlockItem, TORLAFEN.API.AllocationBlockItem> byKeyConverter = delegate(TORLAFEN.API.AllocationBlockItem AllocationBlockItem)
		{
			return new AllocationBlockItem(AllocationBlockItem);
		};
		/// <summary>
		/// Uses the native indexer with a key, while ItemByIndex and GetByIndex call
		/// _native.GetByIndex with a position; KeyByIndex reads _native.Keys at a position and so
		/// links the two.
		/// </summary>
		public IAllocationBlockItem Item(int key)
		{	
			return Converter.Intf<IAllocationBlockItem, TORLAFEN.API.AllocationBlockItem>(_native[key], byKeyConverter);
		}

		public int KeyByIndex(int indx)
		{
			// Reads _native.Keys at position indx with no range check in this wrapper.
			return _native.Keys[indx];
		}
	}
	#endregion
	#region Balance
	[
	global::System.Runtime.InteropServices.Guid("1037F1D5-1E68-3D4F-B823-200781E543E9"),
	global::System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None),
	global::System.Runtime.InteropServices.ComVisible(true),
	]
	public class Balance : IBalance
	{
		/// <summary>
		/// Balance is read-only to COM: every member is either a getter or the MoneyToString
		/// formatter, and all of them forward to this native balance.
		/// </summary>
		internal TORLAFEN.API.Balance _native;
		#pragma warning disable 618
		/// <summary>Inheritance Contructor</summary>
		// this constructor is used by custom classes that inherit from the native implementation
		protected Balance()
		{}
		#pragma warning restore 618
		[CLSCompliantAttribute(false)]
		public Balance(TORLAFEN.API.Balance init)
		{
			this._native = init;
		}
		private static Converter.ConvertDelegate<ICurrency, TORLAFEN.API.Currency> currencyConverter = delegate(TORLAFEN.API.Currency Currency)
		{
			return new Currency(Currency);
		};
		public ICurrency Currency
		{
			get
			{	
				return Converter.Intf<ICurrency, TORLAFEN.API.Currency>(_native.Currency, currencyConverter);
			}
		}

		public double RealizedPnL
		{
			get
			{	
				return _native.RealizedPnL;
			}
		}

		public double OpenPnL
		{
			get
			{	
				return _native.OpenPnL;
			}
		}

		public double SettlePnL
		{
			get
			{	
				return _native.SettlePnL;
			}
		}

		public double NetLiquidatingValue
		{
			get
			{	
				return _native.NetLiquidatingValue;
			}
		}

		public double MaintenanceMargin
		{
			get
			{	
				return _native.MaintenanceMargin;
			}
		}

		public double InitialMargin
		{
			get
			{	
				return _native.InitialMargin;
			}
		}

		public double FutPnL
		{
			get
			{	
				return _native.FutPnL;
			}
		}

		public double OptPnL
		{
			get
			{	
				return _native.OptPnL;
			}
		}

		private static Converter.ConvertDelegate<ICurrency, TORLAFEN.API.Currency> idConverter = delegate(TORLAFEN.API.Currency Currency)
		{
			return new Currency(Currency);
		};
		/// <summary>
		/// ID and Currency both return an ICurrency, built from _native.ID and _native.Currency
		/// respectively through separate but identical converters.
		/// </summary>
		public ICurrency ID
		{
			get
			{	
				return Converter.Intf<ICurrency, TORLAFEN.API.Currency>(_native.ID, idConverter);
			}
		}

		public string Spec
		{
			get
			{	
				return _native.Spec;
			}
		}

		public double EquityPnL
		{
			get
			{	
				return _native.EquityPnL;
			}
		}
		#pragma warning disable 108
		public override string ToString()
		{
			return _native.ToString();
		}
		#pragma warning restore 108
		private static Converter.ConvertDelegate<IPortfolioMargin, TORLAFEN.API.PortfolioMargin> portfolioMarginConverter = delegate(TORLAFEN.API.PortfolioMargin PortfolioMargin)
		{
			return new PortfolioMargin(PortfolioMargin);
		};
		public IPortfolioMargin PortfolioMargin
		{
			get
			{	
				return Converter.Intf<IPortfolioMargin, TORLAFEN.API.PortfolioMargin>(_native.PortfolioMargin, portfolioMarginConverter);
			}
		}

		public double HypoPnL
		{
			get
			{	
				return _native.HypoPnL;
			}
		}

		public double NetLiq
		{
			get
			{	
				return _native.NetLiq;
			}
		}

		public double Cash
		{
			get
			{	
				return _native.Cash;
			}
		}

		public double LongCallOptionsValue
		{
			get
			{	
				return _native.LongCallOptionsValue;
			}
		}

		public double LongPutOptionsValue
		{
			get
			{	
				return _native.LongPutOptionsValue;
			}
		}

		public double ShortCallOptionsValue
		{
			get
			{	
				return _native.ShortCallOptionsValue;
			}
		}

		public double ShortPutOptionsValue
		{
			get
			{	
				return _native.ShortPutOptionsValue;
			}
		}

		public double CostBasis
		{
			get
			{	
				return _native.CostBasis;
			}
		}

		private static Converter.ConvertDelegate<IAccount, TORLAFEN.API.Account> accountConverter = delegate(TORLAFEN.API.Account Account)
		{
			return new Account(Account);
		};
		public IAccount Account
		{
			get
			{	
				return Converter.Intf<IAccount, TORLAFEN.API.Account>(_native.Account, accountConverter);
			}
		}

		/// <summary>
		/// Formatting is left entirely to the native balance; any double is accepted and passed
		/// through unchanged.
		/// </summary>
		public string MoneyToString(double value)
		{
			return _native.MoneyToString(value);
		}
	}
	#endregion
	#region _EnumVariant
	/// <summary>
	/// Balance counterpart of _EnumVariantAllocationBlockItems; each fetched element must be a
	/// native Balance or the cast fails.
	/// </summary>
	public class _EnumVariantBalanceList : _EnumVariant, IEnumVARIANT
	{
		public _EnumVariantBalanceList(IEnumerator enumerator)
			: base(enumerator)
		{}

		public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
		{
			return Fetch(celt, rgvar, pceltFetched, item => new TELTEREN.Balance((TORLAFEN.API.Balance)item));
		}
	}
	#endregion
	#region BalanceList
	[
	global::System.Runtime.InteropServices.Guid("1037F1D5-1E68-3D4F-B823-2007D1CBDFC4"),
	global::System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None),
	global::System.Runtime.InteropServices.ComVisible(true),
	]
	public class BalanceList : IBalanceList
	{
		/// <summary>
		/// The converters are static and stateless, and the five Balance ones are interchangeable,
		/// each wrapping its argument in a new Balance.
		/// </summary>
		private static Converter.ConvertDelegate<IBalance, TORLAFEN.API.Balance> firstConverter = delegate(TORLAFEN.API.Balance Balance)
		{
			return new Balance(Balance);
		};
		private static Converter.ConvertDelegate<IBalance, TORLAFEN.API.Balance> lastConverter = delegate(TORLAFEN.API.Balance Balance)
		{
			return new Balance(Balance);
		};
		private static Converter.ConvertDelegate<IBalance, TORLAFEN.API.Balance> byIndexConverter = delegate(TORLAFEN.API.Balance Balance)
		{
			return new Balance(Balance);
		};
		private static Converter.ConvertDelegate<IBalance, TORLAFEN.API.Balance> byCurrencyConverter = delegate(TORLAFEN.API.Balance Balance)
		{
			return new Balance(Balance);
		};
		private static Converter.ConvertDelegate<IBalance, TORLAFEN.API.Balance> itemByIndexConverter = delegate(TORLAFEN.API.Balance Balance)
		{
			return new Balance(Balance);
		};
		private static Converter.ConvertDelegate<ICurrency, TORLAFEN.API.Currency> currencyConverter = delegate(TORLAFEN.API.Currency Currency)
		{
			return new Currency(Currency);
		};
		/// <summary>
		/// The initializer gives the parameterless constructor a new native list of its own; the
		/// other constructor replaces it with the one supplied.
		/// </summary>
		internal TORLAFEN.API.BalanceList _native = new TORLAFEN.API.BalanceList();
		public BalanceList()
		{}
		[CLSCompliantAttribute(false)]
		public BalanceList(TORLAFEN.API.BalanceList init)
		{
			this._native = init;
		}
		public int Count
		{
			get
			{	
				return _native.Count;
			}
		}
		#pragma warning disable 618
		/// <summary>COM helper</summary>
		// this member is not CLSCompliant, exposed for language interfaces that don't support attribute-based binding
		[DispId(-4)]
		public object _NewEnum
		{
			// As in AllocationBlockItems, DispId -4 marks this as the COM enumerator; it
			// enumerates _native.Values.
			get
			{
				return new _EnumVariantBalanceList(_native.Values.GetEnumerator());
			}
		}
		#pragma warning restore 618
		public IEnumerator GetEnumerator()
		{
			foreach (TORLAFEN.API.Balance item in _native.Values)
				yield return new Balance(item);
		}
		public IBalance First
		{
			get
			{	
				return Converter.Intf<IBalance, TORLAFEN.API.Balance>(_native.First, firstConverter);
			}
		}

		public IBalance Last
		{
			get
			{	
				return Converter.Intf<IBalance, TORLAFEN.API.Balance>(_native.Last, lastConverter);
			}
		}

		public bool ContainsKey(ICurrency key)
		{
			// Keys are native Currency objects, so the ICurrency argument is cast to the Currency
			// wrapper to get its native value; null or a foreign ICurrency implementation throws
			// before the lookup.
			return _native.ContainsKey(((Currency)key)._native);
		}

		public IBalance GetByIndex(int Index)
		{
			return Converter.Intf<IBalance, TORLAFEN.API.Balance>(_native.GetByIndex(Index), byIndexConverter);
		}
		#pragma warning disable 108
		public override string ToString()
		{
			return _native.ToString();
		}
		#pragma warning restore 108
		public IBalance Item(ICurrency key)
		{	
			// Looks up by currency with the same cast as ContainsKey, whereas GetByIndex and
			// ItemByIndex take a position.
			return Converter.Intf<IBalance, TORLAFEN.API.Balance>( _native[((Currency)key)._native], byCurrencyConverter);
		}
		public IBalance ItemByIndex(int key)
		{	
			return Converter.Intf<IBalance, TORLAFEN.API.Balance>(_native.GetByIndex(key), itemByIndexConverter);
		}

		public int IndexOf(IBalance item)
		{
			// Searches _native.Values rather than the list itself, using the native balance taken
			// from the wrapper argument.
			return _native.Values.IndexOf(((Balance)item)._native);
		}

		public ICurrency KeyByIndex(int indx)
		{
			// Maps a position to its Currency key and wraps it as an ICurrency, the same kind of
			// key that Item(ICurrency) and ContainsKey accept.
			return Converter.Intf<ICurrency, TORLAFEN.API.Currency>(_native.Keys[indx], currencyConverter);
		}
	}
	#endregion
}
