// Stand-in for the trading server, for development and tests, not the real server.
// This file: the price engine (3 days of one-minute history on a triangle wave of +-4 ticks around the
// initial price, then one step per TickInterval or Tick()) and the market data requests (quotes, DOM,
// ticks, bars, daily history, histogram, deal quotes).
using System;
using System.Collections.Generic;
using System.Linq;
using TORLAFEN;
using TORLAFEN.Data;
using TORLAFEN.Protocol;

namespace StandIn
{
	public partial class Server
	{
		const int HistoryMinutes = 3 * 1440;
		const int ChunkSize = 5000;
		int m_DealQuoteID;

		struct TickRec
		{
			public DateTime Time;
			public double Price;
			public int Volume;
		}

		class Market
		{
			public Contract Contract;
			public BaseContract Base;
			public double Center;		// the initial price of the data file
			public int Phase;			// position on the wave; 0 = the last history tick
			public readonly List<TickRec> Ticks = new List<TickRec>();
			public Quote Quote;
			public DOM Dom;

			public double Last
			{
				get { return Ticks[Ticks.Count - 1].Price; }
			}

			// -4..+4 ticks: 0 1 2 3 4 3 2 1 0 -1 -2 -3 -4 -3 -2 -1, over and over
			public TickRec At(int phase, DateTime time)
			{
				int k = (phase % 16 + 16) % 16;
				int offset = k <= 4 ? k : k <= 12 ? 8 - k : k - 16;
				return new TickRec { Time = time, Price = Math.Round(Center + offset * Contract.TickSize, 8), Volume = (phase % 10 + 10) % 10 + 1 };
			}
		}

		class Sub
		{
			public PriceRequest Request;
			public BarBuilder Bars;
		}

		Market AddMarket(Contract contract, double price)
		{
			var m = new Market { Contract = contract, Base = m_Bases[contract.BaseContractID], Center = price };
			var now = DateTime.UtcNow;
			var end = new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerMinute, DateTimeKind.Utc);
			for (int p = 1 - HistoryMinutes; p <= 0; p++)
				m.Ticks.Add(m.At(p, end.AddMinutes(p)));
			Refresh(m);
			m_Markets[contract.ID] = m;
			return m;
		}

		// One price step: a new trade on every contract, then its quotes, DOM, ticks, bars, histograms,
		// deal quotes to the subscribers, and the check of the working orders.
		public void Tick()
		{
			lock (m_Lock)
			{
				if (m_Stopped) return;
				try
				{
					var now = DateTime.UtcNow;
					foreach (var m in m_Markets.Values)
					{
						var last = m.Ticks[m.Ticks.Count - 1].Time;
						m.Ticks.Add(m.At(++m.Phase, now > last ? now : last.AddMilliseconds(1)));
						Refresh(m);
					}
					foreach (var conn in m_Conns.ToArray())
						if (conn.User != null)
							SendLive(conn);
					CheckWorkingOrders();
				}
				catch (Exception ex)
				{
					Report("price step", ex);
				}
			}
		}

		// Quote and DOM from the tick list: day figures over the UTC day of the last trade.
		static void Refresh(Market m)
		{
			var last = m.Ticks[m.Ticks.Count - 1];
			double tick = m.Contract.TickSize;
			double high = last.Price, low = last.Price, open = last.Price;
			int volume = 0, i = m.Ticks.Count - 1;
			for (; i >= 0 && m.Ticks[i].Time >= last.Time.Date; i--)
			{
				high = Math.Max(high, m.Ticks[i].Price);
				low = Math.Min(low, m.Ticks[i].Price);
				open = m.Ticks[i].Price;
				volume += m.Ticks[i].Volume;
			}
			double settle = i >= 0 ? m.Ticks[i].Price : open;
			double change = Math.Round(last.Price - settle, 8);
			m.Quote = new Quote
			{
				ContractID = m.Contract.ID, LastPrice = last.Price, LastVol = last.Volume, LastDateTime = last.Time, TotalVol = volume,
				BidPrice = Math.Round(last.Price - tick, 8), BidVol = 10, AskPrice = Math.Round(last.Price + tick, 8), AskVol = 10,
				OpenPrice = open, HighPrice = high, LowPrice = low, Change = change, ChangePercent = settle != 0 ? change / settle * 100 : 0, Settlement = settle
			};
			m.Dom = new DOM { ContractID = m.Contract.ID, Timestamp = last.Time };
			for (int k = 1; k <= 5; k++)
			{
				m.Dom.Bids.Add(new PriceLevel { Price = (float)(last.Price - k * tick), Size = (uint)(10 * k) });
				m.Dom.Asks.Add(new PriceLevel { Price = (float)(last.Price + k * tick), Size = (uint)(10 * k) });
			}
		}

		void OnPrice(Conn conn, PriceRequest request)
		{
			if (request.Subscribe == SubscribeType.Unsubscribe)
			{
				if (request.Type == SubscriptionType.Quote)
					conn.Quotes.Remove(request.ContractID);
				else if (request.Type == SubscriptionType.DOM)
					conn.Doms.Remove(request.ContractID);
				else
					conn.Subs.Remove(request.SubscriptionID);
				return;
			}
			if (request.Subscribe != SubscribeType.Subscribe && request.Subscribe != SubscribeType.Load)
				return;
			Market m;
			if (!m_Markets.TryGetValue(request.ContractID, out m))
			{
				Error(conn, "unknown contract " + request.ContractID);
				return;
			}
			bool live = request.Subscribe == SubscribeType.Subscribe;
			var end = live || request.EndDate <= request.StartDate ? DateTime.MaxValue : request.EndDate;
			var ticks = m.Ticks.Where(t => t.Time >= request.StartDate && t.Time <= end).ToList();
			var sub = new Sub { Request = request };
			switch (request.Type)
			{
				case SubscriptionType.Quote:
					if (live) conn.Quotes.Add(m.Contract.ID);
					conn.Send(Price(Echo(request), r => r.Quote = m.Quote));
					return;
				case SubscriptionType.DOM:
					if (live) conn.Doms.Add(m.Contract.ID);
					conn.Send(Price(Echo(request), r => r.DOM = m.Dom));
					return;
				case SubscriptionType.Tick:
					var items = ticks.ConvertAll(t => ToTick(t, m.Contract.TickSize));
					for (int i = 0; i < items.Count; i += ChunkSize)
						conn.Send(Price(Echo(request), r => r.Ticks = new Ticks { Items = items.GetRange(i, Math.Min(ChunkSize, items.Count - i)) }));
					conn.Send(new ClientResponse { Price = Tools.GetFinalPacket(request) });
					break;
				case SubscriptionType.Histogram:
					conn.Send(Price(Echo(request), r => r.Histogram = HistogramOf(m)));
					break;
				case SubscriptionType.DealQuote:
					conn.Send(Price(Echo(request), r => r.DealQuote = DealQuoteOf(request, m)));
					break;
				default:
					int first = m.Ticks.FindIndex(t => t.Time >= request.StartDate);
					sub.Bars = new BarBuilder(request, m.Contract.TickSize, first > 0 ? m.Ticks[first - 1].Price : double.NaN);
					foreach (var t in ticks)
						sub.Bars.Add(t);
					var bars = sub.Bars.Bars;
					for (int i = 0; i < bars.Count; i += ChunkSize)
						conn.Send(Price(Echo(request), r => r.Bars = new Bars { Items = bars.GetRange(i, Math.Min(ChunkSize, bars.Count - i)) }));
					conn.Send(new ClientResponse { Price = Tools.GetFinalPacket(request) });
					bars.Clear();
					break;
			}
			if (live)
				conn.Subs[request.SubscriptionID] = sub;
		}

		void SendLive(Conn conn)
		{
			foreach (int id in conn.Quotes)
				conn.Send(Price(new PriceResponse { Subscribe = SubscribeType.Subscribe, Type = SubscriptionType.Quote, ContractID = id }, r => r.Quote = m_Markets[id].Quote));
			foreach (int id in conn.Doms)
				conn.Send(Price(new PriceResponse { Subscribe = SubscribeType.Subscribe, Type = SubscriptionType.DOM, ContractID = id }, r => r.DOM = m_Markets[id].Dom));
			foreach (var sub in conn.Subs.Values.ToList())
			{
				var request = sub.Request;
				var m = m_Markets[request.ContractID];
				var last = m.Ticks[m.Ticks.Count - 1];
				if (request.Type == SubscriptionType.Tick)
					conn.Send(Price(Echo(request), r => r.Tick = ToTick(last, m.Contract.TickSize)));
				else if (request.Type == SubscriptionType.Histogram)
					conn.Send(Price(Echo(request), r => r.Histogram = HistogramOf(m)));
				else if (request.Type == SubscriptionType.DealQuote)
				{
					var quote = DealQuoteOf(request, m);
					if (request.EndDate.Year > 1900 && DateTime.UtcNow > request.EndDate)
					{
						quote.State = DealQuoteState.Expired;
						conn.Subs.Remove(request.SubscriptionID);
					}
					conn.Send(Price(Echo(request), r => r.DealQuote = quote));
				}
				else if (sub.Bars != null)
				{
					sub.Bars.Add(last);
					conn.Send(Price(Echo(request), r => r.Bars = new Bars { Items = new List<Bar> { sub.Bars.Current } }));
				}
			}
		}

		static ClientResponse Price(PriceResponse response, Action<PriceResponse> fill)
		{
			fill(response);
			return new ClientResponse { Price = response };
		}

		static PriceResponse Echo(PriceRequest r)
		{
			return new PriceResponse
			{
				Subscribe = r.Subscribe, Type = r.Type, StartDate = r.StartDate, EndDate = r.EndDate, Interval = r.Interval,
				SubscriptionID = r.SubscriptionID, ContractID = r.ContractID, CurrencyID = r.CurrencyID, Delayed = r.Delayed,
				IgnoreSessionBoundaries = r.IgnoreSessionBoundaries, Priority = r.Priority, PendingRequestID = r.PendingRequestID,
				DealQuoteRequest = r.DealQuoteRequest, Amount = r.Amount, Pit = r.Pit, ProviderID = r.ProviderID
			};
		}

		static Tick ToTick(TickRec t, double tick)
		{
			return new Tick { Timestamp = t.Time, Price = (float)t.Price, Volume = (ushort)t.Volume, BidPrice = (float)(t.Price - tick), AskPrice = (float)(t.Price + tick) };
		}

		// Volume per price over the UTC day of the last trade.
		static Histogram HistogramOf(Market m)
		{
			var last = m.Ticks[m.Ticks.Count - 1];
			var levels = new SortedDictionary<double, uint>();
			for (int i = m.Ticks.Count - 1; i >= 0 && m.Ticks[i].Time >= last.Time.Date; i--)
			{
				uint size;
				levels.TryGetValue(m.Ticks[i].Price, out size);
				levels[m.Ticks[i].Price] = size + (uint)m.Ticks[i].Volume;
			}
			return new Histogram { ContractID = m.Contract.ID, Timestamp = last.Time, Levels = levels.Select(l => new PriceLevel { Price = (float)l.Key, Size = l.Value }).ToList() };
		}

		DealQuote DealQuoteOf(PriceRequest request, Market m)
		{
			var quote = new DealQuote { ID = "DQ" + ++m_DealQuoteID, State = DealQuoteState.Active, ValidUntil = DateTime.UtcNow.AddSeconds(10), Data = DealQuoteBody(m, request.Amount) };
			Market second;
			if (request.DealQuoteRequest != null && m_Markets.TryGetValue(request.DealQuoteRequest.SecondLegContractID, out second))
				quote.Data2 = DealQuoteBody(second, request.DealQuoteRequest.SecondLegQty);
			return quote;
		}

		static DealQuoteBody DealQuoteBody(Market m, int amount)
		{
			var settle = m.Contract.ExpirationDate != default(DateTime) ? m.Contract.ExpirationDate : DateTime.UtcNow.Date.AddDays(2);
			return new DealQuoteBody { SettleDate = settle, BidPx = m.Quote.BidPrice, OfferPx = m.Quote.AskPrice, BidSize = amount, OfferSize = amount };
		}

		// Builds bars of one kind from ticks given in time order: time bars (Interval minutes) and daily
		// bars aligned to UTC midnight, tick bars (Interval ticks), volume bars (Interval volume) and range
		// bars (Interval ticks of TickSize from high to low).
		class BarBuilder
		{
			readonly SubscriptionType m_Type;
			readonly int m_Interval;
			readonly double m_Range;
			double m_Prev;
			public readonly List<Bar> Bars = new List<Bar>();
			public Bar Current;

			// prev: the stored trade before the first one given, that the first is an up or down tick against
			public BarBuilder(PriceRequest request, double tickSize, double prev)
			{
				m_Prev = prev;
				m_Type = request.Type;
				m_Interval = m_Type == SubscriptionType.History ? 1440 : Math.Max(1, request.Interval);
				m_Range = m_Interval * tickSize + 1e-9;
			}

			public void Add(TickRec t)
			{
				bool timed = m_Type == SubscriptionType.Bar || m_Type == SubscriptionType.History;
				var open = timed ? t.Time.Date.AddMinutes((int)t.Time.TimeOfDay.TotalMinutes / m_Interval * m_Interval) : t.Time;
				if (Current == null
					|| timed && open != Current.Timestamp
					|| m_Type == SubscriptionType.TickBar && Current.Ticks >= m_Interval
					|| m_Type == SubscriptionType.VolumeBar && Current.Volume >= m_Interval
					|| m_Type == SubscriptionType.RangeBar && Math.Max(Current.High, t.Price) - Math.Min(Current.Low, t.Price) > m_Range)
				{
					Current = new Bar { Timestamp = open, Open = t.Price, High = t.Price, Low = t.Price };
					Bars.Add(Current);
				}
				var bar = Current;
				bar.High = Math.Max(bar.High, t.Price);
				bar.Low = Math.Min(bar.Low, t.Price);
				bar.Close = bar.Settle = t.Price;
				bar.Volume += (uint)t.Volume;
				bar.Volume64 = bar.Volume;
				bar.Ticks++;
				bar.CloseTimestamp = t.Time;
				if (t.Price > m_Prev)
				{
					bar.UpTicks++;
					bar.UpVolume += (ulong)t.Volume;
				}
				else if (t.Price < m_Prev)
				{
					bar.DownTicks++;
					bar.DownVolume += (ulong)t.Volume;
				}
				m_Prev = t.Price;
			}
		}
	}
}
