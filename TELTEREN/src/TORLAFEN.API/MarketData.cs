/*
 * Wraps the client's market data entities in read-only views: quotes that read 0 where a field is
 * missing, depth of market ordered best price first, tick and bar series, a volume-by-price
 * histogram, and subscriptions with their deal quotes. Each view holds its entity and works out
 * every property on access, so lists such as the DOM levels or tick series are rebuilt on each
 * read rather than cached. Subscription keeps the request whose ID the server answers under, and
 * SubscriptionList keys subscriptions by that ID. The deal quote types look up currency and
 * second-leg contract through the client that made them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;
using TORLAFEN.Protocol;

namespace TORLAFEN.API
{
    /// <summary>
    /// The price of a contract (or of a currency) as the server quotes it; a field the server has not sent reads 0.
    /// </summary>
    public class Price
    {
        /// <summary>
        /// The quote entity the properties read through; the getters see any later change to it
        /// rather than a snapshot.
        /// </summary>
        internal readonly Quote Entity;

        internal Price(Quote entity)
        {
            Entity = entity;
        }

        /// <summary>
        /// Each getter turns a missing (null) field into 0, so a 0 cannot tell an unsent field from
        /// a real zero.
        /// </summary>
        public double LastPrice { get { return Entity.LastPrice ?? 0; } }
        public int LastVol { get { return Entity.LastVol ?? 0; } }
        /// <summary>
        /// A missing timestamp reads DateTime.MinValue rather than 0.
        /// </summary>
        public DateTime LastDateTime { get { return Entity.LastDateTime ?? DateTime.MinValue; } }
        public int TotalVol { get { return Entity.TotalVol ?? 0; } }
        public double AskPrice { get { return Entity.AskPrice ?? 0; } }
        public int AskVol { get { return Entity.AskVol ?? 0; } }
        public double BidPrice { get { return Entity.BidPrice ?? 0; } }
        public int BidVol { get { return Entity.BidVol ?? 0; } }
        public double OpenPrice { get { return Entity.OpenPrice ?? 0; } }
        public double HighPrice { get { return Entity.HighPrice ?? 0; } }
        public double LowPrice { get { return Entity.LowPrice ?? 0; } }
        public double Change { get { return Entity.Change ?? 0; } }
        public double ChangePercent { get { return Entity.ChangePercent ?? 0; } }
        public double Settlement { get { return Entity.Settlement ?? 0; } }
        public int OpenInterest { get { return Entity.OpenInterest ?? 0; } }
        /// <summary>
        /// Pit is read straight from the entity, with no missing-value default.
        /// </summary>
        public bool Pit { get { return Entity.Pit; } }
        public double Vega { get { return Entity.Vega ?? 0; } }
        public double Theta { get { return Entity.Theta ?? 0; } }
        public double Gamma { get { return Entity.Gamma ?? 0; } }
        public double Delta { get { return Entity.Delta ?? 0; } }
        public double ImpliedVolatility { get { return Entity.ImpliedVolatility ?? 0; } }

        public override string ToString()
        {
            return Entity.ToString();
        }
    }

    /// <summary>
    /// Depth of market: bid and ask levels, best first.
    /// </summary>
    public class DOM
    {
        internal readonly Data.DOM Entity;

        internal DOM(Data.DOM entity)
        {
            Entity = entity;
        }

        /// <summary>
        /// Each read sorts the entity's bids anew into a fresh list, highest price first, and asks
        /// go lowest price first, so the best price sits at index 0 on both sides.
        /// </summary>
        List<PriceLevel> Bids { get { return Entity.Bids.OrderByDescending(level => level.Price).ToList(); } }
        List<PriceLevel> Asks { get { return Entity.Asks.OrderBy(level => level.Price).ToList(); } }

        /// <summary>
        /// Sizes, levels and exchanges each sort the same entity list the same way, so index i of
        /// each describes the same level as long as the entity does not change between the reads.
        /// </summary>
        public UintList BidSizes { get { return new UintList(Bids.Select(level => level.Size)); } }
        public UintList AskSizes { get { return new UintList(Asks.Select(level => level.Size)); } }
        public FloatList BidLevels { get { return new FloatList(Bids.Select(level => level.Price)); } }
        public FloatList AskLevels { get { return new FloatList(Asks.Select(level => level.Price)); } }
        public StringList BidExchanges { get { return new StringList(Bids.Select(level => level.Exchange)); } }
        public StringList AskExchanges { get { return new StringList(Asks.Select(level => level.Exchange)); } }
        public DateTime LastUpdate { get { return Entity.Timestamp; } }

        public override string ToString()
        {
            // The counts come from the unsorted entity lists, which hold the same number of levels
            // as the sorted ones.
            return string.Format("DOM {0} bids, {1} asks", Entity.Bids.Count, Entity.Asks.Count);
        }
    }

    /// <summary>
    /// Trades as series of their fields.
    /// </summary>
    public class Ticks
    {
        internal readonly List<Tick> Items;

        internal Ticks(IEnumerable<Tick> items)
        {
            // Copies the trades at construction, so later changes to the source sequence are not
            // seen.
            Items = new List<Tick>(items);
        }

        public DateTimeList Timestamps { get { return new DateTimeList(Items.Select(tick => tick.Timestamp)); } }
        public FloatList Prices { get { return new FloatList(Items.Select(tick => tick.Price)); } }
        /// <summary>
        /// Prefers the 32-bit volume field and falls back to Volume when it is zero: Volume32 0 and
        /// Volume 5 give 5.
        /// </summary>
        public IntList Volumes { get { return new IntList(Items.Select(tick => tick.Volume32 != 0 ? (int)tick.Volume32 : tick.Volume)); } }
        public FloatList BidPrices { get { return new FloatList(Items.Select(tick => tick.BidPrice)); } }
        public FloatList AskPrices { get { return new FloatList(Items.Select(tick => tick.AskPrice)); } }

        public override string ToString()
        {
            return string.Format("{0} ticks", Items.Count);
        }
    }

    public class Bar
    {
        internal readonly Data.Bar Entity;

        internal Bar(Data.Bar entity)
        {
            Entity = entity;
        }

        public DateTime Timestamp { get { return Entity.Timestamp; } }
        public DateTime CloseTimestamp { get { return Entity.CloseTimestamp; } }
        public double Open { get { return Entity.Open; } }
        public double High { get { return Entity.High; } }
        public double Low { get { return Entity.Low; } }
        public double Close { get { return Entity.Close; } }
        /// <summary>
        /// Prefers Volume64 when it is non-zero, else Volume, then casts to int; Volume64 below
        /// makes the same choice without the int cast.
        /// </summary>
        public int Volume { get { return Entity.Volume64 != 0 ? (int)Entity.Volume64 : (int)Entity.Volume; } }
        public long Volume64 { get { return Entity.Volume64 != 0 ? (long)Entity.Volume64 : Entity.Volume; } }
        public int Ticks { get { return (int)Entity.Ticks; } }
        public uint UpTicks { get { return Entity.UpTicks; } }
        public uint DownTicks { get { return Entity.DownTicks; } }
        public ulong UpVolume { get { return Entity.UpVolume; } }
        public ulong DownVolume { get { return Entity.DownVolume; } }

        public override string ToString()
        {
            return Entity.ToString();
        }
    }

    /// <summary>
    /// Volume traded at each price, lowest price first.
    /// </summary>
    public class Histogram
    {
        readonly List<PriceLevel> levels;

        internal Histogram(Data.Histogram entity)
        {
            // Sorts a copy of the levels by price once here, so the index accessors below run
            // lowest price first.
            levels = entity.Levels.OrderBy(level => level.Price).ToList();
        }

        public int Count { get { return levels.Count; } }
        /// <summary>
        /// Sums the sizes as long before the cast to int.
        /// </summary>
        public int TotalVolume { get { return (int)levels.Sum(level => (long)level.Size); } }
        /// <summary>
        /// Guards the empty case because Max throws on an empty sequence; an empty histogram reads
        /// 0.
        /// </summary>
        public int MaxVolume { get { return levels.Count > 0 ? (int)levels.Max(level => level.Size) : 0; } }

        /// <summary>
        /// Average price weighed by volume.
        /// </summary>
        public double WeighedAverage
        {
            // Divides the sum of price times size by total volume: levels 100 x 2 and 101 x 1 give
            // (200 + 101) / 3 = 100.33; no volume reads 0 instead of dividing by zero.
            get { int total = TotalVolume; return total > 0 ? levels.Sum(level => (double)level.Price * level.Size) / total : 0; }
        }

        /// <summary>
        /// Indexes the sorted levels; an index outside 0 to Count - 1 throws from the list indexer.
        /// </summary>
        public float GetPriceAt(int index) { return levels[index].Price; }
        public int GetVolumeAt(int index) { return (int)levels[index].Size; }

        public int GetVolumeAtPrice(float price)
        {
            // Matches the price exactly as a float, so a price that differs in its last bits finds
            // no level and reads 0.
            PriceLevel level = levels.Find(l => l.Price == price);
            return level != null ? (int)level.Size : 0;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Histogram {0} levels, {1} lots", Count, TotalVolume);
        }
    }

    /// <summary>
    /// A request for market data that the server answers under the subscription's ID.
    /// </summary>
    public class Subscription
    {
        internal readonly PriceRequest Request;
        internal readonly Contract ContractItem;
        /// <summary>
        /// Internal working state; no member of this class reads it.
        /// </summary>
        internal readonly List<Tick> PendingTicks = new List<Tick>();
        internal readonly List<Data.Bar> PendingBars = new List<Data.Bar>();
        internal List<Data.Bar> Bars = new List<Data.Bar>();
        internal bool Loaded;

        internal Subscription(Contract contract, PriceRequest request)
        {
            ContractItem = contract;
            Request = request;
        }

        public int ID { get { return Request.SubscriptionID; } }
        public Contract Contract { get { return ContractItem; } }
        public SubscriptionType Type { get { return Request.Type; } }
        public DateTime Start { get { return Request.StartDate; } }
        public DateTime End { get { return Request.EndDate; } }
        public int IntInterval { get { return Request.Interval; } }
        public bool IgnoreSessionBoundaries { get { return Request.IgnoreSessionBoundaries; } }

        /// <summary>
        /// True when the server goes on sending updates after the history.
        /// </summary>
        public bool Updatable { get { return Request.Subscribe == SubscribeType.Subscribe; } }

        /// <summary>
        /// Length of a time bar (its interval is in minutes), zero for other kinds.
        /// </summary>
        public TimeSpan Interval { get { return Type == SubscriptionType.Bar ? TimeSpan.FromMinutes(Request.Interval) : TimeSpan.Zero; } }

        public override string ToString()
        {
            return string.Format("#{0} {1} {2}", ID, Type, ContractItem);
        }
    }

    public class SubscriptionList : KeyedList<int, Subscription>
    {
        /// <summary>
        /// Keys each subscription by ID, so a lookup by the ID carried in a server answer finds its
        /// subscription.
        /// </summary>
        public SubscriptionList()
            : base(subscription => subscription.ID)
        {
        }
    }

    public class DealQuoteSubscription : Subscription
    {
        readonly TORLAFENClient client;

        internal DealQuoteSubscription(TORLAFENClient client, Contract contract, PriceRequest request)
            : base(contract, request)
        {
            this.client = client;
        }

        public int Quantity { get { return Request.Amount; } }
        /// <summary>
        /// Without a deal quote request the second-leg quantity reads 0 and the side below reads
        /// Buy.
        /// </summary>
        public int Quantity2 { get { return Request.DealQuoteRequest != null ? Request.DealQuoteRequest.SecondLegQty : 0; } }
        public OrderSide Side { get { return Request.DealQuoteRequest != null ? Request.DealQuoteRequest.Side : OrderSide.Buy; } }
        /// <summary>
        /// Looks the currency up in the client's table by the request's currency ID on each read.
        /// </summary>
        public Currency Currency { get { return client.Currencies[Request.CurrencyID]; } }

        public Contract SwapToContract
        {
            // Resolves the second-leg contract by ID through the client; null when the request has
            // no deal quote part.
            get { return Request.DealQuoteRequest != null ? client.Contracts.GetContract(Request.DealQuoteRequest.SecondLegContractID) : null; }
        }
    }

    public class DealQuote
    {
        internal readonly Data.DealQuote Entity;
        readonly DealQuoteSubscription subscription;

        internal DealQuote(DealQuoteSubscription subscription, Data.DealQuote entity)
        {
            this.subscription = subscription;
            Entity = entity;
        }

        public string ID { get { return Entity.ID; } }
        public DealQuoteState State { get { return Entity.State; } }
        public DateTime ValidUntil { get { return Entity.ValidUntil; } }
        public DealQuoteSubscription Subscription { get { return subscription; } }
        /// <summary>
        /// Builds a new wrapper on each read, so two reads give distinct objects; null when the
        /// quote has no such body, and QuoteData2 does the same for the second body.
        /// </summary>
        public DealQuoteData QuoteData { get { return Entity.Data != null ? new DealQuoteData(Entity.Data) : null; } }
        public DealQuoteData QuoteData2 { get { return Entity.Data2 != null ? new DealQuoteData(Entity.Data2) : null; } }

        public override string ToString()
        {
            return string.Format("Deal quote {0} {1} until {2:u}", ID, State, ValidUntil);
        }
    }

    public class DealQuoteData
    {
        internal readonly DealQuoteBody Entity;

        internal DealQuoteData(DealQuoteBody entity)
        {
            Entity = entity;
        }

        public DateTime SettleDate { get { return Entity.SettleDate; } }

        public override string ToString()
        {
            // Formats with the invariant culture so the decimal point does not depend on the
            // machine's locale; {0:d} is the short date pattern.
            return string.Format(CultureInfo.InvariantCulture, "{0:d} bid {1} offer {2}", SettleDate, Entity.BidPx, Entity.OfferPx);
        }
    }
}
