/*
 * Tests the order path through the client and the stub server. Each test logs on, builds drafts
 * with Draft, turns order events into strings with Watch, and reads them in arrival order with
 * Take or Events.Next. Server.Tick moves the price so that limit, stop, OCO and linked orders
 * cross it, and the positions, balances and margins that follow are checked against numbers worked
 * from the data file. Orders sent with the extra true argument stay Sent until the broker calls
 * (AcceptOrder, AddFill, CancelFill, CompleteOrder, AcceptCommand, RejectCommand, RejectOrder)
 * move them on.
 */
using System;
using TELTEREN;
using TORLAFENError = TORLAFEN.API.TORLAFENError;
using OrderParts = TORLAFEN.API.OrderParts;
using TORLAFEN.Data;
using Xunit;

// Drafts, orders, fills, positions and balances; modify and cancel,
// OCO and linked orders, pit orders and the broker jobs. Prices from stubs/Server/data.xml:
// ESH7 last 6000, tick 0.25, size 50, commission 2.5 a lot, initial margin 12000; alice's ALICE-01
// holds 2 ESH7 at 5990 from yesterday, cash 100000 USD and 5000 EUR (EUR = 1.1 USD).
public class OrderTests : ServerTest
{
	/// <summary>
	/// Defaults to a market order with price 0; for example, Draft(client, "ALICE-01", "ESH7",
	/// OrderSide.Buy, 2) is a market buy of 2 ESH7.
	/// </summary>
	static IOrderDraft Draft(TORLAFENClient client, string account, string contract, OrderSide side, int quantity, OrderType type = OrderType.Market, double price = 0)
	{
		// The parameterless CreateDraft result is cast to IOrderDraft to reach the setters; the
		// overload that takes an order is used later for modify drafts.
		IOrderDraft draft = (IOrderDraft)client.CreateDraft();
		// Account and contract are looked up by name in this client's own lists, so the account
		// must be visible to this session.
		draft.Account = client.Accounts.Item(account);
		draft.Contract = client.Contracts.Item(contract);
		draft.Side = side;
		draft.Quantity = quantity;
		draft.Type = type;
		draft.Price = price;
		return draft;
	}

	// Order events as text, in the order they came: "confirmed" (temporary ID to server ID), "Sent>Working", "fill 2@6000" ...
	static Events<string> Watch(TORLAFENClient client)
	{
		Events<string> log = new Events<string>();
		// A negative old ID turning into a positive server ID logs just "confirmed"; any other
		// pair logs both IDs, so an unexpected renumbering fails the text comparisons.
		client.OnOrderConfirmed += (order, old) => log.Add(old < 0 && order.ID > 0 ? "confirmed" : "confirmed " + old + " as " + order.ID);
		client.OnOrderStateChanged += (order, old) => log.Add(old + ">" + order.CurrentState);
		// Inactive fills get " off", which is how a fill undone by CancelFill shows as "fill
		// 1@5998 off".
		client.OnOrderFilled += (order, fill) => log.Add("fill " + fill.Quantity + "@" + fill.Price + (fill.Active ? "" : " off"));
		// Logs command type and state, e.g. "Create Executed", "Modify Sent", "Cancel Failed".
		client.OnCommandUpdated += (order, command) => log.Add(command.Type + " " + command.State);
		return log;
	}

	/// <summary>
	/// Reads exactly count entries in order, so an extra or missing event in between shifts the
	/// array and fails the comparison.
	/// </summary>
	static string[] Take(Events<string> log, int count)
	{
		string[] items = new string[count];
		for (int i = 0; i < count; i++)
			items[i] = log.Next();
		return items;
	}

	[Fact]
	public void MarketBuyIsConfirmedFilledAndMovesPositionAndBalance()
	{
		TORLAFENClient client = Logon();
		Events<string> log = Watch(client);
		Events<string> account = new Events<string>();
		client.OnAvgPositionChanged += (a, p) => account.Add("avg " + p.Contract.Symbol + " " + p.Net.Volume);
		client.OnDetailedPositionChanged += (a, p) => account.Add("detailed " + p.Contract.Symbol);
		client.OnBalanceChanged += (a, c) => account.Add("balance " + c.Name);
		client.OnAccountSummaryChanged += (a, c) => account.Add("summary " + c.Name);
		client.OnPortfolioMarginChanged += a => account.Add("margin " + a.Name);
		IAccount alice = client.Accounts.Item("ALICE-01");
		IContract es = client.Contracts.Item("ESH7");

		IOrder order = client.SendOrder(Draft(client, "ALICE-01", "ESH7", OrderSide.Buy, 2));
		// A filled market order shows all five steps: confirmation, the create command executed,
		// Working, the fill at the last price 6000, then Completed.
		Assert.Equal(new[] { "confirmed", "Create Executed", "Sent>Working", "fill 2@6000", "Working>Completed" }, Take(log, 5));
		// The account events come in this fixed order; the net volume 4 is the 2 already held plus
		// the 2 bought.
		Assert.Equal(new[] { "avg ESH7 4", "detailed ESH7", "balance USD", "summary USD", "margin ALICE-01" }, Take(account, 5));

		Assert.True(order.ID > 0);
		Assert.NotNull(client.Orders.Item(order.ID));
		// Sent is the starting state and not a recorded transition, so States holds just Working
		// and Completed (the count of 2 is checked again after re-logon).
		Assert.Equal(new[] { OrderState.Working, OrderState.Completed }, new[] { order.States.GetByIndex(0).NewState, order.States.GetByIndex(1).NewState });
		// One version because the order was never modified; a modify adds a second one.
		Assert.Equal(1, order.Versions.Count);
		Assert.Equal(2, order.Versions.GetByIndex(0).Quantity);
		Assert.Equal(CommandState.Executed, order.Commands.CreateCommand.State);
		Assert.True(order.IsFilled);
		IFill fill = order.Fills.First;
		Assert.Equal(5, fill.Commission);						// 2 lots x 2.5
		Assert.Equal("ESH7", fill.Contract.Symbol);

		// prev 2 @ 5990 + 2 @ 6000: net 4 at 5995; two lots in the detailed positions
		IPosition position = alice.AvgPositions.Item(es);
		Assert.Equal(4, position.Net.Volume);
		// (2 x 5990 + 2 x 6000) / 4 = 5995.
		Assert.Equal(5995, position.Net.Price);
		Assert.Equal(2, position.Prev.Volume);
		Assert.Equal(2, position.Fills.Count);
		IPositionList lots = alice.DetailedPositions.Item(es);
		Assert.Equal(2, lots.Count);
		// Detailed lots keep their own prices, and the second lot points back to this order's
		// fill.
		Assert.Equal(5990, lots.Item(0).Net.Price);
		Assert.Equal(6000, lots.Item(1).Net.Price);
		Assert.Equal(fill.ID, lots.Item(1).Fills.Item(0).SourceFill.ID);

		// cash 100000 - 5 commission; all currencies in USD: 99995 + 5000 EUR x 1.1
		IBalance usd = alice.Balances.Item(client.Currencies.Item("USD"));
		Assert.Equal(99995, usd.Cash);
		Assert.Equal(0, usd.RealizedPnL);
		// 99995 + 5000 x 1.1 = 105495, compared to 6 decimal places because of the conversion.
		Assert.Equal(105495, alice.TotalBalance.Cash, 6);
		Assert.Equal(48000, usd.PortfolioMargin.InitialReq);		// 4 lots x 12000
		Assert.Equal(2.5, es.Commissions.First.Commissions);

		// open P/L against the current price: one tick up to 6000.25 gives (6000.25 - 5995) x 4 x 50
		client.Subscribe(es);
		Server.Tick();
		// Waits for the new quote to arrive before the P/L values that depend on it are read.
		Until(() => es.CurrentPrice != null && es.CurrentPrice.LastPrice == 6000.25, "the new price");
		Assert.Equal(1050, alice.AvgPositions.Item(es).OTE);
		Assert.Equal(1050, usd.OpenPnL);
		// Net liquidation value is cash plus open P/L: 99995 + 1050 = 101045.
		Assert.Equal(99995 + 1050, usd.NetLiq);

		// a second session of alice gets the order with its records at logon
		TORLAFENClient again = Logon();
		IOrder loaded = again.Orders.Item(order.ID);
		Assert.Equal(OrderState.Completed, loaded.CurrentState);
		Assert.Equal(6000, loaded.Fills.First.Price);
		Assert.Equal(2, loaded.States.Count);
		Assert.Equal(4, again.Accounts.Item("ALICE-01").AvgPositions.Item(again.Contracts.Item("ESH7")).Net.Volume);
	}

	[Fact]
	public void LimitAndStopOrdersWorkUntilThePriceCrossesThem()
	{
		TORLAFENClient client = Logon();
		Events<string> log = Watch(client);
		// Builds the draft from a pipe-separated Key=Value string; the next line checks that each
		// field was parsed.
		IOrderDraft draft = (IOrderDraft)client.CreateDraft("Account=ALICE-01|Contract=ESH7|Side=Sell|Quantity=3|Type=Limit|Price=6000.5|Comments=take profit");
		Assert.Equal("ALICE-01 Sell 3 ESH7 Limit 6000.5", draft.Account.Name + " " + draft.Side + " " + draft.Quantity + " " + draft.Contract.Symbol + " " + draft.Type + " " + draft.Price);
		// Setting trailing-stop data is what makes IsTrailingStop true on the sent order.
		draft.SetTSData(6000.5, 0.75);
		IOrder limit = client.SendOrder(draft);
		Assert.Equal(new[] { "confirmed", "Create Executed", "Sent>Working" }, Take(log, 3));
		Assert.Equal("take profit", limit.Comments);
		Assert.True(limit.IsTrailingStop);
		// Registered before the fills so that the later margins.Next can find the ALICE-01 change.
		Events<string> margins = new Events<string>();
		client.OnPortfolioMarginChanged += a => margins.Add(a.Name);
		TORLAFENClient bob = Logon("bob", "bob123");
		Events<string> bobs = Watch(bob);
		// The stop goes on SHARED-01, an account both users can see, so the second session gets
		// its events too.
		IOrder stop = client.SendOrder(Draft(client, "SHARED-01", "ESH7", OrderSide.Buy, 1, OrderType.Stop, 6000.25));
		// Takes the first state-change entry and passes over the confirmation and command entries.
		Assert.Equal("Sent>Working", log.Next(e => e.Contains(">")));
		Assert.Equal("None>Working", bobs.Next());		// bob shares SHARED-01: alice's order is new to him

		// 6000 -> 6000.25: the buy stop fills, the sell limit at 6000.5 still works; -> 6000.5: the limit fills
		Server.Tick();
		// At 6000.25 the buy stop at 6000.25 is reached, but the sell limit at 6000.5 is not.
		Assert.Equal(new[] { "fill 1@6000.25", "Working>Completed" }, Take(log, 2));
		Assert.Equal(OrderState.Working, limit.CurrentState);
		Assert.Equal(OrderState.Completed, stop.CurrentState);
		Assert.Equal("fill 1@6000.25", bobs.Next(e => e.StartsWith("fill")));
		Server.Tick();
		Assert.Equal(new[] { "fill 3@6000.5", "Working>Completed" }, Take(log, 2));
		Assert.Equal(2, client.Orders.Count);
		// Waits for ALICE-01's margin update so the position and balance reads below see the limit
		// fill.
		margins.Next(name => name == "ALICE-01");

		// selling 3 of the 2 held at 5990 closes them, (6000.5 - 5990) x 2 x 50 = 1050 realized, and opens
		// a short of 1 at 6000.5; cash 100000 + 1050 - 3 x 2.5
		IAccount alice = client.Accounts.Item("ALICE-01");
		IPosition position = alice.AvgPositions.Item(limit.Contract);
		Assert.Equal(-1, position.Net.Volume);
		Assert.Equal(6000.5, position.Net.Price);
		Assert.Equal(1050, position.Gain);
		IPositionList lots = alice.DetailedPositions.Item(limit.Contract);
		Assert.Equal(1, lots.Count);
		Assert.Equal(-1, lots.Item(0).Net.Volume);
		IBalance usd = alice.Balances.Item(client.Currencies.Item("USD"));
		Assert.Equal(1050, usd.RealizedPnL);
		// 100000 + 1050 - 7.5 = 101042.5.
		Assert.Equal(101042.5, usd.Cash);
		// Margin for the one short lot only; the stop's lot sits on SHARED-01, not on ALICE-01.
		Assert.Equal(12000, alice.TotalBalance.PortfolioMargin.InitialReq);
	}

	[Fact]
	public void FillInAEuroContractCountsInEurosAndInDollars()
	{
		TORLAFENClient client = Logon();
		Events<string> changes = new Events<string>();
		client.OnBalanceChanged += (a, c) => changes.Add(a.Name + " " + c.Name);
		client.OnPortfolioMarginChanged += a => changes.Add("margin");
		IAccount alice = client.Accounts.Item("ALICE-01");
		IOrder order = client.SendOrder(Draft(client, "ALICE-01", "FDAXH7", OrderSide.Buy, 1));
		// A fill in a euro contract changes only the EUR balance, then the margin.
		Assert.Equal(new[] { "ALICE-01 EUR", "margin" }, Take(changes, 2));

		// FDAX: 20000, commission 2 EUR, margin 30000 EUR a lot; EUR = 1.1 USD
		ICurrency eur = client.Currencies.Item("EUR");
		IBalance balance = alice.Balances.Item(eur);
		// 5000 - 2 = 4998.
		Assert.Equal(4998, balance.Cash);
		Assert.Equal(30000, balance.InitialMargin, 6);
		IPosition position = alice.AvgPositions.Item(order.Contract);
		// The position's margin in USD is 30000 EUR x 1.1 = 33000; the Currency-prefixed values
		// stay in EUR.
		Assert.Equal(33000, position.InitialMargin, 6);
		Assert.Equal(30000, position.CurrencyInitialMargin, 6);
		// commissions of 2 EUR paid and 2 to close come off the gain in euros
		Assert.Equal(position.CurrencyOTE - 4, position.CurrencyNetGain, 6);
		Assert.Equal(position.CurrencyNetGain * 1.1, position.NetGain, 6);
		// all in USD: cash 100000 + 4998 x 1.1; margin 2 ESH7 x 12000 + 30000 x 1.1
		Assert.Equal(105497.8, alice.TotalBalance.Cash, 6);
		Assert.Equal(24000 + 33000, alice.TotalBalance.InitialMargin, 6);
		// Portfolio margin matches the summed initial margin, 57000.
		Assert.Equal(57000, alice.TotalBalance.PortfolioMargin.InitialReq, 6);
	}

	[Fact]
	public void OrderOnAnAccountTheUserMayNotUseEndsRejected()
	{
		TORLAFENClient alice = Logon();
		TORLAFENClient bob = Logon("bob", "bob123");
		Events<string> log = Watch(alice);
		IOrderDraft draft = Draft(alice, "ALICE-01", "ESH7", OrderSide.Buy, 1);
		// The account object comes from the other user's session, so alice's client sends an order
		// on BOB-01; the server lets the create command fail and rejects the order.
		draft.Account = bob.Accounts.Item("BOB-01");
		IOrder order = alice.SendOrder(draft);
		Assert.Equal(new[] { "confirmed", "Create Failed", "Sent>Rejected" }, Take(log, 3));
		Assert.Equal(OrderState.Rejected, order.CurrentState);
		Assert.Equal("account not allowed", order.States.Last.Comments);
		Assert.Equal(0, order.Fills.Count);
		// The rejected order leaves the position at the 2 lots held from the data file.
		Assert.Equal(2, alice.Accounts.Item("ALICE-01").AvgPositions.Item(alice.Contracts.Item("ESH7")).Net.Volume);
	}

	[Fact]
	public void DraftsWithInvalidPartsAreRefusedAndNotSent()
	{
		TORLAFENClient client = Logon();
		IOrderDraft empty = (IOrderDraft)client.CreateDraft();
		// A new draft has no account, contract or quantity, and exactly these three parts are
		// flagged.
		Assert.Equal(OrderParts.Account | OrderParts.Contract | OrderParts.Quantity, empty.GetInvalidParts());
		// SendOrder refuses invalid drafts with a TORLAFENError whose message lists the bad parts
		// separated by commas.
		TORLAFENError error = Assert.Throws<TORLAFENError>(() => client.SendOrder(empty));
		Assert.Contains("Account, Contract, Quantity", error.Message);

		IOrderDraft noPrice = Draft(client, "ALICE-01", "ESH7", OrderSide.Buy, 1, OrderType.StopLimit, 6001);
		// A stop-limit with only Price set is missing its second price.
		Assert.Equal(OrderParts.Price2, noPrice.GetInvalidParts());
		Assert.Throws<TORLAFENError>(() => client.SendOrder(noPrice));
		IOrderDraft zero = Draft(client, "ALICE-01", "ESH7", OrderSide.Buy, 0);
		Assert.Equal(OrderParts.Quantity, zero.GetInvalidParts());
		// OCO and linked sends are refused as a whole when any draft is invalid; the count of 0
		// below shows even the valid first draft was not sent.
		Assert.Throws<TORLAFENError>(() => client.SendOCOOrders(Draft(client, "ALICE-01", "ESH7", OrderSide.Buy, 1), zero));
		Assert.Throws<TORLAFENError>(() => client.SendLinkedOrders(Draft(client, "ALICE-01", "ESH7", OrderSide.Buy, 1), zero));
		Assert.Equal(0, client.Orders.Count);
	}

	[Fact]
	public void CurrencyRatesFromTheServerGiveCurrencyPrices()
	{
		// A client not yet connected, so the handler is in place before the rates arrive during
		// Connect.
		TORLAFENClient client = NewClient();
		Events<string> prices = new Events<string>();
		client.OnCurrencyPriceChanged += (currency, price) => prices.Add(currency.Name + " " + price.LastPrice);
		client.Connect("127.0.0.1", Server.Port, "alice", "alice123", false);
		Assert.Equal("EUR 1.1", prices.Next(p => p.StartsWith("EUR")));
		Assert.Equal(1.1, client.Currencies.Item("EUR").CurrentPrice);
	}

	[Fact]
	public void WorkingOrderIsModifiedThenCancelled()
	{
		TORLAFENClient client = Logon();
		Events<string> log = Watch(client);
		// A buy limit at 5999, below the last price of 6000, works without filling.
		IOrder order = client.SendOrder(Draft(client, "ALICE-01", "ESH7", OrderSide.Buy, 1, OrderType.Limit, 5999));
		Assert.Equal("Sent>Working", log.Next(e => e.Contains(">")));
		IModifyOrderDraft draft = client.CreateDraft(order);
		// A modify draft starts from the order's current values.
		Assert.Equal(5999, draft.Price);
		draft.Quantity = 3;
		draft.Price = 5999.5;
		client.ModifyOrder(draft);
		Assert.Equal("Modify Executed", log.Next());
		// Quantity and price change only once the modify command is executed, and the order gains
		// a second version.
		Assert.Equal(3, order.Quantity);
		Assert.Equal(5999.5, order.Price);
		Assert.Equal(2, order.Versions.Count);
		Assert.Equal(3, order.Commands.Last.Version.Quantity);

		client.CancelOrder(order);
		Assert.Equal(new[] { "Cancel Executed", "Working>Cancelled" }, Take(log, 2));
		Assert.True(order.IsFinalState);
		// After the cancel is executed, no command is left pending.
		Assert.Null(order.Commands.Pending);
	}

	[Fact]
	public void ModifyAfterFillAndCancelAfterCancelAreRefused()
	{
		TORLAFENClient client = Logon();
		Events<string> log = Watch(client);
		IOrder order = client.SendOrder(Draft(client, "ALICE-01", "ESH7", OrderSide.Sell, 1, OrderType.Limit, 6001));
		Assert.Equal("Sent>Working", log.Next(e => e.Contains(">")));
		// a sell limit moved down to 6000 crosses the last price and fills there
		IModifyOrderDraft draft = client.CreateDraft(order);
		draft.Price = 6000;
		client.ModifyOrder(draft);
		// Lowering the sell limit to the last price fills it at once, right after the modify is
		// executed.
		Assert.Equal(new[] { "Modify Executed", "fill 1@6000", "Working>Completed" }, Take(log, 3));
		draft = client.CreateDraft(order);
		draft.Quantity = 5;
		client.ModifyOrder(draft);
		// Modifying a completed order fails with a comment and leaves quantity and state as they
		// were.
		Assert.Equal("Modify Failed", log.Next());
		Assert.Equal("order is not active", order.Commands.Last.ResultComments);
		Assert.Equal(1, order.Quantity);
		Assert.Equal(OrderState.Completed, order.CurrentState);

		IOrder other = client.SendOrder(Draft(client, "ALICE-01", "ESH7", OrderSide.Buy, 1, OrderType.Limit, 5999));
		Assert.Equal("Sent>Working", log.Next(e => e.Contains(">")));
		client.CancelOrder(other);
		Assert.Equal(new[] { "Cancel Executed", "Working>Cancelled" }, Take(log, 2));
		client.CancelOrder(other);
		// A second cancel fails and adds no state: the two are still Working and Cancelled.
		Assert.Equal("Cancel Failed", log.Next());
		Assert.Equal(OrderState.Cancelled, other.CurrentState);
		Assert.Equal(2, other.States.Count);
	}

	[Fact]
	public void OneFillInAnOcoRingCancelsTheOthers()
	{
		TORLAFENClient client = Logon();
		Events<string> log = Watch(client);
		// Three drafts in one OCO group; each order's OCO points to the next, and the last points
		// back to the first.
		IOrder[] ring = client.SendOCOOrders(new[] {
			Draft(client, "ALICE-01", "ESH7", OrderSide.Buy, 1, OrderType.Limit, 5999),
			Draft(client, "ALICE-01", "ESH7", OrderSide.Sell, 1, OrderType.Limit, 6000.25),
			Draft(client, "ALICE-01", "ESH7", OrderSide.Buy, 1, OrderType.Stop, 6001) });
		Until(() => Array.TrueForAll(ring, o => o.CurrentState == OrderState.Working), "three working orders");
		Assert.Equal(ring[1].ID, ring[0].OCO.ID);
		Assert.Equal(ring[0].ID, ring[2].OCO.ID);

		// 6000.25: the sell limit fills, the buy limit and the buy stop are cancelled
		Server.Tick();
		Assert.Equal("fill 1@6000.25", log.Next(e => e.StartsWith("fill")));
		Until(() => ring[0].CurrentState == OrderState.Cancelled && ring[2].CurrentState == OrderState.Cancelled, "the others cancelled");
		Assert.Equal(OrderState.Completed, ring[1].CurrentState);
		Assert.Equal("OCO", ring[2].States.Last.Comments);

		// The two-draft overload: the market order fills at once, and this cancels its limit
		// partner.
		IOrder[] pair = client.SendOCOOrders(Draft(client, "ALICE-01", "ESH7", OrderSide.Buy, 1), Draft(client, "ALICE-01", "ESH7", OrderSide.Sell, 1, OrderType.Limit, 6001));
		Until(() => pair[1].CurrentState == OrderState.Cancelled, "the pair's limit cancelled by its market order");
		Assert.Equal(OrderState.Completed, pair[0].CurrentState);
	}

	[Fact]
	public void LinkedOrdersWaitForTheirMainOrder()
	{
		TORLAFENClient client = Logon();
		// The first draft is the main order and the others are linked; the linked ones are Held
		// until the main one fills.
		IOrder[] orders = client.SendLinkedOrders(Draft(client, "ALICE-01", "ESH7", OrderSide.Buy, 1, OrderType.Stop, 6000.25),
			Draft(client, "ALICE-01", "ESH7", OrderSide.Sell, 1, OrderType.Limit, 6000.5), Draft(client, "ALICE-01", "ESH7", OrderSide.Sell, 1, OrderType.Stop, 5999));
		Until(() => orders[2].CurrentState == OrderState.Held, "the linked orders held");
		Assert.Equal(OrderState.Working, orders[0].CurrentState);
		Assert.Equal(OrderState.Held, orders[1].CurrentState);
		// Each linked order's Parent is the main order, and the main order's Linked is the first
		// linked one.
		Assert.Equal(orders[0].ID, orders[2].Parent.ID);
		Assert.Equal(orders[1].ID, orders[0].Linked.ID);

		// 6000.25: the main buy stop fills and both linked orders work; 6000.5: the sell limit fills
		Server.Tick();
		// The tick to 6000.25 fills the main buy stop and releases both linked orders.
		Until(() => orders[1].CurrentState == OrderState.Working && orders[2].CurrentState == OrderState.Working, "the linked orders working");
		Server.Tick();
		Until(() => orders[1].CurrentState == OrderState.Completed, "the linked limit filled");
		Assert.Equal(6000.5, orders[1].Fills.First.Price);
		// The sell stop at 5999 keeps working after the linked limit fills, since linked orders do
		// not cancel one another.
		Assert.Equal(OrderState.Working, orders[2].CurrentState);

		// a main order cancelled cancels its linked orders
		IOrder[] other = client.SendLinkedOrders(Draft(client, "ALICE-01", "ESH7", OrderSide.Buy, 1, OrderType.Limit, 5990), new[] { Draft(client, "ALICE-01", "ESH7", OrderSide.Sell, 1) });
		Until(() => other[1].CurrentState == OrderState.Held, "the linked order held");
		client.CancelOrder(other[0]);
		Until(() => other[1].CurrentState == OrderState.Cancelled, "the linked order cancelled");
		Assert.Equal(0, other[1].Fills.Count);
	}

	[Fact]
	public void BrokerAcceptsFillsAndCompletesAPitOrder()
	{
		TORLAFENClient client = Logon();
		Events<string> log = Watch(client);
		Events<string> margins = new Events<string>();
		client.OnPortfolioMarginChanged += a => margins.Add(a.Name);
		// The extra true argument makes a pit order, which stays Sent after its create command
		// until the broker accepts it.
		IOrder order = client.SendOrder(Draft(client, "ALICE-01", "ESH7", OrderSide.Buy, 2), true);
		Assert.Equal(new[] { "confirmed", "Create Executed" }, Take(log, 2));
		Assert.Equal(OrderState.Sent, order.CurrentState);
		client.AcceptOrder(order);
		Assert.Equal("Sent>Accepted", log.Next());
		client.AddFill(order, 1, 5998, "floor");
		Assert.Equal("fill 1@5998", log.Next());
		client.AddFill(order, 1, 6002, "floor");
		Assert.Equal("fill 1@6002", log.Next());
		// One margin event per fill is consumed, so that the next margins.Next waits for the one
		// caused by CancelFill.
		margins.Next();
		margins.Next();
		IAccount alice = client.Accounts.Item("ALICE-01");
		IPosition position = alice.AvgPositions.Item(order.Contract);
		Assert.Equal(4, position.Net.Volume);
		Assert.Equal(5995, position.Net.Price);		// (2 x 5990 + 5998 + 6002) / 4

		// the first fill cancelled: 2 @ 5990 + 1 @ 6002 = 3 at 5994; one commission of 2.5 left
		client.CancelFill(order.Fills.First);
		Assert.Equal("fill 1@5998 off", log.Next());
		margins.Next();
		position = alice.AvgPositions.Item(order.Contract);
		Assert.Equal(3, position.Net.Volume);
		Assert.Equal(5994, position.Net.Price);
		// 100000 - 2.5: only the commission of the remaining single lot is charged.
		Assert.Equal(99997.5, alice.Balances.Item(client.Currencies.Item("USD")).Cash);
		// The cancelled fill no longer counts, so one lot remains filled.
		Assert.Equal(1, order.Fills.TotalQuantity);
		client.CompleteOrder(order, "done");
		Assert.Equal("Accepted>Completed", log.Next());
		Assert.Equal("done", order.States.Last.Comments);
	}

	[Fact]
	public void BrokerAcceptsOrRejectsTheTradersCommandsOnPitOrders()
	{
		TORLAFENClient client = Logon();
		Events<string> log = Watch(client);
		IOrder order = client.SendOrder(Draft(client, "ALICE-01", "ESH7", OrderSide.Buy, 2, OrderType.Limit, 5999), true);
		Assert.Equal("Create Executed", log.Next(e => e.StartsWith("Create")));
		client.AcceptOrder(order);
		Assert.Equal("Sent>Accepted", log.Next());

		client.CancelOrder(order);
		// A cancel of a pit order stays Sent until the broker answers; a rejected cancel leaves
		// the order Accepted.
		Assert.Equal("Cancel Sent", log.Next());
		client.RejectCommand(order.Commands.Pending, "too late");
		Assert.Equal("Cancel Failed", log.Next());
		Assert.Equal("too late", order.Commands.Last.ResultComments);
		Assert.Equal(OrderState.Accepted, order.CurrentState);

		IModifyOrderDraft draft = client.CreateDraft(order);
		draft.Quantity = 5;
		client.ModifyOrder(draft);
		Assert.Equal("Modify Sent", log.Next());
		// The modify is pending, so the quantity stays 2 until the broker accepts the command.
		Assert.Equal(2, order.Quantity);
		client.AcceptCommand(order.Commands.Pending);
		Assert.Equal("Modify Executed", log.Next());
		Assert.Equal(5, order.Quantity);

		client.CancelOrder(order);
		Assert.Equal("Cancel Sent", log.Next());
		client.AcceptCommand(order.Commands.Pending);
		Assert.Equal(new[] { "Cancel Executed", "Accepted>Cancelled" }, Take(log, 2));

		IOrder refused = client.SendOrder(Draft(client, "ALICE-01", "ESH7", OrderSide.Sell, 1), true);
		Assert.Equal("Create Executed", log.Next(e => e.StartsWith("Create")));
		// The broker can refuse a pit order that is still Sent, and its comment goes on the
		// Rejected state.
		client.RejectOrder(refused, "no liquidity");
		Assert.Equal("Sent>Rejected", log.Next());
		Assert.Equal("no liquidity", refused.States.Last.Comments);
	}
}
