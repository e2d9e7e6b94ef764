using System;
using System.Collections.Generic;
using TELTEREN;
using TORLAFEN.Data;
using Xunit;

// Live prices, depth of market, ticks, bars, daily history, histogram, deal quotes.
// Prices are frozen: the last stored trade of each contract is its data-file price (the wave's phase 0),
// and each Server.Tick() moves the wave one step: +1 tick of TickSize for the first four steps, with
// volume phase % 10 + 1.
public class MarketDataTests : ServerTest
{
	/// <summary>
	/// The wave moves every contract on each Server.Tick(), subscribed or not, so the CLG7 quotes
	/// further down start one step in.
	/// </summary>
	[Fact]
	public void SubscribeSeesThePriceMoveUntilUnsubscribe()
	{
		TORLAFENClient client = Logon();
		var prices = new Events<Tuple<string, double, int>>();
		var trades = new Events<Tuple<string, double>>();
		client.OnPriceChanged += (contract, price) => prices.Add(Tuple.Create(contract.Symbol, price.LastPrice, price.LastVol));
		client.OnPriceTick += (contract, price) => trades.Add(Tuple.Create(contract.Symbol, price.LastPrice));
		IContract es = client.Contracts.Item("ESH7");
		Assert.Null(es.CurrentPrice);

		client.Subscribe(es);
		// Subscribe answers at once with the phase-0 quote: price 6000, volume 0 % 10 + 1 = 1.
		Assert.Equal(Tuple.Create("ESH7", 6000.0, 1), prices.Next());
		Assert.Equal(Tuple.Create("ESH7", 6000.0), trades.Next());
		// bid and ask one tick (0.25) around the last
		IPrice price0 = es.CurrentPrice;
		Assert.Equal(5999.75, price0.BidPrice);
		Assert.Equal(6000.25, price0.AskPrice);

		Server.Tick();
		// Phase 1: 6000 + 0.25, volume 1 % 10 + 1 = 2. The ask moves with it to 6000.5.
		Assert.Equal(Tuple.Create("ESH7", 6000.25, 2), prices.Next());
		Assert.Equal(Tuple.Create("ESH7", 6000.25), trades.Next());
		Assert.Equal(6000.5, es.CurrentPrice.AskPrice);
		Assert.True(es.CurrentPrice.HighPrice >= 6000.25);

		// after Unsubscribe only CLG7 (72.5 + 0.01 a step) speaks: no ESH7 before its quotes
		client.Unsubscribe(es);
		client.Subscribe(client.Contracts.Item("CLG7"));
		// CLG7 is already at phase 1 from the Tick above, so its first quote is 72.51 with volume
		// 2.
		Assert.Equal(Tuple.Create("CLG7", 72.51, 2), prices.Next());
		Server.Tick();
		Assert.Equal(Tuple.Create("CLG7", 72.52, 3), prices.Next());
		// After Unsubscribe the contract keeps its last quote. The empty queue shows no ESH7 quote
		// came after it.
		Assert.Equal(6000.25, es.CurrentPrice.LastPrice);
		Assert.Equal(0, prices.Count);
	}

	[Fact]
	public void DepthOfMarketFollowsTheQuote()
	{
		TORLAFENClient client = Logon();
		Events<IDOM> doms = new Events<IDOM>();
		Events<double> quotes = new Events<double>();
		client.OnDOMChanged += contract => doms.Add(contract.DOM);
		client.OnPriceChanged += (contract, price) => quotes.Add(price.LastPrice);
		IContract es = client.Contracts.Item("ESH7");
		client.Subscribe(es);
		// Reads off the phase-0 quote so the next read is the one after the Tick.
		quotes.Next();
		client.SubscribeDOM(es);
		IDOM dom = doms.Next();
		// the best levels are the quote's bid and ask
		Assert.Equal(es.CurrentPrice.BidPrice, dom.BidLevels.Item(0));
		Assert.Equal(es.CurrentPrice.AskPrice, dom.AskLevels.Item(0));

		Server.Tick();
		Assert.Equal(6000.25, quotes.Next());
		dom = doms.Next();
		// Phase 1 moves both sides up one tick: bid 6000, ask 6000.5.
		Assert.Equal(6000.0, dom.BidLevels.Item(0));
		Assert.Equal(6000.5, es.DOM.AskLevels.Item(0));

		// UnsubscribeDOM: two more steps bring quotes and no DOM
		Events<bool> answered = new Events<bool>();
		client.OnQuoteDetailsChanged += contract => answered.Add(true);
		client.UnsubscribeDOM(es);
		// The details answer is waited for so that UnsubscribeDOM has been handled before the two
		// Ticks.
		client.RequestQuoteDetails(es);
		answered.Next();
		Server.Tick();
		Server.Tick();
		Assert.Equal(6000.5, quotes.Next());
		Assert.Equal(6000.75, quotes.Next());
		Assert.Equal(0, doms.Count);
		// es.DOM keeps the last depth received; it did not follow phases 2 and 3.
		Assert.Equal(6000.5, es.DOM.AskLevels.Item(0));
	}

	[Fact]
	public void TicksOfARangeThenEachNewTradeUntilCancelled()
	{
		TORLAFENClient client = Logon();
		var ticks = new Events<Tuple<int, ITicks>>();
		client.OnTicksReceived += (sub, t) => ticks.Add(Tuple.Create(sub.ID, t));
		IContract es = client.Contracts.Item("ESH7");
		// COM date 0 is before the first stored trade: all 3 days of one trade a minute
		ITicks all = History(client, ticks, es);
		int n = all.Prices.Length;
		// 3 days of 1440 minutes, one trade each.
		Assert.Equal(3 * 1440, n);
		Assert.Equal(6000f, all.Prices.Item(n - 1));
		DateTime t0 = DateTime.FromOADate(all.Timestamps.Item(n - 1));

		// the last five minutes: phases -4..0, volumes 7, 8, 9, 10, 1
		ISubscription range = client.RequestTicks(es, t0.AddMinutes(-4).ToOADate(), t0.ToOADate());
		ITicks five = ticks.Next(t => t.Item1 == range.ID).Item2;
		Assert.Equal(new[] { 5999f, 5999.25f, 5999.5f, 5999.75f, 6000f }, Floats(five.Prices));
		Assert.Equal(new[] { 7, 8, 9, 10, 1 }, Ints(five.Volumes));
		// The bid stays one tick under the trade price, 6000 - 0.25.
		Assert.Equal(5999.75f, five.BidPrices.Item(4));
		Assert.Equal(t0.AddMinutes(-4), DateTime.FromOADate(five.Timestamps.Item(0)));
		// A ranged request is answered once and is never kept in Subscriptions.
		Assert.False(client.Subscriptions.ContainsKey(range.ID));

		ISubscription live = client.SubscribeTicks(es, t0.ToOADate());
		// A live subscription first sends the stored trades from its start, here only t0's 6000.
		Assert.Equal(new[] { 6000f }, Floats(ticks.Next(t => t.Item1 == live.ID).Item2.Prices));
		Assert.True(client.Subscriptions.ContainsKey(live.ID));
		Server.Tick();
		// No filter is needed here: only the live subscription answers a Tick.
		ITicks trade = ticks.Next().Item2;
		Assert.Equal(new[] { 6000.25f }, Floats(trade.Prices));
		Assert.Equal(new[] { 2 }, Ints(trade.Volumes));

		// cancelled: gone from Subscriptions, and two steps later only the probe's ticks came
		client.CancelSubscription(live);
		Assert.False(client.Subscriptions.ContainsKey(live.ID));
		ISubscription probe = client.SubscribeTicks(es, t0.ToOADate());
		// Waiting for the probe's first answer puts the cancel before the Ticks.
		Assert.Equal(probe.ID, ticks.Next().Item1);
		Server.Tick();
		Server.Tick();
		Assert.Equal(probe.ID, ticks.Next().Item1);
		// Phases 2 and 3 went only to the probe. A leftover tick of the cancelled subscription
		// would leave the queue non-empty.
		Assert.Equal(new[] { 6000.75f }, Floats(ticks.Next().Item2.Prices));
		Assert.Equal(0, ticks.Count);
	}

	[Fact]
	public void BarSubscriptionsUpdateLiveUntilCancelled()
	{
		TORLAFENClient client = Logon();
		var bars = new Events<Tuple<int, IBar[]>>();
		client.OnBarsReceived += (sub, items) => bars.Add(Tuple.Create(sub.ID, items));
		IContract es = client.Contracts.Item("ESH7");
		// Subscribes only long enough to read the time of the phase-0 trade.
		DateTime t0 = LastTrade(client, es);
		double start = t0.ToOADate();
		var subs = new List<ISubscription>
		{
			client.SubscribeBars(es, start, 1 / 1440.0),
			client.SubscribeBars(es, t0.AddMinutes(-5).ToOADate(), SubscriptionType.TickBar, 3),
			client.SubscribeBars(es, start, SubscriptionType.VolumeBar, 100, true),
			client.SubscribeTickBars(es, start, 2),
			client.SubscribeVolumeBars(es, start, 50),
			client.SubscribeRangeBars(es, start, 4)
		};
		// Subscriptions are told apart by the ID key, since answers may come in any order.
		var history = Answers(bars, subs.Count);
		// from t0: the one trade at 6000 (volume 1); six minutes in threes: two tick bars
		Assert.Equal("6000 6000 6000 6000 1 1 1 0", Summary(history[subs[0].ID][0]));
		// Each bar's volume is its three trades' sum, e.g. 9 + 10 + 1 = 20 in the second.
		Assert.Equal(new[] { "5999.25 5999.25 5999 5999.25 21 3 1 2", "5999.5 6000 5999.5 6000 20 3 3 0" }, Array.ConvertAll(history[subs[1].ID], Summary));
		Assert.Equal(6, client.Subscriptions.Count);
		Assert.True(subs[2].IgnoreSessionBoundaries);

		// the next trade, 6000.25 volume 2: a full 3-tick bar makes way for a new one, the others grow
		Server.Tick();
		var live = Answers(bars, subs.Count);
		Assert.Equal(6000.25, live[subs[0].ID][0].Close);
		// The last 3-tick bar was full, so phase 1 opens a new bar of one tick.
		Assert.Equal(1, live[subs[1].ID][0].Ticks);
		Assert.Equal(6000.25, live[subs[1].ID][0].Open);
		foreach (ISubscription sub in subs.GetRange(2, 4))
			Assert.Equal("6000 6000.25 6000 6000.25 3 2 2 0", Summary(live[sub.ID][0]));

		// cancelled: gone from Subscriptions; two steps later the others spoke, the cancelled one did not
		client.CancelSubscription(subs[0]);
		Assert.Equal(5, client.Subscriptions.Count);
		Assert.False(client.Subscriptions.ContainsKey(subs[0].ID));
		// A one-shot probe whose answer is awaited, so the cancel is in effect before the Ticks.
		ISubscription probe = client.RequestTickBars(es, start, start, 1);
		Assert.Equal(probe.ID, bars.Next().Item1);
		Server.Tick();
		Server.Tick();
		// 5 live subscriptions x 2 steps = 10 answers. Keying by ID leaves 5 entries.
		var after = Answers(bars, 10);
		Assert.False(after.ContainsKey(subs[0].ID));
		Assert.Equal(5, after.Count);
	}

	[Fact]
	public void DailyHistoryFromTheStoredTrades()
	{
		TORLAFENClient client = Logon();
		var ticks = new Events<Tuple<int, ITicks>>();
		var days = new Events<Tuple<int, IBar[]>>();
		client.OnTicksReceived += (sub, t) => ticks.Add(Tuple.Create(sub.ID, t));
		client.OnHistoryReceived += (sub, items) => days.Add(Tuple.Create(sub.ID, items));
		IContract es = client.Contracts.Item("ESH7");
		ITicks all = History(client, ticks, es);
		DateTime first = DateTime.FromOADate(all.Timestamps.Item(0));
		DateTime t0 = DateTime.FromOADate(all.Timestamps.Item(all.Timestamps.Length - 1));

		// 0, 0 asks for the whole stored range.
		ISubscription request = client.RequestHistory(es, 0, 0);
		IBar[] daily = days.Next(x => x.Item1 == request.ID).Item2;
		// a bar per UTC day from the first stored trade to the last
		Assert.Equal((t0.Date - first.Date).Days + 1, daily.Length);
		Assert.Equal(first.Date, DateTime.FromOADate(daily[0].Timestamp));
		Assert.Equal(t0.Date, DateTime.FromOADate(daily[daily.Length - 1].Timestamp));
		// 4320 trades with volumes 1..10 over and over: 432 x 55
		Assert.Equal(23760, Sum(daily, x => x.Volume));
		Assert.Equal(6000, daily[daily.Length - 1].Close);
		// the second day is a whole one: 1440 trades over the full wave, 6000 -+ 4 ticks
		Assert.Equal("1440 6001 5999", string.Join(" ", daily[1].Ticks, daily[1].High, daily[1].Low));

		// Starting at today's date gives one bar, today's, then its live updates.
		ISubscription today = client.SubscribeHistory(es, t0.Date.ToOADate());
		IBar bar = days.Next(x => x.Item1 == today.ID).Item2[0];
		Assert.Equal(Summary(daily[daily.Length - 1]), Summary(bar));
		Server.Tick();
		IBar now = days.Next(x => x.Item1 == today.ID).Item2[0];
		Assert.Equal(6000.25, now.Close);
		// Phase 1 adds its volume of 2 to today's bar.
		Assert.Equal(bar.Volume + 2, now.Volume);
	}

	[Fact]
	public void HistogramOfTodaysVolumeByPrice()
	{
		TORLAFENClient client = Logon();
		var ticks = new Events<Tuple<int, ITicks>>();
		var histograms = new Events<IHistogram>();
		client.OnTicksReceived += (sub, t) => ticks.Add(Tuple.Create(sub.ID, t));
		client.OnHistogramReceived += (sub, h) => histograms.Add(h);
		IContract es = client.Contracts.Item("ESH7");
		ITicks all = History(client, ticks, es);
		// today's stored trades, volume summed per price
		DateTime t0 = DateTime.FromOADate(all.Timestamps.Item(all.Timestamps.Length - 1));
		// Sorted so the expected levels come in ascending price, the order the index checks below
		// assume of the histogram.
		var expected = new SortedDictionary<float, int>();
		for (int i = 0; i < all.Prices.Length; i++)
			if (DateTime.FromOADate(all.Timestamps.Item(i)) >= t0.Date)
			{
				int size;
				// A new price leaves size at 0.
				expected.TryGetValue(all.Prices.Item(i), out size);
				expected[all.Prices.Item(i)] = size + all.Volumes.Item(i);
			}

		ISubscription sub1 = client.SubscribeHistogram(es);
		IHistogram h = histograms.Next();
		Assert.Equal(expected.Count, h.Count);
		int k = 0;
		foreach (var level in expected)
		{
			Assert.Equal(level.Key, h.GetPriceAt(k));
			Assert.Equal(level.Value, h.GetVolumeAt(k++));
		}
		Assert.Equal(Sum(expected.Values, v => v), h.TotalVolume);
		Assert.True(client.Subscriptions.ContainsKey(sub1.ID));

		// the next trade: 2 lots at 6000.25
		Server.Tick();
		IHistogram next = histograms.Next();
		Assert.Equal(h.GetVolumeAtPrice(6000.25f) + 2, next.GetVolumeAtPrice(6000.25f));
		Assert.Equal(h.TotalVolume + 2, next.TotalVolume);
	}

	[Fact]
	public void DealQuotesFollowThePriceAndExpire()
	{
		TORLAFENClient client = Logon();
		var quotes = new Events<IDealQuote>();
		var created = new Events<IContract>();
		client.OnDealQuoteUpdated += quote => quotes.Add(quote);
		client.OnContractCreated += (id, contract) => created.Add(contract);
		IContract spot = client.Contracts.Item("EUR/USD");
		client.RequestCreateForward(spot.BaseContract, new DateTime(2027, 1, 15).ToOADate());
		IContract forward = created.Next();
		ICurrency usd = client.Currencies.Item("USD");
		// A short end date that passes during the test, so the next re-quote of this subscription
		// is its expiry.
		DateTime soon = DateTime.Now.AddMilliseconds(300);

		// An end date an hour away keeps this one Active.
		ISubscription buy = client.SubscribeDealQuote(spot, 100000, usd, OrderSide.Buy, DateTime.Now.AddHours(1).ToOADate());
		ISubscription swap = client.SubscribeDealQuote(spot, forward, 100000, 50000, OrderSide.Sell);
		ISubscription brief = client.SubscribeDealQuote(spot, 1000, usd, OrderSide.Sell, soon.ToOADate());
		// Keyed by subscription ID, as the three first quotes may come in any order.
		var first = Quotes(quotes, 3);
		// EUR/USD at 1.1, a tick of 0.00001 each side; spot settles two days on
		IDealQuote q = first[buy.ID];
		Assert.Equal(DealQuoteState.Active, q.State);
		Assert.Contains("bid 1.09999 offer 1.10001", q.QuoteData.ToString());
		Assert.Equal(DateTime.UtcNow.Date.AddDays(2), DateTime.FromOADate(q.QuoteData.SettleDate));
		Assert.Null(q.QuoteData2);
		Assert.True(DateTime.FromOADate(q.ValidUntil) > DateTime.UtcNow);
		Assert.Equal(100000, q.Subscription.Quantity);
		Assert.Equal("USD", q.Subscription.Currency.Name);
		// the swap's second leg is the forward, new at the spot's price, settling on its date
		IDealQuote s = first[swap.ID];
		Assert.Equal(50000, s.Subscription.Quantity2);
		Assert.Equal(forward.Symbol, s.Subscription.SwapToContract.Symbol);
		Assert.Contains("bid 1.09999 offer 1.10001", s.QuoteData2.ToString());
		Assert.Equal(new DateTime(2027, 1, 15), DateTime.FromOADate(s.QuoteData2.SettleDate));

		// the price moves one tick: re-quoted under a new ID; past its end date the brief one expires
		Until(() => DateTime.Now > soon, "the end date");
		Server.Tick();
		var next = Quotes(quotes, 3);
		Assert.Contains("bid 1.1 offer 1.10002", next[buy.ID].QuoteData.ToString());
		// A re-quote is a new deal quote with its own ID, not the old one changed.
		Assert.NotEqual(q.ID, next[buy.ID].ID);
		Assert.Equal(DealQuoteState.Active, next[swap.ID].State);
		Assert.Equal(DealQuoteState.Expired, next[brief.ID].State);
		Assert.False(client.Subscriptions.ContainsKey(brief.ID));
	}

	/// <summary>
	/// Range 0, 0 gives every stored trade. Answers of other subscriptions are skipped.
	/// </summary>
	static ITicks History(TORLAFENClient client, Events<Tuple<int, ITicks>> ticks, IContract contract)
	{
		ISubscription all = client.RequestTicks(contract, 0, 0);
		return ticks.Next(t => t.Item1 == all.ID).Item2;
	}

	// The time of the last stored trade (phase 0), from the contract's quote.
	DateTime LastTrade(TORLAFENClient client, IContract contract)
	{
		// CurrentPrice stays after Unsubscribe, so it can be read afterwards.
		client.Subscribe(contract);
		Until(() => contract.CurrentPrice != null, "a quote");
		client.Unsubscribe(contract);
		return DateTime.FromOADate(contract.CurrentPrice.LastDateTime);
	}

	/// <summary>
	/// Reads exactly count answers. A second answer for the same ID overwrites the first, so the
	/// result may hold fewer entries.
	/// </summary>
	static Dictionary<int, IBar[]> Answers(Events<Tuple<int, IBar[]>> bars, int count)
	{
		var answers = new Dictionary<int, IBar[]>();
		for (int i = 0; i < count; i++)
		{
			var answer = bars.Next();
			answers[answer.Item1] = answer.Item2;
		}
		return answers;
	}

	static Dictionary<int, IDealQuote> Quotes(Events<IDealQuote> quotes, int count)
	{
		var answers = new Dictionary<int, IDealQuote>();
		for (int i = 0; i < count; i++)
		{
			IDealQuote quote = quotes.Next();
			answers[quote.Subscription.ID] = quote;
		}
		return answers;
	}

	static string Summary(IBar bar)
	{
		// Field order: open high low close volume ticks upticks downticks.
		return string.Join(" ", bar.Open, bar.High, bar.Low, bar.Close, bar.Volume, bar.Ticks, bar.UpTicks, bar.DownTicks);
	}

	static int Sum<T>(IEnumerable<T> items, Func<T, int> value)
	{
		int sum = 0;
		foreach (T item in items)
			sum += value(item);
		return sum;
	}

	/// <summary>
	/// Copied to an array so Assert.Equal compares element by element.
	/// </summary>
	static float[] Floats(IFloatList list)
	{
		float[] values = new float[list.Length];
		for (int i = 0; i < values.Length; i++)
			values[i] = list.Item(i);
		return values;
	}

	static int[] Ints(IIntList list)
	{
		int[] values = new int[list.Length];
		for (int i = 0; i < values.Length; i++)
			values[i] = list.Item(i);
		return values;
	}
}
