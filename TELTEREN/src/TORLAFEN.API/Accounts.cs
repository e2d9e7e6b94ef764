/*
 * Builds the trading-account model from the server's raw entities. Account keeps the server's prev
 * and current positions and balance entities, keyed by id. RefreshAll, or Refresh for one
 * contract, replays those figures with the account's fills into averaged Position objects and
 * their open lots. Balance and PortfolioMargin hold no numbers of their own; every read sums the
 * account's entities and positions again. So their values go stale only as far as the positions
 * do, and these must be refreshed first. Compound groups and allocation-block aggregates reuse the
 * same Position machinery and lists keyed by contract.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
    public class Account : NamedObject<Data.Account>
    {
        /// <summary>
        /// Every lookup by id (clearing house, trader, parent account, contracts, currencies,
        /// fills) goes through this client.
        /// </summary>
        readonly TORLAFENClient client;
        /// <summary>
        /// Keyed by contract ID. Position.Refresh looks up the server's current figure here, and
        /// the prev (start-of-day) figure in PrevPositions.
        /// </summary>
        internal readonly Dictionary<int, Data.Position> CurrentPositions = new Dictionary<int, Data.Position>();
        internal readonly Dictionary<int, Data.Position> PrevPositions = new Dictionary<int, Data.Position>();
        internal readonly Dictionary<int, Data.Balance> BalanceEntities = new Dictionary<int, Data.Balance>();
        /// <summary>
        /// Null until the server reports a margin. PortfolioMargin.Current then stands in an empty
        /// SpanMargin that carries only this account's ID.
        /// </summary>
        internal SpanMargin SpanMargin;
        internal RiskLimitsType RiskLimits;
        /// <summary>
        /// One averaged Position per contract. Refresh adds a contract's Position on first use and
        /// updates it in place after that.
        /// </summary>
        readonly AvgPositionList avgPositions = new AvgPositionList();
        /// <summary>
        /// For each contract, a snapshot list of that position's open lots. Refresh replaces it on
        /// every call.
        /// </summary>
        readonly DetailedPositionList detailedPositions = new DetailedPositionList();
        readonly BalanceList balances = new BalanceList();
        readonly PortfolioMargin portfolioMargin;
        internal readonly CompoundPositionGroupList Groups = new CompoundPositionGroupList();

        public Account(TORLAFENClient client, Data.Account entity)
            : base(entity)
        {
            this.client = client;
            portfolioMargin = new PortfolioMargin(this);
        }

        internal TORLAFENClient Client { get { return client; } }
        public string Spec { get { return Entity.Spec; } }
        /// <summary>
        /// The indexers below resolve the entity's IDs on each call, so they see whatever the
        /// client holds at that moment.
        /// </summary>
        public ClearingHouse CH { get { return client.ClearingHouses[Entity.ClearingHouseID]; } }
        public AccountType Type { get { return Entity.Type; } }
        public Trader Trader { get { return client.Traders[Entity.TraderID]; } }
        public bool ReadOnly { get { return Entity.ReadOnly; } }
        public AvgPositionList AvgPositions { get { return avgPositions; } }
        public DetailedPositionList DetailedPositions { get { return detailedPositions; } }
        public BalanceList Balances { get { return balances; } }
        public CompoundPositionGroupList CompoundPositionGroups { get { return Groups; } }
        public RiskLimitsType RiskLimitsType { get { return RiskLimits; } }
        public bool IsComplianceRiskLimit { get { return RiskLimits == RiskLimitsType.Compliance; } }
        internal PortfolioMargin PortfolioMargin { get { return portfolioMargin; } }

        /// <summary>
        /// The balances of all currencies together, in US dollars.
        /// </summary>
        public Balance TotalBalance
        {
            // A null currency makes the Balance sum every currency, each converted by its rate.
            get { return new Balance(this, null); }
        }

        public Account Root
        {
            get
            {
                Account root = this;
                // Walks up ParentID links to the top account. It stops at ParentID 0, at a parent
                // the client does not know, or after 100 steps, so a loop of parent links cannot
                // hang this getter.
                for (int depth = 0; root.Entity.ParentID != 0 && depth < 100; depth++)
                {
                    Account parent = client.Accounts[root.Entity.ParentID];
                    if (parent == null)
                        break;
                    root = parent;
                }
                return root;
            }
        }

        public AccountList Subaccounts
        {
            get
            {
                // A new list every call, built by scanning all of the client's accounts. Only
                // direct children are found, not grandchildren.
                AccountList list = new AccountList();
                foreach (Account account in client.Accounts.Values)
                    if (account.Entity.ParentID == ID)
                        list.Add(account);
                return list;
            }
        }

        /// <summary>
        /// Recomputes the account's position in a contract from its prev position, today's fills and the server's figure.
        /// </summary>
        internal Position Refresh(Contract contract)
        {
            // A Position is created only for a contract that is refreshed. Position.Refresh
            // rebuilds all its figures from scratch either way.
            Position position = avgPositions[contract];
            if (position == null)
            {
                position = new Position(this, contract);
                position.Refresh();
                avgPositions.Add(position);
            }
            else
                position.Refresh();
            // The lots are copied into a new list. Later Refresh calls replace OpenLots with a
            // fresh list, so the old snapshot is not touched.
            PositionList lots = new PositionList();
            foreach (Position lot in position.OpenLots)
                lots.Add(lot);
            detailedPositions.Add(contract, lots);
            return position;
        }

        /// <summary>
        /// The balance of one currency, made when the server first reports it.
        /// </summary>
        internal Balance GetBalance(Currency currency)
        {
            // Balance objects are made lazily and kept, one per currency. A null currency is never
            // added; TotalBalance builds that one on demand.
            Balance balance = balances[currency];
            if (balance == null && currency != null)
            {
                balance = new Balance(this, currency);
                balances.Add(balance);
            }
            return balance;
        }

        internal void RefreshAll()
        {
            // The contracts to refresh are those with a prev position, a current position or a
            // fill today. An id can come up more than once; that only repeats the recompute,
            // because Refresh rebuilds the position and overwrites the detailed entry. Unknown
            // contract ids are skipped.
            List<int> ids = new List<int>(PrevPositions.Keys);
            ids.AddRange(CurrentPositions.Keys);
            foreach (Fill fill in client.FillsOf(this, null))
                ids.Add(fill.Entity.ContractID);
            foreach (int id in ids)
            {
                Contract contract = client.Contracts.GetContract(id);
                if (contract != null)
                    Refresh(contract);
            }
            // Makes sure each currency the server has a balance entity for has a Balance object.
            foreach (Data.Balance balance in BalanceEntities.Values)
                GetBalance(client.Currencies[balance.CurrencyID]);
        }
    }

    public class AccountList : NamedList<Account> { }

    /// <summary>
    /// A volume at a price, with its time.
    /// </summary>
    public class VolPrice
    {
        public VolPrice(int volume, double price, DateTime timeStamp)
        {
            Volume = volume;
            Price = price;
            TimeStamp = timeStamp;
        }

        public int Volume { get; private set; }
        public double Price { get; private set; }
        public DateTime TimeStamp { get; private set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}@{1}", Volume, Price);
        }
    }

    /// <summary>
    /// The read-only face of a position. Position serves it both as the averaged figure and as a
    /// single open lot.
    /// </summary>
    public interface IPosition
    {
        bool Detailed { get; }
        Account Account { get; }
        Contract Contract { get; }
        double ContractSize { get; }
        VolPrice Long { get; }
        VolPrice Short { get; }
        VolPrice Net { get; }
        VolPrice Prev { get; }
        double CurrencyNetGain { get; }
        double NetGain { get; }
        double CurrencyOTE { get; }
        double OTE { get; }
        double CurrencyGain { get; }
        double Gain { get; }
        double CurrencySettlePnL { get; }
        double SettlePnL { get; }
        PositionFillList Fills { get; }
        DateTime Date { get; }
        double RealizedCommissions { get; }
        double OpenCommissions { get; }
        double CurrencyMaintenanceMargin { get; }
        double MaintenanceMargin { get; }
        double CurrencyInitialMargin { get; }
        double InitialMargin { get; }
        string DisplayContractSymbol { get; }
        Contract PositionContract { get; }
        Contract ID { get; }
        DateTime CutOff { get; }
        double CurrencyHypoPnL { get; }
        double HypoPnL { get; }
        double CurrencyMarketValue { get; }
        double MarketValue { get; }
        double CurrencyCostBasis { get; }
        double CostBasis { get; }
        double MarketPrice { get; }
    }

    /// <summary>
    /// An account's position in a contract: the prev (start of day) position plus today's fills, averaged
    /// (Detailed = false), or one open lot of it (Detailed = true). Currency* figures are in the contract's
    /// currency, the others in US dollars.
    /// </summary>
    public class Position : IDObject<Contract>, IPosition
    {
        readonly Account account;
        readonly Contract contract;
        readonly bool detailed;
        /// <summary>
        /// Signed net and the split long and short volumes. For a lot, only net, longQty and
        /// shortQty change after construction (through SetLot); its prices stay at the fill price.
        /// </summary>
        int net, longQty, shortQty;
        double avgPrice, longPrice, shortPrice, gain, commissions;
        DateTime date;
        /// <summary>
        /// Stays zero with DateTime.MinValue until Refresh finds a prev entity, so CutOff is
        /// MinValue for a position opened today.
        /// </summary>
        VolPrice prev = new VolPrice(0, 0, DateTime.MinValue);
        PositionFillList fills = new PositionFillList();
        /// <summary>
        /// Open lots oldest first, each a detailed Position. Refresh replaces this list.
        /// </summary>
        internal List<Position> OpenLots = new List<Position>();

        internal Position(Account account, Contract contract)
        {
            this.account = account;
            this.contract = contract;
        }

        /// <summary>
        /// Builds one detailed lot at a single price. Its Fills holds only the PositionFill that
        /// opened it, and its Gain and RealizedCommissions read as 0.
        /// </summary>
        Position(Account account, Contract contract, int quantity, double price, DateTime time, PositionFill source)
        {
            this.account = account;
            this.contract = contract;
            detailed = true;
            avgPrice = longPrice = shortPrice = price;
            date = time;
            SetLot(quantity);
            fills.Add(source);
        }

        /// <summary>
        /// Splits a signed quantity into sides: -3 gives net -3, longQty 0, shortQty 3.
        /// </summary>
        void SetLot(int quantity)
        {
            net = quantity;
            longQty = Math.Max(quantity, 0);
            shortQty = Math.Max(-quantity, 0);
        }

        /// <summary>
        /// Replays the prev position and today's active fills by the average-price method, lot by lot (first in, first out).
        /// </summary>
        internal void Refresh()
        {
            Data.Position prevEntity, current;
            account.PrevPositions.TryGetValue(contract.ID, out prevEntity);
            account.CurrentPositions.TryGetValue(contract.ID, out current);
            TORLAFENClient client = account.Client;
            // Realized gain is in price points times contract size, so the multiplier is taken
            // once before the replay.
            double size = ContractSize;
            int qty = 0;
            double avg = 0, realized = 0, paid = 0, longSum = 0, shortSum = 0;
            int longs = 0, shorts = 0;
            // Date becomes the latest of the prev date, the fill times and the server's current
            // date.
            DateTime when = prevEntity != null ? prevEntity.Date : DateTime.MinValue;
            PositionFillList all = new PositionFillList();
            List<Position> lots = new List<Position>();
            if (prevEntity != null)
            {
                prev = new VolPrice(prevEntity.Quantity, prevEntity.Price, prevEntity.Date);
                // A nonzero prev position opens the replay as the first fill and the first lot at
                // its price. A flat prev is recorded in prev only.
                if (prevEntity.Quantity != 0)
                {
                    PositionFill start = new PositionFill(null, prev, prevEntity.Quantity, prevEntity.Price);
                    all.Add(start);
                    lots.Add(new Position(account, contract, prevEntity.Quantity, prevEntity.Price, prevEntity.Date, start));
                    qty = prevEntity.Quantity;
                    avg = prevEntity.Price;
                    // Long and short totals count gross volume, prev included. They give the
                    // average buy and sell prices, and do not net out.
                    if (qty > 0) { longs = qty; longSum = qty * avg; } else { shorts = -qty; shortSum = -qty * avg; }
                }
            }
            foreach (Fill fill in client.FillsOf(account, contract))
            {
                // Positive quantities buy and negative ones sell, as the long/short split below
                // shows.
                int q = client.SignedQuantity(fill);
                double price = fill.Price;
                PositionFill source = new PositionFill(fill, null, q, price);
                all.Add(source);
                paid += fill.Commission;
                if (fill.Timestamp > when)
                    when = fill.Timestamp;
                if (q > 0) { longs += q; longSum += q * price; } else { shorts -= q; shortSum -= q * price; }
                // Adding in the same direction, or from flat, blends the average by volume. For
                // example, long 2 at 100 plus a buy of 1 at 130 gives (200 + 130) / 3 = 110.
                if (qty == 0 || Math.Sign(q) == Math.Sign(qty))
                {
                    avg = (avg * Math.Abs(qty) + price * Math.Abs(q)) / (Math.Abs(qty) + Math.Abs(q));
                    qty += q;
                }
                else
                {
                    // An opposite fill realizes profit on the part it closes, against the average
                    // price. For example, long 2 at 100, sell 3 at 110, size 50: closed 2 gives 2
                    // * 10 * 1 * 50 = 1000. qty becomes -1; its sign flipped, so avg resets to
                    // 110, the price of the new short.
                    int closed = Math.Min(Math.Abs(q), Math.Abs(qty));
                    realized += closed * (price - avg) * Math.Sign(qty) * size;
                    int old = qty;
                    qty += q;
                    // When a fill only reduces the position, the average stays as it was; only a
                    // flat position clears it.
                    if (qty == 0)
                        avg = 0;
                    else if (Math.Sign(qty) != Math.Sign(old))
                        avg = price;
                }
                // Lot matching is first in, first out. The fill eats into the oldest lot of the
                // other side until it is used up or no such lot remains. Any rest opens a new lot
                // at the fill price. In the example, the +2 lot is used up and a -1 lot at 110 is
                // added.
                int left = q;
                while (left != 0 && lots.Count > 0 && Math.Sign(lots[0].net) != Math.Sign(left))
                {
                    int take = Math.Min(Math.Abs(left), Math.Abs(lots[0].net));
                    lots[0].SetLot(lots[0].net + (left > 0 ? take : -take));
                    left += left > 0 ? -take : take;
                    if (lots[0].net == 0)
                        lots.RemoveAt(0);
                }
                if (left != 0)
                    lots.Add(new Position(account, contract, left, price, fill.Timestamp, source));
            }
            // The server's current figure wins over the replay for net and average. Lots,
            // long/short totals, gain and fills still come from the replay, so they can disagree
            // with Net after an override.
            if (current != null && current.Quantity != qty)
            {
                qty = current.Quantity;
                avg = current.Price;
            }
            net = qty;
            avgPrice = avg;
            gain = realized;
            commissions = paid;
            longQty = longs;
            // The averages guard against dividing by zero when a side saw no volume.
            longPrice = longs > 0 ? longSum / longs : 0;
            shortQty = shorts;
            shortPrice = shorts > 0 ? shortSum / shorts : 0;
            date = current != null && current.Date > when ? current.Date : when;
            fills = all;
            OpenLots = lots;
        }

        double Rate
        {
            // Currency* figures are multiplied by this rate. A contract with no currency counts at
            // 1.
            get { Currency currency = contract.Currency; return currency != null ? currency.CurrentPrice : 1; }
        }

        double MarginPerLot(bool initial)
        {
            // The per-lot margin comes from the contract for this account; the properties below
            // multiply it by the absolute net.
            return initial ? contract.GetInitialMargin(account) : contract.GetMaintenanceMargin(account);
        }

        public bool Detailed { get { return detailed; } }
        public Account Account { get { return account; } }
        public Contract Contract { get { return contract; } }
        /// <summary>
        /// The contract is the key, so the keyed lists hold one Position per contract.
        /// </summary>
        public override Contract ID { get { return contract; } }
        public double ContractSize { get { return GetContractSize(contract, account); } }
        /// <summary>
        /// For the averaged position these are gross volumes traded today, with the prev position
        /// included. For a lot they are its own side.
        /// </summary>
        public VolPrice Long { get { return new VolPrice(longQty, longPrice, date); } }
        public VolPrice Short { get { return new VolPrice(shortQty, shortPrice, date); } }
        public VolPrice Net { get { return new VolPrice(net, avgPrice, date); } }
        public VolPrice Prev { get { return prev; } }
        public PositionFillList Fills { get { return fills; } }
        public DateTime Date { get { return date; } }

        /// <summary>
        /// Start of the day the position counts from: the time of the prev position.
        /// </summary>
        public DateTime CutOff { get { return prev.TimeStamp; } }
        public string DisplayContractSymbol { get { return contract.Symbol; } }
        public Contract PositionContract { get { return contract.PositionContract; } }

        /// <summary>
        /// Last trade price, else settlement, else the average price of the position.
        /// </summary>
        public double MarketPrice
        {
            get
            {
                // When there is no price, falling back to the average price makes OTE and HypoPnL
                // 0, not a false profit.
                Price price = contract.CurrentPrice;
                if (price != null && price.Entity.LastPrice.HasValue)
                    return price.Entity.LastPrice.Value;
                if (price != null && price.Entity.Settlement.HasValue)
                    return price.Entity.Settlement.Value;
                return avgPrice;
            }
        }

        /// <summary>
        /// Net is signed, so a short gains as the price falls. For example, net -2, avg 100, market
        /// 95, size 50 gives (95 - 100) * -2 * 50 = 500.
        /// </summary>
        public double CurrencyOTE { get { return (MarketPrice - avgPrice) * net * ContractSize; } }
        public double OTE { get { return CurrencyOTE * Rate; } }
        /// <summary>
        /// Realized gain and paid commissions belong to the averaged position only; a lot reports 0
        /// for both.
        /// </summary>
        public double CurrencyGain { get { return detailed ? 0 : gain; } }
        public double Gain { get { return CurrencyGain * Rate; } }
        public double RealizedCommissions { get { return detailed ? 0 : commissions; } }

        /// <summary>
        /// Commissions that closing the open quantity will cost, by the contract's commission rates.
        /// </summary>
        public double OpenCommissions
        {
            get
            {
                double perLot = 0;
                // Adds up every commission rate of the contract per lot. For example, rates 2.5
                // and 1.0 with net -4 give 4 * 3.5 = 14.
                foreach (Commission commission in contract.Commissions.Values)
                    perLot += commission.Commissions;
                return Math.Abs(net) * perLot;
            }
        }

        /// <summary>
        /// Realized plus open profit, less the commissions paid today and those still due to close.
        /// </summary>
        public double CurrencyNetGain { get { return CurrencyGain + CurrencyOTE - RealizedCommissions - OpenCommissions; } }
        public double NetGain { get { return CurrencyNetGain * Rate; } }

        /// <summary>
        /// Profit against the settlement price, when the contract has one.
        /// </summary>
        public double CurrencySettlePnL
        {
            get
            {
                Price price = contract.CurrentPrice;
                if (price == null || !price.Entity.Settlement.HasValue)
                    return 0;
                // If the market price is itself the settlement (there is no last price), this is
                // 0.
                return (MarketPrice - price.Entity.Settlement.Value) * net * ContractSize;
            }
        }

        public double SettlePnL { get { return CurrencySettlePnL * Rate; } }

        /// <summary>
        /// Profit if the position were closed now: a long sells at the bid, a short buys at the ask.
        /// </summary>
        public double CurrencyHypoPnL
        {
            get
            {
                Price price = contract.CurrentPrice;
                // The exit price for net 0 is the ask, but the result is 0 anyway. A missing bid
                // or ask falls back to MarketPrice.
                double? exit = price == null ? null : net > 0 ? price.Entity.BidPrice : price.Entity.AskPrice;
                return ((exit ?? MarketPrice) - avgPrice) * net * ContractSize;
            }
        }

        public double HypoPnL { get { return CurrencyHypoPnL * Rate; } }
        public double CurrencyMarketValue { get { return net * MarketPrice * ContractSize; } }
        public double MarketValue { get { return CurrencyMarketValue * Rate; } }
        public double CurrencyCostBasis { get { return net * avgPrice * ContractSize; } }
        public double CostBasis { get { return CurrencyCostBasis * Rate; } }

        /// <summary>
        /// Margins are quoted per lot in the contract's currency (the server's SpanMargin converts them to US dollars).
        /// </summary>
        public double InitialMargin { get { return CurrencyInitialMargin * Rate; } }
        public double MaintenanceMargin { get { return CurrencyMaintenanceMargin * Rate; } }
        /// <summary>
        /// Margin scales with the absolute net, so long and short lots need the same margin.
        /// </summary>
        public double CurrencyInitialMargin { get { return Math.Abs(net) * MarginPerLot(true); } }
        public double CurrencyMaintenanceMargin { get { return Math.Abs(net) * MarginPerLot(false); } }

        public static double GetContractSize(Contract contract, Account account)
        {
            return contract.ContractSize;
        }

        public static double GetContractSize(Contract contract, AllocationBlock allocationBlock)
        {
            return contract.ContractSize;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", account.Name, contract.Symbol, Net);
        }
    }

    /// <summary>
    /// The open lots of a position.
    /// </summary>
    public class PositionList : BasicList<Position> { }

    /// <summary>
    /// A fill, or the prev position, as it makes up a position.
    /// </summary>
    public class PositionFill
    {
        /// <summary>
        /// Position.Refresh sets only one source: the fill for a trade, or the prev VolPrice for
        /// the opening position. The quantity is signed the same way as the position.
        /// </summary>
        public PositionFill(Fill sourceFill, VolPrice sourcePreviousPosition, int quantity, double price)
        {
            SourceFill = sourceFill;
            SourcePreviousPosition = sourcePreviousPosition;
            Quantity = quantity;
            Price = price;
        }

        public Fill SourceFill { get; private set; }
        public VolPrice SourcePreviousPosition { get; private set; }
        public int Quantity { get; private set; }
        public double Price { get; private set; }
        public int AbsQuantity { get { return Math.Abs(Quantity); } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}@{1}", Quantity, Price);
        }
    }

    public class PositionFillList : BasicList<PositionFill> { }

    /// <summary>
    /// Keys each Position by its contract. This matches Position.ID and lets Account look up
    /// avgPositions[contract].
    /// </summary>
    public class PositionIDList : KeyedList<Contract, Position>
    {
        public PositionIDList()
            : base(position => position.Contract)
        {
        }
    }

    public class AvgPositionList : PositionIDList { }

    public class DetailedPositionList
    {
        /// <summary>
        /// Every access locks this list. Values and Keys hand out copies, so callers can loop over
        /// them without holding the lock.
        /// </summary>
        readonly SortedList<Contract, PositionList> items = new SortedList<Contract, PositionList>();

        public int Count { get { lock (items) return items.Count; } }
        public List<PositionList> Values { get { lock (items) return new List<PositionList>(items.Values); } }
        public IList<Contract> Keys { get { lock (items) return new List<Contract>(items.Keys); } }
        public PositionList First { get { return GetByIndex(0); } }
        /// <summary>
        /// Count and GetByIndex each take the lock on their own. When the list is empty the index
        /// is -1 and the result is null.
        /// </summary>
        public PositionList Last { get { return GetByIndex(Count - 1); } }

        public void Add(Contract contract, PositionList positions)
        {
            // Overwrites any earlier list for the contract, which is how Account.Refresh replaces
            // a snapshot.
            lock (items) items[contract] = positions;
        }

        public bool ContainsKey(Contract contract)
        {
            lock (items) return contract != null && items.ContainsKey(contract);
        }

        public PositionList GetByIndex(int index)
        {
            // Out-of-range indexes give null instead of throwing.
            lock (items) return index >= 0 && index < items.Count ? items.Values[index] : null;
        }

        public PositionList this[Contract contract]
        {
            get
            {
                PositionList positions = null;
                lock (items)
                    if (contract != null)
                        items.TryGetValue(contract, out positions);
                return positions;
            }
        }

        /// <summary>
        /// The first open lot in the contract.
        /// </summary>
        public Position GetOpenPosition(Contract contract)
        {
            PositionList positions = this[contract];
            // Skips lots whose net has fallen to zero. A contract with no entry gives null.
            return positions != null ? positions.Find(lot => lot.Net.Volume != 0) : null;
        }

        public override string ToString()
        {
            return string.Format("DetailedPositionList ({0})", Count);
        }
    }

    /// <summary>
    /// Money in one currency, or in all of them converted to US dollars (currency null inside, USD outside),
    /// of an account or of the accounts of an allocation block.
    /// </summary>
    public class Balance
    {
        readonly Account account;
        readonly AllocationBlock block;
        readonly Currency currency;

        internal Balance(Account account, AllocationBlock block, Currency currency)
        {
            this.account = account;
            this.block = block;
            this.currency = currency;
        }

        internal Balance(Account account, Currency currency)
            : this(account, null, currency)
        {
        }

        /// <summary>
        /// A block sums over all its accounts; otherwise only the single account counts.
        /// </summary>
        IEnumerable<Account> Accounts
        {
            get { return block != null ? block.Accounts : new[] { account }; }
        }

        public Account Account { get { return account; } }
        /// <summary>
        /// Null inside means all currencies converted; outside it shows as the client's default
        /// currency.
        /// </summary>
        public Currency Currency { get { return currency ?? DefaultCurrency; } }
        public Currency ID { get { return Currency; } }
        /// <summary>
        /// Uses the block's name only when there is no account, that is, for a block balance.
        /// </summary>
        public string Spec { get { return account != null ? account.Spec : block.Name; } }
        public PortfolioMargin PortfolioMargin { get { return account != null ? account.PortfolioMargin : null; } }

        Currency DefaultCurrency
        {
            get
            {
                // Takes the default currency from the first account's client. Null for a block
                // with no accounts.
                foreach (Account member in Accounts)
                    return member.Client.Currencies[Currency.DefaultName];
                return null;
            }
        }

        double Sum(Func<Data.Balance, double> value)
        {
            // With no currency, each entity is converted by its currency's rate, and at 1 if the
            // currency is unknown. For example, 1000 at rate 1.1 plus 500 in an unknown currency
            // gives 1600. With a currency, only entities of that currency ID count, unconverted.
            double sum = 0;
            foreach (Account member in Accounts)
                foreach (Data.Balance balance in member.BalanceEntities.Values)
                    if (currency == null)
                    {
                        Currency balanceCurrency = member.Client.Currencies[balance.CurrencyID];
                        sum += value(balance) * (balanceCurrency != null ? balanceCurrency.CurrentPrice : 1);
                    }
                    else if (balance.CurrencyID == currency.ID)
                        sum += value(balance);
            return sum;
        }

        double Sum(Func<Position, double> value)
        {
            // Same rules for positions, with one difference: when a currency is given, a contract
            // with no currency is left out, though it counts at rate 1 in the all-currency total.
            double sum = 0;
            foreach (Account member in Accounts)
                foreach (Position position in member.AvgPositions.Values)
                {
                    Currency positionCurrency = position.Contract.Currency;
                    if (currency == null)
                        sum += value(position) * (positionCurrency != null ? positionCurrency.CurrentPrice : 1);
                    else if (positionCurrency != null && positionCurrency.ID == currency.ID)
                        sum += value(position);
                }
            return sum;
        }

        public double Cash { get { return Sum(balance => balance.Cash); } }
        public double RealizedPnL { get { return Sum(balance => balance.RealizedPnL); } }
        public double OpenPnL { get { return Sum(position => position.CurrencyOTE); } }
        public double SettlePnL { get { return Sum(position => position.CurrencySettlePnL); } }
        public double HypoPnL { get { return Sum(position => position.CurrencyHypoPnL); } }
        public double CostBasis { get { return Sum(position => position.CurrencyCostBasis); } }
        public double InitialMargin { get { return Sum(position => position.CurrencyInitialMargin); } }
        public double MaintenanceMargin { get { return Sum(position => position.CurrencyMaintenanceMargin); } }
        /// <summary>
        /// These split open profit by contract kind. Kinds that are neither future, option nor
        /// equity count in OpenPnL only.
        /// </summary>
        public double FutPnL { get { return Sum(position => position.Contract.IsFuture ? position.CurrencyOTE : 0); } }
        public double OptPnL { get { return Sum(position => position.Contract.IsOption ? position.CurrencyOTE : 0); } }
        public double EquityPnL { get { return Sum(position => position.Contract.ContractKind == ContractKind.Equity ? position.CurrencyOTE : 0); } }
        public double LongCallOptionsValue { get { return OptionsValue(true, false); } }
        public double LongPutOptionsValue { get { return OptionsValue(true, true); } }
        public double ShortCallOptionsValue { get { return OptionsValue(false, false); } }
        public double ShortPutOptionsValue { get { return OptionsValue(false, true); } }

        /// <summary>
        /// Cash plus the open profit of the positions.
        /// </summary>
        public double NetLiquidatingValue { get { return Cash + OpenPnL; } }
        public double NetLiq { get { return NetLiquidatingValue; } }

        double OptionsValue(bool longs, bool puts)
        {
            // Picks options by put or call and by direction, then sums their market value; flat
            // positions are left out. Short values come out negative because the net volume is
            // signed.
            return Sum(position => position.Contract.IsOption && position.Contract.Put == puts && (position.Net.Volume > 0) == longs && position.Net.Volume != 0 ? position.CurrencyMarketValue : 0);
        }

        public string MoneyToString(double value)
        {
            // N2 gives grouped digits and two decimals, for example 1234.5 becomes "1,234.50 "
            // followed by the currency name.
            return value.ToString("N2", CultureInfo.InvariantCulture) + " " + Currency.Name;
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", Spec, MoneyToString(NetLiquidatingValue));
        }
    }

    public class BalanceList : KeyedList<Currency, Balance>
    {
        public BalanceList()
            : base(balance => balance.Currency)
        {
        }
    }

    /// <summary>
    /// The account's margin as the server computes it (SpanMargin), in US dollars.
    /// </summary>
    public class PortfolioMargin
    {
        readonly Account account;

        internal PortfolioMargin(Account account)
        {
            this.account = account;
        }

        public PortfolioMarginValues Current
        {
            // A new snapshot every read, so it always reflects the latest SpanMargin the account
            // holds.
            get { return new PortfolioMarginValues(account.SpanMargin ?? new SpanMargin { AccountID = account.ID }); }
        }

        public override string ToString()
        {
            return Current.ToString();
        }
    }

    public class PortfolioMarginValues
    {
        readonly SpanMargin margin;

        internal PortfolioMarginValues(SpanMargin margin)
        {
            this.margin = margin;
        }

        /// <summary>
        /// The Risk and Req figures read the same two server fields; RiskValue is the maintenance
        /// figure.
        /// </summary>
        public double InitialRisk { get { return margin.Initial; } }
        public double MaintenanceRisk { get { return margin.Maintenance; } }
        public double InitialReq { get { return margin.Initial; } }
        public double MaintenanceReq { get { return margin.Maintenance; } }
        public double RiskValue { get { return margin.Maintenance; } }

        public override string ToString()
        {
            return margin.ToString();
        }
    }

    /// <summary>
    /// Positions that the server groups as one compound.
    /// </summary>
    public class CompoundPositionGroup : NamedObject<Data.CompoundPositionGroup>
    {
        readonly Account account;

        public CompoundPositionGroup(Account account, Data.CompoundPositionGroup entity)
            : base(entity)
        {
            this.account = account;
        }

        public Account Account { get { return account; } }
        public CompoundType Type { get { return Entity.Type; } }
        public DateTime Timestamp { get { return Entity.Timestamp; } }
        public DateTime CloseTimestamp { get { return Entity.CloseTimestamp; } }
        public bool Broken { get { return Entity.Broken; } }

        public CompoundLegPositionList Positions
        {
            get
            {
                // Rebuilt on each read. Legs whose contract the client does not know are skipped,
                // and LegNo counts only the legs that were kept, starting at 1.
                CompoundLegPositionList list = new CompoundLegPositionList();
                if (Entity.Legs != null)
                    foreach (CompoundLeg leg in Entity.Legs)
                    {
                        Contract contract = account.Client.Contracts.GetContract(leg.ContractID);
                        if (contract == null)
                            continue;
                        CompoundLegPosition position = new CompoundLegPosition(this, contract, list.Count + 1, leg.Quantity);
                        position.Refresh();
                        list.Add(position);
                    }
                return list;
            }
        }
    }

    public class CompoundPositionGroupList : NamedList<CompoundPositionGroup> { }

    /// <summary>
    /// The account's position in one leg of a compound position group.
    /// </summary>
    public class CompoundLegPosition : Position
    {
        readonly CompoundPositionGroup group;

        /// <summary>
        /// The leg's Refresh replays the account's whole position in the contract, not a share of
        /// it; Ratio holds the leg's quantity from the group. These leg positions are not added to
        /// the account's AvgPositions.
        /// </summary>
        internal CompoundLegPosition(CompoundPositionGroup group, Contract contract, int legNo, int ratio)
            : base(group.Account, contract)
        {
            this.group = group;
            LegNo = legNo;
            Ratio = ratio;
        }

        public CompoundPositionGroup Group { get { return group; } }
        public int LegNo { get; private set; }
        public int Ratio { get; private set; }
    }

    public class CompoundLegPositionList : BasicList<CompoundLegPosition>
    {
        public CompoundLegPosition First { get { return Count > 0 ? this[0] : null; } }

        public CompoundLegPosition this[Contract contract]
        {
            // Gives the first leg in the given contract, or the list's not-found result when no
            // leg matches.
            get { return Find(position => position.Contract == contract); }
        }
    }

    /// <summary>
    /// The net position of an allocation block's accounts in a contract, with its average price.
    /// </summary>
    public class ABAggregatedPosition
    {
        public ABAggregatedPosition(Contract contract, int quantity, double price, DateTime date)
        {
            Contract = contract;
            Quantity = quantity;
            Price = price;
            Date = date;
        }

        public Contract Contract { get; private set; }
        public int Quantity { get; private set; }
        public double Price { get; private set; }
        public DateTime Date { get; private set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}@{2}", Contract.Symbol, Quantity, Price);
        }
    }

    /// <summary>
    /// One aggregated position per contract, looked up by its Contract.
    /// </summary>
    public class ABAggregatedPositionIDList : KeyedList<Contract, ABAggregatedPosition>
    {
        public ABAggregatedPositionIDList()
            : base(position => position.Contract)
        {
        }
    }
}
