using System;
using System.Collections.Generic;
using TELTEREN;
using TORLAFEN.Data;
using Xunit;

// Jobs 12 to 17: live prices, depth of market, ticks, bars, daily history, histogram, deal quotes.
// Prices are frozen: the last stored trade of each contract is its data-file price (the wave's phase 0),
// and each Server.Tick() moves the wave one step: +1 tick of TickSize for the first four steps, with
// volume phase % 10 + 1.
public class MarketDataTests : ServerTest
{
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
		Assert.Equal(Tuple.Create("ESH7", 6000.0, 1), prices.Next());
		Assert.Equal(Tuple.Create("ESH7", 6000.0), trades.Next());
		// bid and ask one tick (0.25) around the last, sizes 10
		IPrice price0 = es.CurrentPrice;
		Assert.Equal(5999.75, price0.BidPrice);
		Assert.Equal(6000.25, price0.AskPrice);
		Assert.Equal(10, price0.AskVol);

		Server.Tick();
		Assert.Equal(Tuple.Create("ESH7", 6000.25, 2), prices.Next());
		Assert.Equal(Tuple.Create("ESH7", 6000.25), trades.Next());
		Assert.Equal(6000.5, es.CurrentPrice.AskPrice);
		Assert.True(es.CurrentPrice.HighPrice >= 6000.25);

		// after Unsubscribe only CLG7 (72.5 + 0.01 a step) speaks: no ESH7 before its quotes
		client.Unsubscribe(es);
		client.Subscribe(client.Contracts.Item("CLG7"));
		Assert.Equal(Tuple.Create("CLG7", 72.51, 2), prices.Next());
		Server.Tick();
		Assert.Equal(Tuple.Create("CLG7", 72.52, 3), prices.Next());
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
		quotes.Next();
		client.SubscribeDOM(es);
		IDOM dom = doms.Next();
		// five levels a side, a tick apart from the quote's bid and ask, sizes 10, 20, ... 50
		Assert.Equal(5, dom.BidLevels.Length);
		Assert.Equal(5, dom.AskSizes.Length);
		Assert.Equal(es.CurrentPrice.BidPrice, dom.BidLevels.Item(0));
		Assert.Equal(es.CurrentPrice.AskPrice, dom.AskLevels.Item(0));
		Assert.Equal(5998.75, dom.BidLevels.Item(4));
		Assert.Equal(6001.25, dom.AskLevels.Item(4));
		Assert.Equal(10, dom.BidSizes.Item(0));
		Assert.Equal(50, dom.AskSizes.Item(4));

		Server.Tick();
		Assert.Equal(6000.25, quotes.Next());
		dom = doms.Next();
		Assert.Equal(6000.0, dom.BidLevels.Item(0));
		Assert.Equal(6000.5, es.DOM.AskLevels.Item(0));

		// UnsubscribeDOM: two more steps bring quotes and no DOM
		Events<bool> answered = new Events<bool>();
		client.OnQuoteDetailsChanged += contract => answered.Add(true);
		client.UnsubscribeDOM(es);
		client.RequestQuoteDetails(es);
		answered.Next();
		Server.Tick();
		Server.Tick();
		Assert.Equal(6000.5, quotes.Next());
		Assert.Equal(6000.75, quotes.Next());
		Assert.Equal(0, doms.Count);
		Assert.Equal(6000.5, es.DOM.AskLevels.Item(0));
	}
}
