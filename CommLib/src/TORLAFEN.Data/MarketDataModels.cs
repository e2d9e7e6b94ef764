using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
  /// <summary>
  /// Contract tick
  /// </summary>
  public class Tick
  {
    /// <summary>
    /// Tick UTC timestamp
    /// </summary>
    [Tag(1)] public DateTime Timestamp;
    /// <summary>
    /// Tick price
    /// </summary>
    [Tag(2)] public float Price;
    /// <summary>
    /// Tick volume
    /// </summary>
    [Tag(3)] public ushort Volume;
    /// <summary>
    /// Tick type. Set of exchange dependent value
    /// </summary>
    [Tag(4)] public byte Type;
    /// <summary>
    /// Indicates whether tick is good or not
    /// </summary>
    [Tag(5)] public bool Deleted;

    /// <summary>
    /// Exchange by name
    /// </summary>
    [Tag(6)] public string Exchange;
    /// <summary>
    /// Volume 32bit field div by 100. If > 0 Volume field contains value div 100
    /// </summary>
    [Tag(7)] public UInt32 Volume32;

    /// <summary>
    /// Exchange by id
    /// </summary>
    [Tag(8)] public int ExchangeID;
    /// <summary>
    /// Last bid price (New SDK Only)
    /// </summary>
    [Tag(9)] public float BidPrice;
    /// <summary>
    /// Last ask price (New SDK Only)
    /// </summary>
    [Tag(10)] public float AskPrice;

    /// <summary>
    /// Prints local time. The exchange name is preferred over the ID, and an ID of 0 is omitted.
    /// Only the 16-bit Volume is shown.
    /// </summary>
    public override string ToString()
    {

      return String.Format("Tick {0} {1} @ {2}{3}{4}", Timestamp.ToLocalTime().ToString("MM/dd/yy HH:mm:ss"), Volume, Price, Deleted ? " Bad" : "",
        Exchange != null ? " at " + Exchange : ExchangeID != 0 ? " at " + ExchangeID : String.Empty); 
    }

  }

  /// <summary>
  /// Set of contract ticks
  /// </summary>
  public class Ticks
  {
    /// <summary>
    /// Set of ticks
    /// </summary>
    [Tag(100)] public List<Tick> Items;
  }

  /// <summary>
  /// Contract bar
  /// </summary>
  public class Bar
  {
    /// <summary>
    /// Open UTC timestamp
    /// </summary>
    [Tag(1)] public DateTime Timestamp ;
    /// <summary>
    /// Opening price
    /// </summary>
    [Tag(2)] public double Open; 
    /// <summary>
    /// High price
    /// </summary>
    [Tag(3)] public double High; 
    /// <summary>
    /// Low price
    /// </summary>
    [Tag(4)] public double Low; 
    /// <summary>
    /// Close price
    /// </summary>
    [Tag(5)] public double Close; 
    /// <summary>
    /// Settlement price
    /// </summary>
    [Tag(6)] public double Settle; 
    /// <summary>
    /// Volume
    /// </summary>
    [Tag(7)] public UInt32 Volume;
    /// <summary>
    /// Number of ticks in bar
    /// </summary>
    [Tag(8)] public UInt32 Ticks;
    /// <summary>
    /// Close UTC timestamp
    /// </summary>
    [Tag(9)] public DateTime CloseTimestamp;

    /// <summary>
    /// Open UTC timestamp in 100 nsec ticks
    /// </summary>
    [Tag(10)] public UInt32 OpenTimestampTicks;
    /// <summary>
    /// Close UTC timestamp in 100 nsec ticks
    /// </summary>
    [Tag(11)] public UInt32 CloseTimestampTicks;
    /// <summary>
    /// Volume 64bit field.
    /// </summary>
    [Tag(12)] public UInt64 Volume64;
    /// <summary>
    /// Number of upticks
    /// </summary>
    [Tag(13)] public UInt32 UpTicks;
    /// <summary>
    /// Number of downticks
    /// </summary>
    [Tag(14)] public UInt32 DownTicks;
    /// <summary>
    /// Volume of upticks
    /// </summary>
    [Tag(15)] public UInt64 UpVolume;
    /// <summary>
    /// Volume of downticks
    /// </summary>
    [Tag(16)] public UInt64 DownVolume;
    /// <summary>
    /// Signals if the bar is markdown
    /// </summary>
    public bool Markdown;

    public override string ToString()
    {
      return String.Format("Bar T:{0} O:{1} H:{2} L:{3} C:{4} V:{5} UT:{6} UV:{7} DT:{8} DV:{9} CT:{10}", Timestamp, Open, High, Low, Close, Volume, UpTicks, UpVolume, DownTicks, DownVolume, CloseTimestamp);
    }

  }
  /// <summary>
  /// Set of contract bars
  /// </summary>
  public class Bars
  {
    /// <summary>
    /// Eumeration of bars
    /// </summary>
    [Tag(100)] public List<Bar> Items;
  }

  /// <summary>
  /// Contract histogram
  /// </summary>
  public class Histogram
  {
    /// <summary>
    /// Contract identifier
    /// </summary>
    [Tag(1)] public int ContractID;
    /// <summary>
    /// Histogram generation timestamp
    /// </summary>
    [Tag(2)] public DateTime Timestamp = DateTime.MinValue;
    /// <summary>
    /// Histogram levels 
    /// </summary>
    [Tag(100)] public List<PriceLevel> Levels = new List<PriceLevel> ();
  }


  /// <summary>
  /// Depth of market contract excerpt
  /// </summary>
  public class DOM
  {
    /// <summary>
    /// Contract identifier
    /// </summary>
    [Tag(1)] public int ContractID;
    /// <summary>
    /// Timestamp
    /// </summary>
    [Tag(2)] public DateTime Timestamp = DateTime.MinValue;
    /// <summary>
    /// Indicates if dom contains delta values
    /// </summary>
    [Tag(3)] public bool Delta;

    /// <summary>
    /// Bid price orders
    /// </summary>
    [Tag(100)] public List<PriceLevel> Bids = new List<PriceLevel>(); 
    /// <summary>
    /// Ask price orders
    /// </summary>
    [Tag(101)] public List<PriceLevel> Asks = new List<PriceLevel>(); 

    /// <summary>
    /// Clones dom
    /// </summary>
    /// <returns></returns>
    public DOM Clone()
    {
      // Levels are copied through Update, so each one is a new PriceLevel. Levels that match an
      // earlier one on price, ExchangeID and Exchange are merged into it rather than added.
      DOM res = new DOM { ContractID = this.ContractID, Delta = this.Delta };
      res.Update(this, false);
      return res;
    }


    /// <summary>
    /// Calculates changes between two doms
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public DOM Diff(DOM other)
    {
      // The result is a delta from this to other. Changed or new levels carry other's size, and
      // levels missing from other come back with size 0.
      var result = new DOM { ContractID = ContractID, Timestamp = other.Timestamp, Delta = true };
      result.Bids = ListDiff(Bids, other.Bids);
      result.Asks = ListDiff(Asks, other.Asks);
      return result;
    }

    /// <summary>
    /// With nodelta true, a size-0 level removes its match. With nodelta false, it is stored as a
    /// size-0 entry.
    /// </summary>
    public void Update(DOM other, bool nodelta)
    {
      ListUpdate(Bids, other.Bids, nodelta);
      ListUpdate(Asks, other.Asks, nodelta);
      Timestamp = other.Timestamp;
    }
    
    public class PriceLevelComparer : IComparer<PriceLevel>
    {
      public static PriceLevelComparer Instance = new PriceLevelComparer();  

      /// <summary>
      /// Orders by price, then by ExchangeID when either side has one, else by exchange name.
      /// Prices are compared exactly. Two levels with equal nonzero IDs count as the same key even
      /// when their names differ.
      /// </summary>
      public int Compare(PriceLevel x, PriceLevel y)
      {
        int cr = x.Price.CompareTo(y.Price);
        if (cr == 0)
          return x.ExchangeID > 0 || y.ExchangeID > 0 ?
            x.ExchangeID.CompareTo(y.ExchangeID) : String.Compare(x.Exchange, y.Exchange) ;
        return cr;
      }
    }
    
    /// <summary>
    /// Method calculates incremental changes between two lists of price levels
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    /// <returns></returns>
    public static List<PriceLevel> ListDiff(List<PriceLevel> left, List<PriceLevel> right)
    {
      // Left levels that are equal under the comparer are merged and their sizes summed.
      SortedList<PriceLevel, uint> levels = new SortedList<PriceLevel, uint>(left.Count, PriceLevelComparer.Instance);

      foreach (var l in left)
      {
        if (levels.ContainsKey(l))
        {
          levels[l] += l.Size;
        }
        else 
        {
          levels.Add(l, l.Size);
        }
      }

      var result = new List<PriceLevel>();
      {
        uint size;
        PriceLevel level;
        foreach (var l in right)
        {
          size = 0;
          // A level absent from left yields size 0, so a new level is reported unless its own size
          // is 0.
          levels.TryGetValue(l, out size);
          if (l.Size != size)
          {
            level = l.Clone() ;
            result.Add(level);
          }
          // Removing the key means a repeated right level is compared against 0 on its second
          // appearance.
          levels.Remove(l);
        }

          // Whatever is left was only in left, and is reported with size 0. For example, left
          // {10:5, 11:3} and right {10:5, 12:2} give [12:2, 11:0].
          foreach (var l in levels)
          {
            result.Add(new PriceLevel { Price = l.Key.Price, Size = 0, ExchangeID = l.Key.ExchangeID, Exchange = l.Key.Exchange });
          }
        
        return result;
      }
    }
    
    /// <summary>
    /// Matching needs price, ExchangeID and Exchange all equal, which is stricter than
    /// PriceLevelComparer. Every matching entry is updated.
    /// </summary>
    public static void ListUpdate(List<PriceLevel> dst, IEnumerable<PriceLevel> src, bool nodelta)
    {
      foreach (var level in src)
      {
        if (nodelta && level.Size == 0)
        {
          dst.RemoveAll(l => l.Price == level.Price && l.ExchangeID == level.ExchangeID && l.Exchange == level.Exchange);
        } else {
          bool done = false;
          dst.ForEach(l =>
            {
              if (l.Price == level.Price && l.ExchangeID == level.ExchangeID && l.Exchange == level.Exchange)
              {
                l.Size = level.Size;
                done = true;
              }
            });
          // Added as a clone so that dst never shares instances with src.
          if (!done)
            dst.Add(level.Clone());
        }
      }
    }
  }

  /// <summary>
  /// Depth of the market by price level
  /// </summary>
  public class PriceLevel
  {
    /// <summary>
    /// Cummulative order size on this price level
    /// </summary>
    [Tag(1)] public UInt32 Size;
    /// <summary>
    /// Order price
    /// </summary>
    [Tag(2)] public float Price;
    /// <summary>
    /// Exchange name
    /// </summary>
    [Tag(3)] public string Exchange;
    /// <summary>
    /// Exchange ID - Level-II providers exchange code
    /// </summary>
    [Tag(4)] public int ExchangeID;

    public override string ToString()
    {
      return String.Format("{0}:{1} {2} {3}", Price, Size, Exchange, ExchangeID);
    }


    /// <summary>
    /// Copies all four fields, so a copy can change Size without affecting its source.
    /// </summary>
    internal PriceLevel Clone()
    {
      return new PriceLevel { Price = Price, Size = Size, Exchange = Exchange, ExchangeID = ExchangeID };
    }
  }

  /// <summary>
  /// Contract price related data
  /// </summary>
  public class Quote
  {
    /// <summary>
    /// Absolute tolerance for price-type doubles. For example, 100 and 100.0000005 count as equal,
    /// so that change is not reported.
    /// </summary>
    public const double eps = 1e-6;

    /// <summary>
    /// Contract identifier
    /// </summary>
    [Tag(1)] public int ContractID;
    /// <summary>
    /// During pit session
    /// </summary>
    [Tag(2)] public bool Pit;
    /// <summary>
    /// Last trade price
    /// </summary>
    [Tag(3)] public double? LastPrice;
    /// <summary>
    /// Last trade volume
    /// </summary>
    [Tag(4)] public int? LastVol;
    /// <summary>
    /// Timestamp of last trade
    /// </summary>
    [Tag(5)] public DateTime? LastDateTime;
    /// <summary>
    /// Day volume for electronic sessions
    /// </summary>
    [Tag(6)] public int? TotalVol;
    /// <summary>
    /// Ask price
    /// </summary>
    [Tag(7)] public double? AskPrice;
    /// <summary>
    /// Ask size
    /// </summary>
    [Tag(8)] public int? AskVol;
    /// <summary>
    /// Bid price
    /// </summary>
    [Tag(9)] public double? BidPrice;
    /// <summary>
    /// Bid size
    /// </summary>
    [Tag(10)] public int? BidVol;
    /// <summary>
    /// Day open price
    /// </summary>
    [Tag(11)] public double? OpenPrice;
    /// <summary>
    /// Day high price
    /// </summary>
    [Tag(12)] public double? HighPrice;
    /// <summary>
    /// Day low price
    /// </summary>
    [Tag(13)] public double? LowPrice;
    /// <summary>
    /// Day change in price points
    /// </summary>
    [Tag(14)] public double? Change;
    /// <summary>
    /// Day change in percent
    /// </summary>
    [Tag(15)] public double? ChangePercent;
    /// <summary>
    /// Day settlement price
    /// </summary>
    [Tag(16)] public double? Settlement;
    /// <summary>
    /// Day open interest
    /// </summary>
    [Tag(17)] public int? OpenInterest;
    /// <summary>
    /// Indicates if last trade currently reported is old
    /// </summary>
    [Tag(100)] public bool OldPrice;
    /// <summary>
    /// Indicates if quote is disabled
    /// </summary>
    [Tag(101)] public bool Hidden;

    /// <summary>
    /// FullQuote has no Tag, unlike the flags around it.
    /// </summary>
    public bool FullQuote;

    /// <summary>
    /// Calculated Vega for options
    /// </summary>
    [Tag(201)] public double? Vega;
    /// <summary>
    /// Calculated Theta for options
    /// </summary>
    [Tag(202)] public double? Theta;
    /// <summary>
    /// Calculated Gamma for options
    /// </summary>
    [Tag(203)] public double? Gamma;
    /// <summary>
    /// Calculated Delta for options
    /// </summary>
    [Tag(204)] public double? Delta;
    /// <summary>
    /// Calculated implied volatility for options
    /// </summary>
    [Tag(205)] public double? ImpliedVolatility;



    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("<Price ContractID={0} ", ContractID);
      if (LastPrice.HasValue)
        sb.AppendFormat("LastPrice={0} ", LastPrice);
      if (LastVol.HasValue)
        sb.AppendFormat("LastVol={0} ", LastVol);
      if (LastDateTime.HasValue)
        sb.AppendFormat("LastDateTime={0} ", LastDateTime);
      if (TotalVol.HasValue)
        sb.AppendFormat("TotalVol={0} ", TotalVol);
      if (AskPrice.HasValue)
        sb.AppendFormat("AskPrice={0} ", AskPrice);
      if (AskVol.HasValue)
        sb.AppendFormat("AskVol={0} ", AskVol);
      if (BidPrice.HasValue)
        sb.AppendFormat("BidPrice={0} ", BidPrice);
      if (BidVol.HasValue)
        sb.AppendFormat("BidVol={0} ", BidVol);
      if (OpenPrice.HasValue)
        sb.AppendFormat("OpenPrice={0} ", OpenPrice);
      if (HighPrice.HasValue)
        sb.AppendFormat("HighPrice={0} ", HighPrice);
      if (LowPrice.HasValue)
        sb.AppendFormat("LowPrice={0} ", LowPrice);
      if (Change.HasValue)
        sb.AppendFormat("Change={0} ", Change);
      if (ChangePercent.HasValue)
        sb.AppendFormat("ChangePercent={0} ", ChangePercent);
      if (Settlement.HasValue)
        sb.AppendFormat("Settlement={0} ", Settlement);
      if (OpenInterest.HasValue)
        sb.AppendFormat("OpenInterest={0} ", OpenInterest);
      if (Vega.HasValue)
        sb.AppendFormat("Vega={0} ", Vega);
      if (Theta.HasValue)
        sb.AppendFormat("Theta={0} ", Theta);
      if (Gamma.HasValue)
        sb.AppendFormat("Gamma={0} ", Gamma);
      if (Delta.HasValue)
        sb.AppendFormat("Delta={0} ", Delta);
      if (ImpliedVolatility.HasValue)
        sb.AppendFormat("ImpliedVolatility={0} ", ImpliedVolatility);
      sb.Append("/>");

      return sb.ToString(); 
    }

    /// <summary>
    /// Merges record fields to this instance.
    /// Only changed values are updated. Values that are has been changed are registered in the target 
    /// </summary>
    /// <param name="value"></param>
    /// <param name="target"></param>
    public void UpdateDiff(Quote value, Quote target)
    {
      // Writes only into target and only reads this. A null in value never clears a field in
      // target. Passing this as target merges in place.
      Update(this.LastPrice, value.LastPrice, ref target.LastPrice);
      Update(this.LastVol, value.LastVol, ref target.LastVol);
      Update(this.LastDateTime, value.LastDateTime, ref target.LastDateTime);
      Update(this.TotalVol, value.TotalVol, ref target.TotalVol);
      Update(this.AskPrice, value.AskPrice, ref target.AskPrice);
      Update(this.AskVol, value.AskVol, ref target.AskVol);
      Update(this.BidPrice, value.BidPrice, ref target.BidPrice);
      Update(this.BidVol, value.BidVol, ref target.BidVol);
      Update(this.OpenPrice, value.OpenPrice, ref target.OpenPrice);
      Update(this.HighPrice, value.HighPrice, ref target.HighPrice);
      Update(this.LowPrice, value.LowPrice, ref target.LowPrice);
      Update(this.Change, value.Change, ref target.Change);
      Update(this.ChangePercent, value.ChangePercent, ref target.ChangePercent);
      Update(this.Settlement, value.Settlement, ref target.Settlement);
      Update(this.OpenInterest, value.OpenInterest, ref target.OpenInterest);

      Update(this.Vega, value.Vega, ref target.Vega);
      Update(this.Theta, value.Theta, ref target.Theta);
      Update(this.Gamma, value.Gamma, ref target.Gamma);
      Update(this.Delta, value.Delta, ref target.Delta);
      Update(this.ImpliedVolatility, value.ImpliedVolatility, ref target.ImpliedVolatility);
    }

    /// <summary>
    /// For double fields this overload wins over the generic one, so prices use the tolerance. A
    /// null src always takes val.
    /// </summary>
    public static void Update(double? src, double? val, ref double? target)
    {
      if (val != null && (src == null || IsDifferent(src.Value, val.Value)))
          target = val;
    }

    /// <summary>
    /// Reached only for non-double fields such as int and DateTime, which are compared with exact
    /// Equals.
    /// </summary>
    public static void Update<T>(Nullable<T> src, Nullable<T> val, ref Nullable<T> target)
        where T : struct
    {
      if (val != null && (src == null || !src.Value.Equals(val.Value)))
        target = val;
    }

    public static bool IsDifferent(double v1, double v2)
    {
      // A NaN on either side makes the comparison false, so NaN is never treated as different.
      return Math.Abs(v1 - v2) > eps; 
    }
    /// <summary>
    /// Indicates if quote contains fields important for the time and sales
    /// </summary>
    public bool HasTickFields { get { return LastDateTime != null && LastPrice != null; } }

    /// <summary>
    /// Indicates if quote contains fields important for the daily bar
    /// </summary>
    public bool HasDayFields
    {
      // True if any single daily field is present. Change and OpenInterest do not count.
      get { return HighPrice != null || LowPrice != null || OpenPrice != null || TotalVol != null || Settlement != null; }
    }

    public Quote Clone()
    {
      // UpdateDiff handles only the nullable fields, so the plain flags are copied here. res
      // starts all-null, so every non-null field of this is copied.
      var res = new Quote { ContractID = ContractID, Pit = Pit, OldPrice = OldPrice, Hidden = Hidden, FullQuote = FullQuote };
      res.UpdateDiff(this, res);
      return res;
    }
  }
  /// <summary>
  /// Historic currency rate
  /// </summary>
  public class CurrencyRate : IDEntityEx
  {
    /// <summary>
    /// Currency identifier
    /// </summary>
    [Tag(1)] public int CurrencyID;
    /// <summary>
    /// Rate timestamp
    /// </summary>
    [Tag(2)] public DateTime Date;
    /// <summary>
    /// Currency to USD rate
    /// </summary>
    [Tag(3)] public double Rate;

    /// <summary>
    /// The key is the currency, not Date, so rates for one currency on different dates share a key.
    /// </summary>
    public override int PrimaryKey
    {
      get { return CurrencyID; }
    }
   
  }

  /// <summary>
  /// Hidden from editor completion only; the type is still public and usable.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class DealQuote
  {
    [Tag(1)] public string ID;
    [Tag(2)] public DealQuoteState State;
    [Tag(3)] public DateTime ValidUntil;

    [Tag(10)] public DealQuoteBody Data;
    [Tag(11)] public DealQuoteBody Data2 ;
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public class DealQuoteBody
  {
    [Tag(1)] public DateTime SettleDate ;

    [Tag(11)] public double? BidPx;
    [Tag(12)] public double? OfferPx;
    [Tag(13)] public int? BidSize;
    [Tag(14)] public int? OfferSize;
    [Tag(15)] public double? BidSpotRate;
    [Tag(16)] public double? OfferSpotRate;
    [Tag(17)] public double? BidForwardPoints;
    [Tag(18)] public double? OfferForwardPoints;
    [Tag(19)] public int? MinBidSize;
    [Tag(20)] public int? MinOfferSize;
    [Tag(21)] public double? CombinedPtsBid;
    [Tag(22)] public double? CombinedPtsOffer;

  }

}
