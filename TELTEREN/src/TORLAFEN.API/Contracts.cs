/*
 * Wraps the data-layer records for products, contracts, commissions, compound legs, quote details
 * and symbol lookup criteria in API objects that read their values from the wrapped entity on each
 * access. Objects that hold the client turn stored IDs into related objects through the client's
 * lists every time a property is read, so results follow whatever the client has loaded at that
 * moment. A contract's product-level properties go through BaseContract and fall back to fixed
 * defaults when it is null. ContractList keeps a symbol index and an ID index in step under one
 * lock. Contract.CompareTo, built on ContractSortKey, gives the ordering that BaseContract.First
 * relies on.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
    /// <summary>
    /// A product: the contracts of one base contract differ by expiration, strike and kind.
    /// </summary>
    public class BaseContract : NamedObject
    {
        /// <summary>
        /// Client whose currency, exchange, group, contract and commission lists turn this
        /// product's stored IDs into objects at read time.
        /// </summary>
        readonly TORLAFENClient client;
        internal Data.BaseContract Entity;
        /// <summary>
        /// Assigned outside this class; while it is null, InitialMargin and MaintenanceMargin read
        /// 0.
        /// </summary>
        internal Margin Margin;

        public BaseContract(TORLAFENClient client, Data.BaseContract entity)
        {
            this.client = client;
            Entity = entity;
        }

        public override int ID { get { return Entity.ID; } }
        public override string Name { get { return Entity.Name; } }
        public string Symbol { get { return Entity.Symbol; } }
        /// <summary>
        /// Looked up in the client's list by CurrencyID on every read; nothing is cached here.
        /// </summary>
        public Currency Currency { get { return client.Currencies[Entity.CurrencyID]; } }
        public Exchange Exchange { get { return client.Exchanges[Entity.ExchangeID]; } }
        public double TickSize { get { return Entity.TickSize; } }
        public double ContractSize { get { return Entity.ContractSize; } }
        public int PriceFormat { get { return Entity.PriceFormat; } }
        public int PriceMultiplier { get { return Entity.PriceMultiplier; } }
        public ContractGroup ContractGroup { get { return client.ContractGroups[Entity.GroupID]; } }
        public ContractType Type { get { return Entity.Type; } }
        public TimeSpan StartTime { get { return Entity.StartTime; } }
        public TimeSpan StopTime { get { return Entity.StopTime; } }
        public ContractKind ContractKind { get { return Entity.ContractKind; } }
        public CompoundType CompoundType { get { return Entity.CompoundType; } }
        /// <summary>
        /// Any CompoundType other than None marks the product as compound.
        /// </summary>
        public bool IsCompound { get { return CompoundType != CompoundType.None; } }
        public bool IsOption { get { return ContractKind == ContractKind.Option || ContractKind == ContractKind.EquityOption; } }
        public bool IsFuture { get { return ContractKind == ContractKind.Future; } }
        public double InitialMargin { get { return Margin != null ? Margin.Initial : 0; } }
        public double MaintenanceMargin { get { return Margin != null ? Margin.Maintenance : 0; } }

        /// <summary>
        /// Options strikes are shown scaled like prices.
        /// </summary>
        public double StrikeDisplayFactor { get { return PriceMultiplier != 0 ? PriceMultiplier : 1; } }

        public CommissionList Commissions
        {
            get
            {
                // Scans every commission record the client holds and builds a fresh list on each
                // read, so edits to the returned list never reach the client.
                CommissionList list = new CommissionList();
                foreach (CommissionRecord record in client.CommissionRecords)
                    if (record.BaseContractID == ID)
                        list.Add(new Commission(record));
                return list;
            }
        }

        public ContractList Contracts
        {
            get
            {
                // Scans all of the client's contracts on each read and matches them by
                // BaseContractID, so the cost grows with the total number of loaded contracts.
                ContractList list = new ContractList();
                foreach (Contract contract in client.Contracts.Values)
                    if (contract.Entity.BaseContractID == ID)
                        list.Add(contract);
                return list;
            }
        }

        /// <summary>
        /// The first contract by expiration.
        /// </summary>
        public Contract First
        {
            get
            {
                // A linear minimum under Contract.CompareTo over a list built once for this call;
                // with no contracts the result is null.
                Contract first = null;
                foreach (Contract contract in Contracts.Values)
                    if (first == null || contract.CompareTo(first) < 0)
                        first = contract;
                return first;
            }
        }

        public bool HasOptionLegs
        {
            // The product's answer comes from its first contract alone; a product with no
            // contracts gives false.
            get { Contract first = First; return first != null && first.HasOptionLegs; }
        }

        public bool HasOnlyFutureLegs
        {
            // Also false when there is no first contract, or when that contract has no legs.
            get { Contract first = First; return first != null && first.HasOnlyFutureLegs; }
        }

        /// <summary>
        /// The contract that expires next, from today on.
        /// </summary>
        public Contract GetNearestContract()
        {
            // The filter compares against today's UTC date, so a contract that expires today still
            // qualifies. An undated contract also passes, and because its date is at or near
            // DateTime.MinValue it beats every dated one. Ties keep the contract found first,
            // because the test uses strict less-than.
            Contract nearest = null;
            foreach (Contract contract in Contracts.Values)
                if (!contract.HasExpiration || contract.ExpirationDate >= DateTime.UtcNow.Date)
                    if (nearest == null || contract.ExpirationDate < nearest.ExpirationDate)
                        nearest = contract;
            return nearest;
        }

        /// <summary>
        /// The base name of a contract symbol: the symbol without its month code, year and option suffix,
        /// e.g. "ESZ5" gives "ES", "ESOH7C5900" gives "ESO"; a symbol without a month code is its own base name.
        /// </summary>
        public static string GetBaseNameBySymbol(string Symbol)
        {
            // The lazy (.+?) makes the base end at the earliest month letter whose one or two
            // following digits, plus an optional space, C or P and a strike made of digits and
            // dots, complete the whole string. A null symbol is matched as an empty string.
            Match match = Regex.Match(Symbol ?? string.Empty, "^(.+?)[" + Data.Contract.Months + "][0-9]{1,2}( ?[CP][0-9.]+)?$");
            // When the symbol does not match, the symbol itself is returned unchanged; a null
            // symbol gives an empty string.
            return match.Success ? match.Groups[1].Value : Symbol ?? string.Empty;
        }
    }

    public class BaseContractList : NamedList<BaseContract>
    {
        public BaseContract FindBySymbol(string Symbol)
        {
            // Case-insensitive linear search; the first match wins, and null is returned when none
            // matches.
            foreach (BaseContract bc in Values)
                if (string.Equals(bc.Symbol, Symbol, StringComparison.OrdinalIgnoreCase))
                    return bc;
            return null;
        }
    }

    public class Contract : IComparable<Contract>
    {
        readonly TORLAFENClient client;
        internal Data.Contract Entity;
        /// <summary>
        /// These internal fields are filled from outside; the public getters below return them as
        /// they are, null until set.
        /// </summary>
        internal Price Price;
        internal DOM Depth;
        internal Histogram LastHistogram;
        internal QuoteDetails Details;
        internal ContractList Components;

        public Contract(TORLAFENClient client, Data.Contract entity)
        {
            this.client = client;
            Entity = entity;
            // Wrapping an entity in a Contract marks that entity as valid.
            entity.IsValid = true;
        }

        public int ID { get { return Entity.ID; } }
        public string Symbol { get { return Entity.Symbol; } }
        public string BaseSymbol { get { return Entity.BaseSymbol; } }
        public BaseContract BaseContract { get { return client.BaseContracts[Entity.BaseContractID]; } }
        /// <summary>
        /// Narrowed to float for callers, while CompareTo sorts on the full double in
        /// Entity.Strike.
        /// </summary>
        public float Strike { get { return (float)Entity.Strike; } }
        public bool Put { get { return Entity.Put; } }
        public double TickSize { get { return Entity.TickSize; } }
        public double ContractSize { get { return Entity.ContractSize; } }
        public DateTime ExpirationDate { get { return Entity.ExpirationDate; } }
        public int ExpirationMonth { get { return Entity.ExpirationMonth; } }
        /// <summary>
        /// ExpirationMonth packs year and month as yyyymm; for example, 202512 gives Month 12 and
        /// Year 2025.
        /// </summary>
        public int Month { get { return Entity.ExpirationMonth % 100; } }
        public int Year { get { return Entity.ExpirationMonth / 100; } }
        /// <summary>
        /// Months 1 to 12 index Data.Contract.Months at Month - 1; any other value, such as 0 for
        /// an undated contract, gives a space.
        /// </summary>
        public char MonthChar { get { return Month >= 1 && Month <= 12 ? Data.Contract.Months[Month - 1] : ' '; } }
        public string MonthYear { get { return Entity.MonthYear; } }
        public ContractKind ContractKind { get { return Entity.ContractKind; } }
        public ExpirationType ExpirationType { get { return Entity.ExpirationType; } }
        public Tenor Tenor { get { return Entity.Tenor; } }
        public Currency Currency { get { return client.Currencies[Entity.CurrencyID]; } }
        public Price CurrentPrice { get { return Price; } }
        public DOM DOM { get { return Depth; } }
        public Histogram Histogram { get { return LastHistogram; } }
        public QuoteDetails QuoteDetails { get { return Details; } }
        public ContractList IndexComponents { get { return Components; } }
        /// <summary>
        /// A new key is built on each read from the base symbol and the packed yyyymm value.
        /// </summary>
        public ContractSortKey Key { get { return new ContractSortKey(BaseSymbol, ExpirationMonth); } }

        /// <summary>
        /// The option suffix (e.g. C100.5), or for other contracts the month and year that follow the base symbol.
        /// </summary>
        public string Suffix
        {
            // An empty entity suffix falls back to MonthYear.
            get { string suffix = Entity.Suffix; return suffix.Length > 0 ? suffix : MonthYear; }
        }

        /// <summary>
        /// The name of the base contract.
        /// </summary>
        public string Name
        {
            // Falls back to the contract's own base symbol when the product cannot be resolved.
            get { BaseContract bc = BaseContract; return bc != null ? bc.Name : Entity.BaseSymbol; }
        }

        public Exchange Exchange { get { BaseContract bc = BaseContract; return bc != null ? bc.Exchange : null; } }
        public int PriceFormat { get { BaseContract bc = BaseContract; return bc != null ? bc.PriceFormat : 0; } }
        /// <summary>
        /// Defaults to 1 rather than 0, so price scaling stays usable when the product is missing.
        /// </summary>
        public int PriceMultiplier { get { BaseContract bc = BaseContract; return bc != null ? bc.PriceMultiplier : 1; } }
        public ContractGroup ContractGroup { get { BaseContract bc = BaseContract; return bc != null ? bc.ContractGroup : null; } }
        public CommissionList Commissions { get { BaseContract bc = BaseContract; return bc != null ? bc.Commissions : new CommissionList(); } }
        public ContractType Type { get { BaseContract bc = BaseContract; return bc != null ? bc.Type : default(ContractType); } }
        public TimeSpan StartTime { get { BaseContract bc = BaseContract; return bc != null ? bc.StartTime : TimeSpan.Zero; } }
        public TimeSpan StopTime { get { BaseContract bc = BaseContract; return bc != null ? bc.StopTime : TimeSpan.Zero; } }

        /// <summary>
        /// Taken from the contract's own compound record, not from the product's CompoundType.
        /// </summary>
        public bool IsCompound { get { return Entity.Compound != null; } }
        public bool IsSpread { get { return IsCompound; } }
        public CompoundType CompoundType { get { return Entity.Compound != null ? Entity.Compound.CompoundType : CompoundType.None; } }
        public bool IsOption { get { return ContractKind == ContractKind.Option || ContractKind == ContractKind.EquityOption; } }
        public bool IsFuture { get { return ContractKind == ContractKind.Future; } }
        public bool IsForex { get { return ContractKind == ContractKind.Forex || ContractKind == ContractKind.ForexForward; } }
        public bool IsEquityAsset { get { return ContractKind == ContractKind.Equity || ContractKind == ContractKind.EquityOption; } }
        public bool IsContinuous { get { return ContractKind == ContractKind.Continuous; } }
        /// <summary>
        /// Both tests treat a date in year 1, the default DateTime, as meaning no expiration.
        /// </summary>
        public bool HasExpiration { get { return Entity.ExpirationDate != DateTime.MinValue && Entity.ExpirationDate.Year > 1; } }
        public bool IsMarginal { get { BaseContract bc = BaseContract; return bc != null && bc.Margin != null; } }
        public bool Pit { get { return Type == ContractType.Pit; } }
        /// <summary>
        /// Returns whichever of the two stored values is later, so a time-of-day set only on
        /// ExpirationTime is kept.
        /// </summary>
        public DateTime ExpirationTime { get { return Entity.ExpirationTime > Entity.ExpirationDate ? Entity.ExpirationTime : Entity.ExpirationDate; } }

        public Contract ParentContract { get { return client.Contracts.GetContract(Entity.ParentID); } }
        /// <summary>
        /// An empty electronic symbol means this contract is its own electronic version; an empty
        /// pit symbol means there is no pit version.
        /// </summary>
        public Contract ElectronicContract { get { return string.IsNullOrEmpty(Entity.EleSymbol) ? this : client.Contracts[Entity.EleSymbol]; } }
        public Contract PitContract { get { return string.IsNullOrEmpty(Entity.PitSymbol) ? null : client.Contracts[Entity.PitSymbol]; } }
        /// <summary>
        /// A pit contract holds its positions under its electronic counterpart, falling back to
        /// itself when that lookup gives null.
        /// </summary>
        public Contract PositionContract { get { return Pit ? ElectronicContract ?? this : this; } }
        public string PositionSymbol { get { return PositionContract.Symbol; } }

        public bool IsFrontMonth
        {
            // The match is on date only, so every contract that shares the nearest expiration date
            // counts as front month, for example all strikes of one series.
            get { Contract nearest = BaseContract != null ? BaseContract.GetNearestContract() : null; return nearest != null && nearest.ExpirationDate == ExpirationDate; }
        }

        /// <summary>
        /// The options whose underlying contract is this one.
        /// </summary>
        public ContractList Options
        {
            get
            {
                // Scans every loaded contract for options whose ParentID is this contract's ID.
                ContractList list = new ContractList();
                foreach (Contract contract in client.Contracts.Values)
                    if (contract.Entity.ParentID == ID && contract.IsOption)
                        list.Add(contract);
                return list;
            }
        }

        public bool HasOptions
        {
            // A nonzero FirstChildOptionsID answers true without running the scan in Options.
            get { return Entity.FirstChildOptionsID != 0 || Options.Count > 0; }
        }

        public BasicList<Leg> Legs
        {
            get
            {
                // A fresh list is built on each read; a contract without a compound record, or
                // whose record has no legs, gives an empty list.
                BasicList<Leg> legs = new BasicList<Leg>();
                if (Entity.Compound != null && Entity.Compound.Legs != null)
                    foreach (CompoundLeg leg in Entity.Compound.Legs)
                        legs.Add(new Leg(client, leg));
                return legs;
            }
        }

        public bool HasOptionLegs
        {
            // A leg whose contract is not loaded counts as not being an option.
            get { return Legs.Exists(leg => leg.Contract != null && leg.Contract.IsOption); }
        }

        public bool HasOnlyFutureLegs
        {
            // The Count check is needed because TrueForAll returns true on an empty list, which
            // would make a non-compound contract count as all futures.
            get { BasicList<Leg> legs = Legs; return legs.Count > 0 && legs.TrueForAll(leg => leg.Contract != null && leg.Contract.IsFuture); }
        }

        public double GetInitialMargin(Account account)
        {
            BaseContract bc = BaseContract;
            // Margins come from the product's Margin, with 0 when the product or its Margin is
            // missing.
            return bc != null ? bc.InitialMargin : 0;
        }

        public double GetMaintenanceMargin(Account account)
        {
            BaseContract bc = BaseContract;
            return bc != null ? bc.MaintenanceMargin : 0;
        }

        public string PriceToString(double Price)
        {
            // Formats using the product's format and multiplier together with this contract's own
            // tick size; StringToPrice parses with the same three values.
            return Strings.PriceToString(PriceFormat, PriceMultiplier, TickSize, Price);
        }

        public double StringToPrice(string Price)
        {
            return Strings.StringToPrice(PriceFormat, PriceMultiplier, TickSize, Price);
        }

        /// <summary>
        /// Contracts sort by base symbol, expiration, strike, calls before puts, then symbol.
        /// </summary>
        public int CompareTo(Contract other)
        {
            // Returning 1 places any null before this contract.
            if (other == null)
                return 1;
            // Example: two options on the same base symbol and month with strikes 100 and 105 tie
            // on Key, so the strike decides; with equal strikes, false (call) sorts before true
            // (put).
            int result = Key.CompareTo(other.Key);
            if (result == 0)
                result = Entity.Strike.CompareTo(other.Entity.Strike);
            if (result == 0)
                result = Put.CompareTo(other.Put);
            if (result == 0)
                result = string.CompareOrdinal(Symbol, other.Symbol);
            return result;
        }

        public override string ToString()
        {
            return Symbol;
        }
    }

    /// <summary>
    /// Contracts found by symbol or by ID.
    /// </summary>
    public class ContractList : KeyedList<string, Contract>
    {
        /// <summary>
        /// A second index by contract ID, kept beside the symbol-keyed items of the base list.
        /// </summary>
        readonly Dictionary<int, Contract> byID = new Dictionary<int, Contract>();

        public ContractList()
            : base(contract => contract.Symbol)
        {
        }

        public Contract GetContract(int ContractID)
        {
            Contract contract;
            // Locks on the base list's items so that byID and the symbol map are read in the same
            // state.
            lock (items) byID.TryGetValue(ContractID, out contract);
            return contract;
        }

        /// <summary>
        /// The contract, or its pit version when pit is true and it has one.
        /// </summary>
        public Contract GetContract(int ContractID, bool pit)
        {
            Contract contract = GetContract(ContractID);
            // Falls back to the contract itself when pit is false, when the contract has no pit
            // version, or when the ID is unknown.
            return pit && contract != null && contract.PitContract != null ? contract.PitContract : contract;
        }

        public override void Add(Contract item)
        {
            lock (items)
            {
                // C# locks are re-entrant, so this nested locked call does not deadlock. Example:
                // ID 7 is stored under symbol A and is added again as symbol B; A is removed from
                // the symbol map, B is added, and byID[7] points to B.
                Contract old = GetContract(item.ID);
                if (old != null && old.Symbol != item.Symbol)
                    base.Remove(old);
                base.Add(item);
                byID[item.ID] = item;
            }
        }

        public override void Remove(Contract item)
        {
            lock (items)
            {
                // Removes the contract from both indexes so they stay in step.
                base.Remove(item);
                byID.Remove(item.ID);
            }
        }

        public override void Clear()
        {
            lock (items)
            {
                base.Clear();
                byID.Clear();
            }
        }
    }

    public class ContractSortKey : IComparable<ContractSortKey>
    {
        public readonly string BaseSymbol;
        public readonly int MonthYear;

        public ContractSortKey(string baseSymbol, int monthYear)
        {
            // A null base symbol is stored as empty, so the ordinal comparison never sees null.
            BaseSymbol = baseSymbol ?? string.Empty;
            MonthYear = monthYear;
        }

        public int CompareTo(ContractSortKey other)
        {
            if (other == null)
                return 1;
            int result = string.CompareOrdinal(BaseSymbol, other.BaseSymbol);
            // Because the month value is packed as yyyymm, comparing integers puts expirations in
            // date order within one base symbol.
            return result != 0 ? result : MonthYear.CompareTo(other.MonthYear);
        }

        public override string ToString()
        {
            return BaseSymbol + " " + MonthYear;
        }
    }

    public class Commission
    {
        internal CommissionRecord Entity;

        public Commission(CommissionRecord entity)
        {
            Entity = entity;
        }

        public double Commissions { get { return Entity.Commissions; } }
        public CommissionType Type { get { return Entity.Type; } }
        /// <summary>
        /// ID returns the commission type, the same value CommissionList uses as its key, so the
        /// list holds one entry per type.
        /// </summary>
        public CommissionType ID { get { return Entity.Type; } }

        public override string ToString()
        {
            return string.Format("{0} {1}", Type, Commissions);
        }
    }

    public class CommissionList : KeyedList<CommissionType, Commission>
    {
        public CommissionList()
            : base(commission => commission.Type)
        {
        }
    }

    public class ReadonlyContractKindList
    {
        /// <summary>
        /// Protected so that ContractKindList can change the same backing list.
        /// </summary>
        protected readonly List<ContractKind> kinds = new List<ContractKind>();

        public ReadonlyContractKindList()
        {
        }

        internal ReadonlyContractKindList(IEnumerable<ContractKind> kinds)
        {
            // A null source leaves the list empty.
            if (kinds != null)
                this.kinds.AddRange(kinds);
        }

        public int Count
        {
            get { return kinds.Count; }
        }

        public bool Has(ContractKind ContractKind)
        {
            return kinds.Contains(ContractKind);
        }

        internal List<ContractKind> ToList()
        {
            // Returns a copy, so changes made by the caller do not affect this list.
            return new List<ContractKind>(kinds);
        }

        public override string ToString()
        {
            return string.Join(", ", kinds);
        }
    }

    public class ContractKindList : ReadonlyContractKindList
    {
        public void Add(ContractKind ContractKind)
        {
            // Adding a kind that is already present has no effect, so each kind appears at most
            // once.
            if (!kinds.Contains(ContractKind))
                kinds.Add(ContractKind);
        }

        public void Remove(ContractKind ContractKind)
        {
            // Removing a kind that is not present has no effect.
            kinds.Remove(ContractKind);
        }
    }

    /// <summary>
    /// A leg of a compound contract.
    /// </summary>
    public class Leg
    {
        protected readonly TORLAFENClient client;
        internal CompoundLeg Entity;

        public Leg(TORLAFENClient client, CompoundLeg entity)
        {
            this.client = client;
            Entity = entity;
        }

        /// <summary>
        /// Resolved through the client's ID index on each read; gives null when that contract is
        /// not loaded.
        /// </summary>
        public Contract Contract { get { return client.Contracts.GetContract(Entity.ContractID); } }
        public int Quantity { get { return Entity.Quantity; } }

        /// <summary>
        /// The leg's quantity, negative for a leg that sells.
        /// </summary>
        public double Weight
        {
            // Example: a leg that Tools.IsBuySide reports as not a buy, with quantity 2, has
            // weight -2.
            get { return Tools.IsBuySide(Entity.Side) ? Entity.Quantity : -Entity.Quantity; }
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", Entity.Side, Quantity, Entity.ContractSymbol);
        }
    }

    public class QuoteDetails
    {
        internal Data.QuoteDetails Entity;

        public QuoteDetails(Data.QuoteDetails entity)
        {
            Entity = entity;
        }

        public string Description { get { return Entity.Description; } }
        /// <summary>
        /// Each read converts the stored properties into a new PropertyList.
        /// </summary>
        public PropertyList Details { get { return ToList(Entity.Details); } }
        public PropertyList Fundamentals { get { return ToList(Entity.Fundamentals); } }
        public PropertyList EarningsPerShare { get { return ToList(Entity.EarningsPerShare); } }
        public PropertyList AnalystRecommendations { get { return ToList(Entity.AnalystRecommendations); } }
        public PropertyList DividendInformation { get { return ToList(Entity.DividendInformation); } }
        public PropertyList KeyValuationRatios { get { return ToList(Entity.KeyValuationRatios); } }
        public PropertyList OptionStatistics { get { return ToList(Entity.OptionStatistics); } }

        static PropertyList ToList(List<QuoteDetailsProperty> properties)
        {
            PropertyList list = new PropertyList();
            // A null property list gives an empty PropertyList.
            if (properties != null)
                foreach (QuoteDetailsProperty property in properties)
                    list.Set(property.Name, property.Value);
            return list;
        }

        public override string ToString()
        {
            return Description;
        }
    }

    /// <summary>
    /// What a symbol lookup looks for; the objects chosen here travel as their IDs.
    /// </summary>
    public class SymbolLookupCriteria
    {
        /// <summary>
        /// The data record that the setters below write into directly.
        /// </summary>
        internal Data.SymbolLookupCriteria Entity = new Data.SymbolLookupCriteria();
        Exchange exchange;
        ContractGroup group;
        Contract parent;
        BaseContract baseContract;
        readonly ContractKindList contractKinds = new ContractKindList();

        public SymbolLookupCriteria()
        {
        }

        public int ID { get { return Entity.ID; } }
        public string SearchText { get { return Entity.SearchText; } set { Entity.SearchText = value; } }
        public ContractKindList ContractKinds { get { return contractKinds; } }
        public int MaxRecords { get { return Entity.MaxRecords; } set { Entity.MaxRecords = value; } }
        public SymbolLookupMode Mode { get { return Entity.Mode; } set { Entity.Mode = value; } }
        public ContractType ContractType { get { return Entity.ContractType; } set { Entity.ContractType = value; } }
        public bool ByBaseContractsOnly { get { return Entity.ByBaseContractsOnly; } set { Entity.ByBaseContractsOnly = value; } }
        public bool OptionsRequired { get { return Entity.OptionsRequired; } set { Entity.OptionsRequired = value; } }
        public SymbolLookupCriteriaOptionType OptionType { get { return Entity.OptionType; } set { Entity.OptionType = value; } }
        public CompoundType CompoundType { get { return Entity.CompoundType; } set { Entity.CompoundType = value; } }

        public Exchange Exchange
        {
            get { return exchange; }
            // The object is kept here while only its ID goes into the record; null stores ID 0.
            set { exchange = value; Entity.ExchangeID = value != null ? value.ID : 0; }
        }

        public ContractGroup ContractGroup
        {
            get { return group; }
            set { group = value; Entity.ContractGroupID = value != null ? value.ID : 0; }
        }

        public Contract ParentContract
        {
            get { return parent; }
            set { parent = value; Entity.ParentContractID = value != null ? value.ID : 0; }
        }

        public BaseContract BaseContract
        {
            get { return baseContract; }
            set { baseContract = value; Entity.BaseContractID = value != null ? value.ID : 0; }
        }

        /// <summary>
        /// The criteria as they travel, with the kinds chosen so far.
        /// </summary>
        internal Data.SymbolLookupCriteria ToEntity()
        {
            // Copies the kinds as they are at the moment of the call, so kinds changed later
            // travel only after another ToEntity.
            Entity.ContractKinds = contractKinds.ToList();
            return Entity;
        }

        public override string ToString()
        {
            return string.Format("#{0} {1} {2}", ID, Mode, SearchText);
        }
    }
}
