/*
 * Exposes a trading contract from TORLAFEN.API to COM clients by wrapping one native contract
 * object and forwarding every member to it. Plain values pass straight through, and date values
 * become OLE Automation doubles. Each related object, such as currency, exchange, prices, depth,
 * lists and linked contracts, goes through Converter.Intf together with a delegate that wraps the
 * native object in the matching class from this namespace. Methods that take another wrapper, such
 * as CompareTo and the margin lookups, unwrap it through its internal _native field, so they
 * depend on receiving this assembly's own classes.
 */
using System;
using TORLAFEN.Data;

namespace TELTEREN
{
	/// <summary>
	/// COM-visible with a fixed GUID. ClassInterfaceType.None stops a class interface from being
	/// generated, so COM callers reach these members only through IContract, and the GUID must stay
	/// unchanged for registered clients to find the class.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.Guid("1037F1D5-1E68-3D4F-B823-2007FA203654")]
	public class Contract : IContract
	{
		/// <summary>
		/// The wrapped native contract that every member reads through. It is internal so that
		/// other code in this assembly, for example CompareTo on a second instance, can reach the
		/// native object behind an IContract.
		/// </summary>
		internal TORLAFEN.API.Contract _native;
		/// <summary>
		/// Leaves _native null, so a derived class must assign it before any member is read, or
		/// each access throws NullReferenceException.
		/// </summary>
		protected Contract() { }
		public Contract(TORLAFEN.API.Contract init)
		{
			_native = init;
		}

		public float Strike { get  { return _native.Strike; } }
		public bool Put { get  { return _native.Put; } }
		public string Suffix { get  { return _native.Suffix; } }
		public Int32 ID { get  { return _native.ID; } }
		public string Symbol { get  { return _native.Symbol; } }
		public string BaseSymbol { get  { return _native.BaseSymbol; } }
		/// <summary>
		/// Converter.Intf receives the native base contract and a factory delegate, and the
		/// delegate builds a new BaseContract wrapper around whatever native object it is handed;
		/// every interface-typed member below follows this same pattern.
		/// </summary>
		public IBaseContract BaseContract { get  { return Converter.Intf<IBaseContract, TORLAFEN.API.BaseContract>(_native.BaseContract, delegate(TORLAFEN.API.BaseContract BaseContract) { return new BaseContract(BaseContract); }); } }
		public string Name { get  { return _native.Name; } }
		public ICurrency Currency { get  { return Converter.Intf<ICurrency, TORLAFEN.API.Currency>(_native.Currency, delegate(TORLAFEN.API.Currency Currency) { return new Currency(Currency); }); } }
		public IExchange Exchange { get  { return Converter.Intf<IExchange, TORLAFEN.API.Exchange>(_native.Exchange, delegate(TORLAFEN.API.Exchange Exchange) { return new Exchange(Exchange); }); } }
		public Double TickSize { get  { return _native.TickSize; } }
		public Double ContractSize { get  { return _native.ContractSize; } }
		public Int32 PriceFormat { get  { return _native.PriceFormat; } }
		public Int32 PriceMultiplier { get  { return _native.PriceMultiplier; } }
		/// <summary>
		/// ToOADate turns the native DateTime into an OLE Automation date, which is whole days
		/// counted from the OLE epoch plus the time of day as a fraction, so a value ending in .5
		/// means noon.
		/// </summary>
		public Double ExpirationDate { get  { return _native.ExpirationDate.ToOADate(); } }
		public Int32 ExpirationMonth { get  { return _native.ExpirationMonth; } }
		public Int32 Month { get  { return _native.Month; } }
		public char MonthChar { get  { return _native.MonthChar; } }
		public Int32 Year { get  { return _native.Year; } }
		public string MonthYear { get  { return _native.MonthYear; } }
		public IContractGroup ContractGroup { get  { return Converter.Intf<IContractGroup, TORLAFEN.API.ContractGroup>(_native.ContractGroup, delegate(TORLAFEN.API.ContractGroup ContractGroup) { return new ContractGroup(ContractGroup); }); } }
		public ICommissionList Commissions { get  { return Converter.Intf<ICommissionList, TORLAFEN.API.CommissionList>(_native.Commissions, delegate(TORLAFEN.API.CommissionList CommissionList) { return new CommissionList(CommissionList); }); } }
		public ContractType Type { get  { return _native.Type; } }
		public bool IsSpread { get  { return _native.IsSpread; } }
		/// <summary>
		/// TotalDays gives the native session time as a fraction of a day, matching the time part
		/// of an OLE date; 09:30 becomes 9.5 / 24 = 0.3958.
		/// </summary>
		public Double StartTime { get  { return _native.StartTime.TotalDays; } }
		public Double StopTime { get  { return _native.StopTime.TotalDays; } }
		public IPrice CurrentPrice { get  { return Converter.Intf<IPrice, TORLAFEN.API.Price>(_native.CurrentPrice, delegate(TORLAFEN.API.Price Price) { return new Price(Price); }); } }
		public IDOM DOM { get  { return Converter.Intf<IDOM, TORLAFEN.API.DOM>(_native.DOM, delegate(TORLAFEN.API.DOM DOM) { return new DOM(DOM); }); } }
		/// <summary>
		/// When the delegate runs, it builds a fresh Contract around the linked native contract;
		/// PitContract, PositionContract and ParentContract have the same shape.
		/// </summary>
		public IContract ElectronicContract { get  { return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.ElectronicContract, delegate(TORLAFEN.API.Contract Contract) { return new Contract(Contract); }); } }
		public IContract PitContract { get  { return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.PitContract, delegate(TORLAFEN.API.Contract Contract) { return new Contract(Contract); }); } }
		public IContract PositionContract { get  { return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.PositionContract, delegate(TORLAFEN.API.Contract Contract) { return new Contract(Contract); }); } }
		public IContractList Options { get  { return Converter.Intf<IContractList, TORLAFEN.API.ContractList>(_native.Options, delegate(TORLAFEN.API.ContractList ContractList) { return new ContractList(ContractList); }); } }
		public IContract ParentContract { get  { return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.ParentContract, delegate(TORLAFEN.API.Contract Contract) { return new Contract(Contract); }); } }
		public bool IsCompound { get  { return _native.IsCompound; } }
		public bool IsOption { get  { return _native.IsOption; } }
		public bool IsFuture { get  { return _native.IsFuture; } }
		public bool IsMarginal { get  { return _native.IsMarginal; } }
		public bool HasOptionLegs { get  { return _native.HasOptionLegs; } }
		public bool HasOnlyFutureLegs { get  { return _native.HasOnlyFutureLegs; } }
		public CompoundType CompoundType { get  { return _native.CompoundType; } }
		public string PositionSymbol { get  { return _native.PositionSymbol; } }
		public bool Pit { get  { return _native.Pit; } }
		public IContractSortKey Key { get  { return Converter.Intf<IContractSortKey, TORLAFEN.API.ContractSortKey>(_native.Key, delegate(TORLAFEN.API.ContractSortKey ContractSortKey) { return new ContractSortKey(ContractSortKey); }); } }
		public IHistogram Histogram { get  { return Converter.Intf<IHistogram, TORLAFEN.API.Histogram>(_native.Histogram, delegate(TORLAFEN.API.Histogram Histogram) { return new Histogram(Histogram); }); } }
		public ExpirationType ExpirationType { get  { return _native.ExpirationType; } }
		public bool HasOptions { get  { return _native.HasOptions; } }
		public bool IsEquityAsset { get  { return _native.IsEquityAsset; } }
		public IQuoteDetails QuoteDetails { get  { return Converter.Intf<IQuoteDetails, TORLAFEN.API.QuoteDetails>(_native.QuoteDetails, delegate(TORLAFEN.API.QuoteDetails QuoteDetails) { return new QuoteDetails(QuoteDetails); }); } }
		public IContractList IndexComponents { get { return Converter.Intf<IContractList, TORLAFEN.API.ContractList>(_native.IndexComponents, delegate(TORLAFEN.API.ContractList ContractList) { return new ContractList(ContractList); }); } }
		public bool HasExpiration { get { return _native.HasExpiration; } }
		public bool IsForex { get { return _native.IsForex; } }
		public override string ToString() { return _native.ToString(); }
		public string PriceToString(double Price) { return _native.PriceToString(Price); }
		/// <summary>
		/// The price text passes through Converter.CheckNull before the native parser sees it;
		/// PriceToString above is the reverse path, formatting a double by the native contract's
		/// rules.
		/// </summary>
		public double StringToPrice(string Price) { return _native.StringToPrice(Converter.CheckNull(Price)); }
		/// <summary>
		/// Casts other to this class to reach its native contract. An IContract implemented by
		/// another class throws InvalidCastException, and a null argument throws
		/// NullReferenceException on the _native access.
		/// </summary>
		public int CompareTo(IContract other) { return _native.CompareTo(((Contract)other)._native); }
		/// <summary>
		/// Returned as an OLE Automation date like ExpirationDate, here built from the native
		/// ExpirationTime.
		/// </summary>
		public double ExpirationTime { get { return _native.ExpirationTime.ToOADate(); } }
		public Tenor Tenor { get { return _native.Tenor; } }
		public bool IsFrontMonth { get { return _native.IsFrontMonth; } }
		/// <summary>
		/// Wraps the native BasicList of legs in a LegList; the lambda plays the same factory role
		/// as the anonymous delegates above.
		/// </summary>
		public ILegList Legs { get { return Converter.Intf<ILegList, TORLAFEN.API.Bases.BasicList<TORLAFEN.API.Leg>>(_native.Legs, legs=>new LegList(legs)); } }
		/// <summary>
		/// The account must be this assembly's Account so that its native account can be handed to
		/// the native margin calculation, and other IAccount implementations throw
		/// InvalidCastException. GetMaintenanceMargin below follows the same rule.
		/// </summary>
		public double GetInitialMargin(IAccount account) { return _native.GetInitialMargin(((Account)account)._native); }
		public double GetMaintenanceMargin(IAccount account) { return _native.GetMaintenanceMargin(((Account)account)._native); }
		public bool IsContinuous { get { return _native.IsContinuous; } }
	}
}
