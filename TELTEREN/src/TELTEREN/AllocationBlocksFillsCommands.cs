/*
 * Exposes the allocation blocks, fills, fill extended data and commands of the TORLAFEN.API layer
 * to COM clients through thin wrapper classes. Each wrapper keeps the native object in an internal
 * _native field and forwards its members to it. Members that return native objects pass them to
 * Converter.Intf with a delegate that builds the matching wrapper, so callers only see the COM
 * interfaces. The list classes offer COM enumeration through a DISPID_NEWENUM property backed by
 * an _EnumVariant subclass, a .NET iterator, and lookup by key, by position, and from position to
 * key. Dates leave as OLE Automation doubles.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using TORLAFEN.Data;
namespace TELTEREN
{
	[Guid("1037F1D5-1E68-3D4F-B823-2007B9C91B51"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
	public class AllocationBlock : IAllocationBlock
	{
		/// <summary>
		/// The wrapped native block; every member below reads or writes through it, so this wrapper
		/// holds no state of its own.
		/// </summary>
		internal TORLAFEN.API.AllocationBlock _native;
		/// <summary>
		/// Leaves _native null, so any member called on such an instance throws
		/// NullReferenceException until the field is set.
		/// </summary>
		protected AllocationBlock() { }
		public AllocationBlock(TORLAFEN.API.AllocationBlock init)
		{
			_native = init;
		}
		
		public AllocationRule Rule
		{
			get { return _native.Rule; }
			// Writes straight into the native block; nothing is cached here, so the next read of
			// Rule returns what the native object holds.
			set { _native.Rule = value; }
		}
		
		public IAllocationBlockItems Items
		{
			get
			{
				// A new wrapper is built by the delegate on each read, so two reads can give two
				// distinct wrapper objects around the same native items.
				return Converter.Intf<IAllocationBlockItems,TORLAFEN.API.AllocationBlockItems>(
					_native.Items,
					delegate(TORLAFEN.API.AllocationBlockItems AllocationBlockItems) { return new AllocationBlockItems(AllocationBlockItems); }
				);
			}
			
		}
		
		public bool Valid
		{
			get { return _native.Valid; }
		}
		
		public IBalance TotalBalance
		{
			get
			{
				return Converter.Intf<IBalance,TORLAFEN.API.Balance>(
					_native.TotalBalance,
					delegate(TORLAFEN.API.Balance Balance) { return new Balance(Balance); }
				);
			}
			
		}
		
		public int TotalLots
		{
			get { return _native.TotalLots; }
		}
		
		public IBalanceList Balances
		{
			get
			{
				return Converter.Intf<IBalanceList,TORLAFEN.API.BalanceList>(
					_native.Balances,
					delegate(TORLAFEN.API.BalanceList BalanceList) { return new BalanceList(BalanceList); }
				);
			}
			
		}
		
		public string Name
		{
			get { return _native.Name; }
		}
		
		public int ID
		{
			get { return _native.ID; }
		}
		
		public void Set(string name,AllocationRule rule)
		{
			// The name goes through Converter.CheckNull before reaching the native Set; the rule
			// is passed unchanged.
			_native.Set(Converter.CheckNull(name),rule);
		}
		
		/// <summary>
		/// The account is unwrapped by casting to the concrete Account class, so an IAccount
		/// implemented elsewhere throws InvalidCastException, and a null account throws
		/// NullReferenceException on reading _native.
		/// </summary>
		public IAllocationBlockItem Add(IAccount account,int lots)
		{
			return Converter.Intf<IAllocationBlockItem,TORLAFEN.API.AllocationBlockItem>(
				_native.Add(((Account)account)._native,lots),
				delegate(TORLAFEN.API.AllocationBlockItem AllocationBlockItem) { return new AllocationBlockItem(AllocationBlockItem); }
			);
		}
		
		/// <summary>
		/// Same unwrapping rule as Add; Pos is handed to the native Insert unchanged, so its range
		/// is whatever the native list accepts.
		/// </summary>
		public IAllocationBlockItem Insert(int Pos,IAccount account,int lots)
		{
			return Converter.Intf<IAllocationBlockItem,TORLAFEN.API.AllocationBlockItem>(
				_native.Insert(Pos,((Account)account)._native,lots),
				delegate(TORLAFEN.API.AllocationBlockItem AllocationBlockItem) { return new AllocationBlockItem(AllocationBlockItem); }
			);
		}
		
		public override string ToString() { return _native.ToString(); }
		
		public IDetailedPositionList DetailedPositions
		{
			get
			{
				return Converter.Intf<IDetailedPositionList,TORLAFEN.API.DetailedPositionList>(
					_native.DetailedPositions,
					delegate(TORLAFEN.API.DetailedPositionList DetailedPositionList) { return new DetailedPositionList(DetailedPositionList); }
				);
			}
			
		}
		
		public IABAggregatedPositionIDList AvgPositions
		{
			get
			{
				return Converter.Intf<IABAggregatedPositionIDList,TORLAFEN.API.ABAggregatedPositionIDList>(
					_native.AvgPositions,
					delegate(TORLAFEN.API.ABAggregatedPositionIDList ABAggregatedPositionIDList) { return new ABAggregatedPositionIDList(ABAggregatedPositionIDList); }
				);
			}
			
		}
	}
	
	
	/// <summary>
	/// Adapts a .NET enumerator over native allocation blocks to IEnumVARIANT, wrapping each
	/// element as it is fetched.
	/// </summary>
	public class _EnumVariantAllocationBlockList : _EnumVariant, System.Runtime.InteropServices.ComTypes.IEnumVARIANT
	{
		public _EnumVariantAllocationBlockList ( IEnumerator enumerator ) : base ( enumerator ) {}
		/// <summary>
		/// Fetches at most one element per call: a request with celt other than 1, or an exhausted
		/// enumerator, returns S_FALSE and leaves rgvar and pceltFetched untouched.
		/// </summary>
		public int Next ( int celt, object[] rgvar, System.IntPtr pceltFetched )
		{
			if ( celt == 1 && enumerator.MoveNext() )
			{
				// The enumerator yields native objects, so each one is wrapped in a fresh
				// AllocationBlock before it reaches the COM caller.
				rgvar [ 0 ] = new AllocationBlock ( ((TORLAFEN.API.AllocationBlock)enumerator.Current ) );
				return S_OK;
			}
			return S_FALSE;
		}
	}
	
	[Guid("1037F1D5-1E68-3D4F-B823-2007D63DEC1B"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
	public class AllocationBlockList : IAllocationBlockList
	{
		/// <summary>
		/// Starts as an empty native list for the parameterless constructor; the other constructor
		/// replaces it with the given list.
		/// </summary>
		internal TORLAFEN.API.AllocationBlockList _native = new TORLAFEN.API.AllocationBlockList();
		
		public AllocationBlockList ( ) { }
		public AllocationBlockList ( TORLAFEN.API.AllocationBlockList init )
		{
			_native = init;
		}
		
		/// <summary>
		/// DispId -4 is the COM DISPID_NEWENUM slot that For Each loops in Automation clients ask
		/// for; each read starts a new enumeration over the current values.
		/// </summary>
		[DispId ( -4 )]
		public object _NewEnum { get { return new _EnumVariantAllocationBlockList ( _native.Values.GetEnumerator ( ) ); } }

		/// <summary>
		/// A lazy iterator: each native value is wrapped only when the loop reaches it.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			foreach (TORLAFEN.API.AllocationBlock item in _native.Values)
				yield return new AllocationBlock(item);
		}
		
		public int Count
		{
			get { return _native.Count; }
		}
		
		public IAllocationBlock First
		{
			get
			{
				return Converter.Intf<IAllocationBlock,TORLAFEN.API.AllocationBlock>(
					_native.First,
					delegate(TORLAFEN.API.AllocationBlock AllocationBlock) { return new AllocationBlock(AllocationBlock); }
				);
			}
			
		}
		
		public IAllocationBlock Last
		{
			get
			{
				return Converter.Intf<IAllocationBlock,TORLAFEN.API.AllocationBlock>(
					_native.Last,
					delegate(TORLAFEN.API.AllocationBlock AllocationBlock) { return new AllocationBlock(AllocationBlock); }
				);
			}
			
		}
		
		public IAllocationBlock Add(string name,AllocationRule rule)
		{
			return Converter.Intf<IAllocationBlock,TORLAFEN.API.AllocationBlock>(
				_native.Add(Converter.CheckNull(name),rule),
				delegate(TORLAFEN.API.AllocationBlock AllocationBlock) { return new AllocationBlock(AllocationBlock); }
			);
		}
		
		/// <summary>
		/// Unwraps by casting to the concrete AllocationBlock, so only blocks built by these
		/// wrappers can be added.
		/// </summary>
		public void Add(IAllocationBlock block) {  _native.Add(((AllocationBlock)block)._native); }
		
		/// <summary>
		/// Checks a key, not a position; KeyByIndex maps a position to its key.
		/// </summary>
		public bool ContainsKey(int key) { return _native.ContainsKey(key); }
		
		public IAllocationBlock GetByIndex(int Index)
		{
			return Converter.Intf<IAllocationBlock,TORLAFEN.API.AllocationBlock>(
				_native.GetByIndex(Index),
				delegate(TORLAFEN.API.AllocationBlock AllocationBlock) { return new AllocationBlock(AllocationBlock); }
			);
		}
		
		public override string ToString() { return _native.ToString(); }
		
		/// <summary>
		/// Looks up by string through the native string indexer, after Converter.CheckNull on the
		/// key.
		/// </summary>
		public IAllocationBlock Item(string key)
		{
			return Converter.Intf<IAllocationBlock,TORLAFEN.API.AllocationBlock>(
				_native[Converter.CheckNull(key)],
				delegate(TORLAFEN.API.AllocationBlock AllocationBlock) { return new AllocationBlock(AllocationBlock); }
			);
		}
		
		/// <summary>
		/// Despite the parameter name, this is positional: it calls GetByIndex just as GetByIndex
		/// does.
		/// </summary>
		public IAllocationBlock ItemByIndex(int key)
		{
			return Converter.Intf<IAllocationBlock,TORLAFEN.API.AllocationBlock>(
				_native.GetByIndex(key),
				delegate(TORLAFEN.API.AllocationBlock AllocationBlock) { return new AllocationBlock(AllocationBlock); }
			);
		}
		
		/// <summary>
		/// Compares the unwrapped native objects, so two wrapper instances around the same native
		/// block report the same position.
		/// </summary>
		public int IndexOf(IAllocationBlock item) { return _native.Values.IndexOf(((AllocationBlock)item)._native); }
		
		/// <summary>
		/// Unlike ItemByIndex, this goes through the native int indexer, so key is a key and not a
		/// position.
		/// </summary>
		public IAllocationBlock Item(int key)
		{
			return Converter.Intf<IAllocationBlock,TORLAFEN.API.AllocationBlock>(
				_native[key],
				delegate(TORLAFEN.API.AllocationBlock AllocationBlock) { return new AllocationBlock(AllocationBlock); }
			);
		}
		
		/// <summary>
		/// Maps a position to its key: for example, if the block with key 7 sits at position 0,
		/// KeyByIndex(0) returns 7 and Item(7) returns that block.
		/// </summary>
		public int KeyByIndex(int indx) { return _native.Keys[indx]; }
	}
	
	[Guid("1037F1D5-1E68-3D4F-B823-2007584CB141"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
	public class ExtendedData : IExtendedData
	{
		internal TORLAFEN.API.ExtendedData _native;
		protected ExtendedData() { }
		public ExtendedData(TORLAFEN.API.ExtendedData init)
		{
			_native = init;
		}
		
		/// <summary>
		/// The clone is made by the native object and then wrapped in a new ExtendedData.
		/// </summary>
		public IExtendedData Clone()
		{
			return Converter.Intf<IExtendedData,TORLAFEN.API.ExtendedData>(
				_native.Clone(),
				delegate(TORLAFEN.API.ExtendedData ExtendedData) { return new ExtendedData(ExtendedData); }
			);
		}
		
		public override string ToString() { return _native.ToString(); }
	}
	
	[Guid("1037F1D5-1E68-3D4F-B823-20071711A293"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
	public class FillExtendedData : IFillExtendedData
	{
		/// <summary>
		/// Holds the native fill extended data that Fill, OsmChild and Clone read from.
		/// </summary>
		internal TORLAFEN.API.FillExtendedData _native;
		protected FillExtendedData() { }
		public FillExtendedData(TORLAFEN.API.FillExtendedData init)
		{
			_native = init;
		}
		
		public IFill Fill
		{
			get
			{
				return Converter.Intf<IFill,TORLAFEN.API.Fill>(
					_native.Fill,
					delegate(TORLAFEN.API.Fill Fill) { return new Fill(Fill); }
				);
			}
			
		}
		
		public IOrder OsmChild
		{
			get
			{
				return Converter.Intf<IOrder,TORLAFEN.API.Order>(
					_native.OsmChild,
					delegate(TORLAFEN.API.Order Order) { return new Order(Order); }
				);
			}
			
		}
		
		public IFillExtendedData Clone()
		{
			return Converter.Intf<IFillExtendedData,TORLAFEN.API.FillExtendedData>(
				_native.Clone(),
				delegate(TORLAFEN.API.FillExtendedData FillExtendedData) { return new FillExtendedData(FillExtendedData); }
			);
		}
		
		public override string ToString() { return _native.ToString(); }
	}
	
	[Guid("1037F1D5-1E68-3D4F-B823-200747AAA7F8"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
	public class Fill : OrderChild, IFill
	{
		/// <summary>
		/// Kept as the typed native fill, alongside the same object passed to the OrderChild base
		/// constructor.
		/// </summary>
		internal TORLAFEN.API.Fill _native;
		/// <summary>
		/// Leaves _native null, so members throw NullReferenceException until it is set.
		/// </summary>
		protected Fill() : base() { }
		public Fill(TORLAFEN.API.Fill init) : base(init)
		{
			_native = init;
		}
		
		public int Quantity
		{
			get { return _native.Quantity; }
		}
		
		public double Price
		{
			get { return _native.Price; }
		}
		
		public string Comments
		{
			get { return _native.Comments; }
		}
		
		public double Timestamp
		{
			// ToOADate turns the DateTime into an OLE Automation date: whole days since the OLE
			// epoch plus the time as a fraction, so 2.5 means two days and twelve hours after it.
			get { return _native.Timestamp.ToOADate(); }
		}
		
		public bool Active
		{
			get { return _native.Active; }
		}
		
		public double Commission
		{
			get { return _native.Commission; }
		}
		
		public FillType Type
		{
			get { return _native.Type; }
		}
		
		public IContract Contract
		{
			get
			{
				return Converter.Intf<IContract,TORLAFEN.API.Contract>(
					_native.Contract,
					delegate(TORLAFEN.API.Contract Contract) { return new Contract(Contract); }
				);
			}
			
		}
		
		public IOrder OsmChild
		{
			get
			{
				return Converter.Intf<IOrder,TORLAFEN.API.Order>(
					_native.OsmChild,
					delegate(TORLAFEN.API.Order Order) { return new Order(Order); }
				);
			}
			
		}
		
		public IFillExtendedData ExtData
		{
			get
			{
				return Converter.Intf<IFillExtendedData,TORLAFEN.API.FillExtendedData>(
					_native.ExtData,
					delegate(TORLAFEN.API.FillExtendedData FillExtendedData) { return new FillExtendedData(FillExtendedData); }
				);
			}
			
		}
		
		public IOrder Order
		{
			get
			{
				return Converter.Intf<IOrder,TORLAFEN.API.Order>(
					_native.Order,
					delegate(TORLAFEN.API.Order Order) { return new Order(Order); }
				);
			}
			
		}
		
		public int ID
		{
			get { return _native.ID; }
		}
		
		public override string ToString() { return _native.ToString(); }
	}
	
	
	
	/// <summary>
	/// Same single-element IEnumVARIANT adapter as for allocation blocks, wrapping each native fill
	/// in a new Fill.
	/// </summary>
	public class _EnumVariantFillList : _EnumVariant, System.Runtime.InteropServices.ComTypes.IEnumVARIANT
	{
		public _EnumVariantFillList ( IEnumerator enumerator ) : base ( enumerator ) {}
		/// <summary>
		/// Only celt of 1 is served; any other count, or the end of the sequence, gives S_FALSE.
		/// </summary>
		public int Next ( int celt, object[] rgvar, System.IntPtr pceltFetched )
		{
			if ( celt == 1 && enumerator.MoveNext() )
			{
				rgvar [ 0 ] = new Fill ( ((TORLAFEN.API.Fill)enumerator.Current ) );
				return S_OK;
			}
			return S_FALSE;
		}
	}
	
	[Guid("1037F1D5-1E68-3D4F-B823-2007ECE7E315"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
	public class FillList : IFillList
	{
		/// <summary>
		/// Empty native list for the parameterless constructor; replaced when a native list is
		/// passed in.
		/// </summary>
		internal TORLAFEN.API.FillList _native = new TORLAFEN.API.FillList();
		
		public FillList ( ) { }
		public FillList ( TORLAFEN.API.FillList init )
		{
			_native = init;
		}
		
		/// <summary>
		/// The average price and total quantity are computed by the native list; this wrapper only
		/// forwards them.
		/// </summary>
		public double AvgPrice
		{
			get { return _native.AvgPrice; }
		}
		
		public int TotalQuantity
		{
			get { return _native.TotalQuantity; }
		}
		
		public int Count
		{
			get { return _native.Count; }
		}
		
		/// <summary>
		/// DISPID_NEWENUM again, giving Automation clients For Each over the fills.
		/// </summary>
		[DispId ( -4 )]
		public object _NewEnum { get { return new _EnumVariantFillList ( _native.Values.GetEnumerator ( ) ); } }

		public IEnumerator GetEnumerator()
		{
			foreach (TORLAFEN.API.Fill item in _native.Values)
				yield return new Fill(item);
		}
		
		public IFill First
		{
			get
			{
				return Converter.Intf<IFill,TORLAFEN.API.Fill>(
					_native.First,
					delegate(TORLAFEN.API.Fill Fill) { return new Fill(Fill); }
				);
			}
			
		}
		
		public IFill Last
		{
			get
			{
				return Converter.Intf<IFill,TORLAFEN.API.Fill>(
					_native.Last,
					delegate(TORLAFEN.API.Fill Fill) { return new Fill(Fill); }
				);
			}
			
		}
		
		public override string ToString() { return _native.ToString(); }
		
		public bool ContainsKey(int key) { return _native.ContainsKey(key); }
		
		public IFill GetByIndex(int Index)
		{
			return Converter.Intf<IFill,TORLAFEN.API.Fill>(
				_native.GetByIndex(Index),
				delegate(TORLAFEN.API.Fill Fill) { return new Fill(Fill); }
			);
		}
		
		/// <summary>
		/// Uses the native int indexer, so key is a key; ItemByIndex and GetByIndex take positions.
		/// </summary>
		public IFill Item(int key)
		{
			return Converter.Intf<IFill,TORLAFEN.API.Fill>(
				_native[key],
				delegate(TORLAFEN.API.Fill Fill) { return new Fill(Fill); }
			);
		}
		
		public IFill ItemByIndex(int key)
		{
			return Converter.Intf<IFill,TORLAFEN.API.Fill>(
				_native.GetByIndex(key),
				delegate(TORLAFEN.API.Fill Fill) { return new Fill(Fill); }
			);
		}
		
		/// <summary>
		/// Unwraps by casting to Fill, so a null item throws NullReferenceException and a foreign
		/// IFill implementation throws InvalidCastException.
		/// </summary>
		public int IndexOf(IFill item) { return _native.Values.IndexOf(((Fill)item)._native); }
		/// <summary>
		/// Returns the key stored at position indx, linking positional access to Item and
		/// ContainsKey.
		/// </summary>
		public int KeyByIndex(int indx) { return _native.Keys[indx]; }
	}
	
	/// <summary>
	/// IEnumVARIANT adapter that wraps each native State, fetching one element per call like the
	/// other adapters here.
	/// </summary>
	public class _EnumVariantStateList : _EnumVariant, System.Runtime.InteropServices.ComTypes.IEnumVARIANT
	{
		public _EnumVariantStateList ( IEnumerator enumerator ) : base ( enumerator ) {}
		public int Next ( int celt, object[] rgvar, System.IntPtr pceltFetched )
		{
			if ( celt == 1 && enumerator.MoveNext() )
			{
				rgvar [ 0 ] = new State ( ((TORLAFEN.API.State)enumerator.Current ) );
				return S_OK;
			}
			return S_FALSE;
		}
	}
	
	[Guid("1037F1D5-1E68-3D4F-B823-20070CBDB0AF"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
	public class Command : OrderChild, ICommand
	{
		/// <summary>
		/// Typed native command; the same object is also handed to the OrderChild base constructor.
		/// </summary>
		internal TORLAFEN.API.Command _native;
		/// <summary>
		/// Leaves _native null, so members throw NullReferenceException until it is set.
		/// </summary>
		protected Command() : base() { }
		public Command(TORLAFEN.API.Command init) : base(init)
		{
			_native = init;
		}
		
		public double Timestamp
		{
			// Converted to an OLE Automation double, the same way as ResultTimestamp.
			get { return _native.Timestamp.ToOADate(); }
		}
		
		public CommandType Type
		{
			get { return _native.Type; }
		}
		
		public CommandState State
		{
			get { return _native.State; }
		}
		
		public string ResultComments
		{
			get { return _native.ResultComments; }
		}
		
		public double ResultTimestamp
		{
			// Converted with ToOADate, so COM clients get a day count with the time of day as a
			// fraction.
			get { return _native.ResultTimestamp.ToOADate(); }
		}
		
		public IVersion Version
		{
			get
			{
				// Wrapped in the Version class of this namespace, not System.Version, through the
				// factory delegate.
				return Converter.Intf<IVersion,TORLAFEN.API.Version>(
					_native.Version,
					delegate(TORLAFEN.API.Version Version) { return new Version(Version); }
				);
			}
			
		}
		
		public string TypeState
		{
			get { return _native.TypeState; }
		}
		
		public IOrder Order
		{
			get
			{
				return Converter.Intf<IOrder,TORLAFEN.API.Order>(
					_native.Order,
					delegate(TORLAFEN.API.Order Order) { return new Order(Order); }
				);
			}
			
		}
		
		public int ID
		{
			get { return _native.ID; }
		}
		
		public string ExchangeOrderID
		{
			get { return _native.ExchangeOrderID; }
		}
		
		public override string ToString() { return _native.ToString(); }
	}
}
