/*
 * Tests of four server-backed features: chat and news between alice and bob, allocation blocks
 * that split an order over accounts, the margin calculator, and OSM algorithmic orders and custom
 * compound orders. A request goes out from one session, and its events are read from the same
 * session's or another session's Events collectors. The tests then check the lists the client
 * keeps, such as Chat, News, AllocationBlocks and positions. Where such an update lands after the
 * event, Until polls a labelled condition instead. The aliases name the API's error and compound
 * types for the asserts.
 */
using System;
using TELTEREN;
using TORLAFEN.Data;
using Xunit;
using TORLAFENError = TORLAFEN.API.TORLAFENError;
using CompoundError = TORLAFEN.API.CustomCompoundError;
using CompoundOrderType = TORLAFEN.API.CustomCompoundOrderType;

// Chat and news between two users, their refusals, and the messages of the day at logon.
public class MessagingTests : ServerTest
{
	[Fact]
	public void ChatGoesToTheUserAndTheTrader()
	{
		TORLAFENClient alice = Logon();
		TORLAFENClient bob = Logon("bob", "bob123");
		Events<string> atBob = new Events<string>();
		Events<string> atAlice = new Events<string>();
		// Each handler joins sender and text into one string, so one assert compares both.
		bob.OnUserMessage += (user, text) => atBob.Add(user.Name + ": " + text);
		alice.OnUserMessage += (user, text) => atAlice.Add(user.Name + ": " + text);

		// A message can be addressed to an IUser or, as bob does next, to an ITrader; both reach
		// the other session.
		alice.SendMessage(alice.Users.Item("bob"), "hello bob");
		Assert.Equal("alice: hello bob", atBob.Next());
		bob.SendMessage(bob.Traders.Item("alice"), "hello alice");
		Assert.Equal("bob: hello alice", atAlice.Next());

		// Chat entries are added after the message events, so the test polls until both chats hold
		// the sent and the received message.
		Until(() => alice.Chat.Count == 2 && bob.Chat.Count == 2, "both chats");
		// In a chat entry User is the other party: for the sent entry that is the receiver bob,
		// for the received one the sender bob.
		IChatMessage sent = alice.Chat.Item(0), received = alice.Chat.Item(1);
		Assert.False(sent.Incoming);
		Assert.Equal("bob", sent.User.Name);
		Assert.Equal("hello bob", sent.Message);
		Assert.True(received.Incoming);
		Assert.Equal("bob", received.User.Name);
		// bob's first entry is alice's message, so it is incoming on his side.
		Assert.True(bob.Chat.Item(0).Incoming);
	}

	[Fact]
	public void NewsGoesToTheReadersOfTheChannel()
	{
		TORLAFENClient alice = Logon();
		TORLAFENClient bob = Logon("bob", "bob123");
		Events<string> atBob = new Events<string>();
		Events<string> atAlice = new Events<string>();
		bob.OnNewsMessage += (channel, text) => atBob.Add(channel + ": " + text);
		alice.OnNewsMessage += (channel, text) => atAlice.Add(channel + ": " + text);

		// alice writes 1 and 3, bob reads 1 and 2 only: Desk (3) reaches alice alone, General (1) both
		alice.SendNewsMessage(alice.Channels.Item("Desk"), "desk only");
		// Desk is sent first, so alice's collector has it before the General message.
		alice.SendNewsMessage(alice.Channels.Item("General"), "to all");
		Assert.Equal("Desk: desk only", atAlice.Next());
		Assert.Equal("General: to all", atAlice.Next());
		Assert.Equal("General: to all", atBob.Next());
		// bob's News holds only what reached him: the General message.
		Assert.Equal(1, bob.News.Count);
		Assert.Equal("General", bob.News.Item(0).Channel);
		// alice reads both channels she wrote to, so both messages are in her News.
		Assert.Equal(2, alice.News.Count);
	}

	[Fact]
	public void RefusedMessagesComeBackAsErrors()
	{
		TORLAFENClient alice = Logon();
		Events<string> errors = new Events<string>();
		alice.OnError += ex => errors.Add(ex.Message);

		// bob is not logged on
		alice.SendMessage(alice.Users.Item("bob"), "are you there?");
		// The refusal comes back through OnError with a message naming the reason, and nothing is
		// added to Chat.
		Assert.Contains("bob is not connected", errors.Next());
		Assert.Equal(0, alice.Chat.Count);

		// alice reads Market News (2) but may write only 1 and 3
		alice.SendNewsMessage(alice.Channels.Item("Market News"), "not allowed");
		Assert.Contains("no write access", errors.Next());
		// A refused news message is not added to the sender's News either.
		Assert.Equal(0, alice.News.Count);
	}

	[Fact]
	public void TheDaysMessagesArriveAtLogon()
	{
		TORLAFENClient alice = Logon();
		TORLAFENClient bob = Logon("bob", "bob123");
		Events<string> atBob = new Events<string>();
		bob.OnNewsMessage += (channel, text) => atBob.Add(text);
		bob.OnUserMessage += (user, text) => atBob.Add(text);
		alice.SendNewsMessage(alice.Channels.Item("Desk"), "desk only");
		alice.SendNewsMessage(alice.Channels.Item("General"), "to all");
		alice.SendMessage(alice.Users.Item("bob"), "hello bob");
		// bob does not read Desk, so the first item his collector gets is the General message,
		// then the chat.
		Assert.Equal("to all", atBob.Next());
		Assert.Equal("hello bob", atBob.Next());

		// a second session of bob gets the chat and only the news of the channels bob reads
		TORLAFENClient again = Logon("bob", "bob123");
		// The new session's lists are filled at logon: the one chat from alice and the General
		// message, without the Desk one.
		Assert.Equal(1, again.Chat.Count);
		Assert.Equal("hello bob", again.Chat.Item(0).Message);
		Assert.True(again.Chat.Item(0).Incoming);
		Assert.Equal("alice", again.Chat.Item(0).User.Name);
		Assert.Equal(1, again.News.Count);
		Assert.Equal("to all", again.News.Item(0).Message);

		// a reconnect brings them again, in place of those already there
		Events<bool> logon = new Events<bool>();
		bob.OnLoginComplete += () => logon.Add(true);
		// After Reconnect logs bob on again, the counts are still 1, so the messages brought at
		// logon replace the entries already held rather than adding to them.
		bob.Reconnect();
		logon.Next();
		Assert.Equal(1, bob.Chat.Count);
		Assert.Equal(1, bob.News.Count);
	}
}

// Allocation blocks stored per user, their validation, and an order on a block split by lots.
public class AllocationBlockTests : ServerTest
{
	[Fact]
	public void SubmittedBlocksComeBackAndArriveAtLogon()
	{
		TORLAFENClient alice = Logon();
		Assert.Equal(0, alice.AllocationBlocks.Count);
		Events<IAllocationBlockList> changed = new Events<IAllocationBlockList>();
		alice.OnAllocationBlocksChanged += list => changed.Add(list);

		// A list built on the client; nothing reaches the server until SubmitAllocationBlocks.
		AllocationBlockList blocks = new AllocationBlockList();
		IAllocationBlock block = blocks.Add("Split", AllocationRule.Percent);
		block.Add(alice.Accounts.Item("ALICE-01"), 2);
		// Inserting at 0 puts SHARED-01 ahead of ALICE-01, the order the server's answer keeps.
		block.Insert(0, alice.Accounts.Item("SHARED-01"), 1);
		// Set renames the block and changes its rule; afterwards the list finds it only by the new
		// name.
		block.Set("Two to one", AllocationRule.Lots);
		Assert.Equal(AllocationRule.Lots, blocks.Item("Two to one").Rule);
		Assert.Null(blocks.Item("Split"));
		// Validation sets Valid on the blocks and their items; SendOrder refuses an order on an
		// invalid block, as the next test shows.
		alice.ValidateAllocationBlock(blocks);
		Assert.True(block.Valid);
		alice.SubmitAllocationBlocks(blocks);

		// The server answers with the stored list; the block keeps its items' order and lots, for
		// a total of 1 + 2 = 3.
		IAllocationBlock back = changed.Next().Item("Two to one");
		Assert.Equal(AllocationRule.Lots, back.Rule);
		Assert.Equal(3, back.TotalLots);
		Assert.Equal("SHARED-01", back.Items.GetByIndex(0).Name);
		Assert.Equal(1, back.Items.GetByIndex(0).Lots);
		Assert.Equal("ALICE-01", back.Items.GetByIndex(1).Name);
		// Index gives an item's position in the block.
		Assert.Equal(1, back.Items.GetByIndex(1).Index);
		Assert.NotNull(alice.AllocationBlocks.Item("Two to one"));

		// stored for alice only: her next session gets it at logon, bob's does not
		IAllocationBlock stored = Logon().AllocationBlocks.Item("Two to one");
		Assert.Equal(3, stored.TotalLots);
		Assert.Equal("ALICE-01", stored.Items.GetByIndex(1).Account.Name);
		Assert.Equal(0, Logon("bob", "bob123").AllocationBlocks.Count);
	}

	[Fact]
	public void BadItemsAreInvalidAndUnknownAccountsDropped()
	{
		TORLAFENClient alice = Logon();
		TORLAFENClient bob = Logon("bob", "bob123");
		AllocationBlockList blocks = new AllocationBlockList();
		IAllocationBlock good = blocks.Add("Good", AllocationRule.Lots);
		good.Add(alice.Accounts.Item("ALICE-01"), 1);
		IAllocationBlock zero = blocks.Add("Zero", AllocationRule.Lots);
		zero.Add(alice.Accounts.Item("ALICE-01"), 1);
		// An item with 0 lots is invalid, and it makes its whole block invalid while the block's
		// other item stays valid.
		IAllocationBlockItem none = zero.Add(alice.Accounts.Item("SHARED-01"), 0);
		IAllocationBlock foreign = blocks.Add("Foreign", AllocationRule.Lots);
		foreign.Add(alice.Accounts.Item("ALICE-01"), 1);
		// BOB-01 belongs to bob and alice may not use it, so this item and its block are invalid.
		IAllocationBlockItem bobs = foreign.Add(bob.Accounts.Item("BOB-01"), 1);
		// A block with no items is invalid too.
		IAllocationBlock empty = blocks.Add("Empty", AllocationRule.Lots);
		alice.ValidateAllocationBlock(blocks);
		Assert.True(good.Valid);
		Assert.True(zero.Items.GetByIndex(0).Valid);
		Assert.False(none.Valid);
		Assert.False(zero.Valid);
		Assert.False(bobs.Valid);
		Assert.False(foreign.Valid);
		Assert.False(empty.Valid);
		IOrderDraft draft = (IOrderDraft)alice.CreateDraft();
		draft.AllocationBlock = zero;
		draft.Contract = alice.Contracts.Item("ESH7");
		draft.Quantity = 1;
		// The draft's only invalid part is the allocation block, because zero is not Valid, and
		// SendOrder throws TORLAFENError for such a draft.
		Assert.Equal(TORLAFEN.API.OrderParts.AllocationBlock, draft.GetInvalidParts());
		Assert.Throws<TORLAFENError>(() => alice.SendOrder(draft));

		// the server keeps the blocks but drops the item of BOB-01, an account alice may not use
		Events<IAllocationBlockList> changed = new Events<IAllocationBlockList>();
		alice.OnAllocationBlocksChanged += list => changed.Add(list);
		alice.SubmitAllocationBlocks(blocks);
		IAllocationBlockList back = changed.Next();
		// All four blocks are stored, the invalid ones as well; only the foreign item is removed,
		// so Foreign keeps its ALICE-01 item as First.
		Assert.Equal(4, back.Count);
		Assert.Equal(1, back.Item("Foreign").Items.Count);
		Assert.Equal("ALICE-01", back.Item("Foreign").Items.First.Name);
	}

	[Fact]
	public void AnOrderOnABlockIsSplitByLots()
	{
		TORLAFENClient alice = Logon();
		AllocationBlockList blocks = new AllocationBlockList();
		IAllocationBlock block = blocks.Add("Two to one", AllocationRule.Lots);
		block.Add(alice.Accounts.Item("ALICE-01"), 2);
		block.Add(alice.Accounts.Item("SHARED-01"), 1);
		Events<IOrder> filled = new Events<IOrder>();
		// The handler records the order of each fill; three fill events are read before the split
		// is checked.
		alice.OnOrderFilled += (order, fill) => filled.Add(order);

		IOrderDraft draft = (IOrderDraft)alice.CreateDraft();
		draft.AllocationBlock = block;
		draft.Contract = alice.Contracts.Item("ESH7");
		draft.Side = OrderSide.Buy;
		draft.Quantity = 4;
		draft.Type = OrderType.Market;
		IOrder root = alice.SendOrder(draft);
		// 4 lots by weights 2:1 = 2 and 1, the remaining lot to the first account: 3 and 1, all at 6000
		for (int i = 0; i < 3; i++)
			filled.Next();
		// ABChildren may still be null or short when the fills arrive, so the test polls for the
		// two children, one for each account of the block.
		Until(() => root.ABChildren != null && root.ABChildren.Count == 2, "the block's children");
		IAccount mine = alice.Accounts.Item("ALICE-01"), shared = alice.Accounts.Item("SHARED-01");
		IContract es = alice.Contracts.Item("ESH7");
		// Positions update after the fills, so the test waits until SHARED-01 has one in ESH7 and
		// ALICE-01's net reaches 2 held + 3 bought = 5.
		Until(() => shared.AvgPositions.Item(es) != null && mine.AvgPositions.Item(es).Net.Volume == 5, "the positions");
		// ALICE-01 held 2 at 5990 (data file): 5 at (2 x 5990 + 3 x 6000) / 5 = 5996
		Assert.Equal(5996, mine.AvgPositions.Item(es).Net.Price, 6);
		Assert.Equal(1, shared.AvgPositions.Item(es).Net.Volume);

		// TotalLots is the sum of the item lots, 2 + 1 = 3, not the order quantity.
		Assert.Equal(3, block.TotalLots);
		IABAggregatedPosition total = block.AvgPositions.Item(es);
		Assert.Equal(6, total.Quantity);
		// The block's aggregate joins 5 at 5996 and 1 at 6000: 6 lots at (29980 + 6000) / 6 ≈
		// 5996.67.
		Assert.Equal((5 * 5996 + 6000) / 6.0, total.Price, 6);
		// open lots: 2 at 5990 and 3 at 6000 on ALICE-01, 1 at 6000 on SHARED-01
		Assert.Equal(3, block.DetailedPositions.Item(es).Count);
		// cash: 100000 + 250000 at the start, 2.5 commission per lot of ES
		Assert.Equal(350000 - 4 * 2.5, block.Balances.Item(alice.Currencies.Item("USD")).Cash, 6);
	}
}

// The margin calculator computed from the margin data, positions and hypothetical ones.
public class MarginTests : ServerTest
{
	/// <summary>
	/// A request for one account of the client; the helpers below add positions and orders to it.
	/// </summary>
	static MarginCalculatorRequest Request(TORLAFENClient client, string account)
	{
		return new MarginCalculatorRequest { Account = client.Accounts.Item(account) };
	}

	/// <summary>
	/// MinHypoNet and MaxHypoNet bound a hypothetical net position, and the calculation counts the
	/// end with the larger size, as the second test shows.
	/// </summary>
	static void AddPosition(IMarginCalculatorRequest request, IContract contract, int min, int max)
	{
		request.Positions.Add(new HypoPosition { Contract = contract, MinHypoNet = min, MaxHypoNet = max });
	}

	/// <summary>
	/// A hypothetical order is applied on top of the account's held net position.
	/// </summary>
	static void AddOrder(IMarginCalculatorRequest request, IContract contract, OrderSide side, int qty)
	{
		request.Orders.Add(new HypoOrder { Contract = contract, Side = side, Qty = qty });
	}

	[Fact]
	public void MarginOfPositionsAndHypotheticalOnes()
	{
		TORLAFENClient alice = Logon();
		Events<IMarginCalculatorResponse> done = new Events<IMarginCalculatorResponse>();
		alice.OnMarginCalculationCompleted += response => done.Add(response);
		MarginCalculatorRequest request = Request(alice, "ALICE-01");
		AddPosition(request, alice.Contracts.Item("FDAXH7"), -1, 3);
		AddOrder(request, alice.Contracts.Item("CLG7"), OrderSide.Buy, 2);
		// The call returns the request id at once; the completion event carries the same id.
		int id = alice.RequestMarginCalculation(request);
		Assert.True(id > 0);
		IMarginCalculatorResponse response = done.Next();
		Assert.Equal(id, response.RequestID);
		// ESH7 held 2 x 12000, CLG7 bought 2 x 6000, FDAXH7 up to 3 x 30000 EUR at 1.1 USD
		Assert.Equal(2 * 12000 + 2 * 6000 + 3 * 30000 * 1.1, response.InitialMarginRequirements, 6);
		Assert.Equal(2 * 11000 + 2 * 5500 + 3 * 27000 * 1.1, response.MaintenanceMarginRequirements, 6);
		// With no options in the request, pre-trade cash equals the initial margin and the risk
		// value equals the maintenance margin.
		Assert.Equal(response.InitialMarginRequirements, response.PreTradeCashRequirements, 6);
		Assert.Equal(response.MaintenanceMarginRequirements, response.RiskValue, 6);
		Assert.Equal(0, response.NetOptionValue);
	}

	[Fact]
	public void OffsettingOrdersRangesAndOptions()
	{
		TORLAFENClient alice = Logon();
		Events<IMarginCalculatorResponse> done = new Events<IMarginCalculatorResponse>();
		alice.OnMarginCalculationCompleted += response => done.Add(response);
		IContract es = alice.Contracts.Item("ESH7");

		// selling the 2 ESH7 held leaves nothing to margin
		MarginCalculatorRequest request = Request(alice, "ALICE-01");
		AddOrder(request, es, OrderSide.Sell, 2);
		alice.RequestMarginCalculation(request);
		// Selling 2 against the 2 held leaves a net of 0, and so a margin of 0.
		Assert.Equal(0, done.Next().InitialMarginRequirements);

		// a hypothetical position replaces the net held; the larger end of -4..1 (after the sale, -6..-1) counts
		AddPosition(request, es, -4, 1);
		// The same request still holds the sale: -4..1 less 2 is -6..-1, and 6 × 12000 = 72000.
		alice.RequestMarginCalculation(request);
		Assert.Equal(6 * 12000, done.Next().InitialMarginRequirements);

		// an option's value follows its last price: 2 x 140 x 50, its margin 2 x 2000
		Events<IBaseContract> loaded = new Events<IBaseContract>();
		alice.OnContractsChanged += bc => loaded.Add(bc);
		// ESO options are not in the logon data, so they are loaded before ESOH7C5900 can be
		// found.
		alice.RequestContracts(alice.BaseContracts.Item("ESO"));
		loaded.Next();
		IContract call = alice.Contracts.Item("ESOH7C5900");
		Events<IContract> priced = new Events<IContract>();
		alice.OnPriceChanged += (contract, price) => priced.Add(contract);
		// Subscribing gives the option a last price for its value; the test waits for that
		// contract's price event.
		alice.Subscribe(call);
		priced.Next(c => c.Symbol == call.Symbol);
		request = Request(alice, "SHARED-01");
		AddPosition(request, call, 2, 2);
		alice.RequestMarginCalculation(request);
		IMarginCalculatorResponse options = done.Next();
		Assert.Equal(2 * 140 * 50, options.NetOptionValue, 6);
		Assert.Equal(2 * 2000, options.InitialMarginRequirements, 6);

		// A request without an account throws TORLAFENError at the call instead of raising the
		// completion event.
		Assert.Throws<TORLAFENError>(() => alice.RequestMarginCalculation(new MarginCalculatorRequest()));
	}
}

// The OSM algorithm list, a root order and its child; custom compounds verified and traded leg by leg.
public class OsmAndCompoundTests : ServerTest
{
	/// <summary>
	/// Order text of Name=Value fields, each ended by |; the tests append the OSM fields after it.
	/// </summary>
	const string Root = "Account=ALICE-01|Contract=ESH7|Side=Buy|Quantity=5|Type=Market|";

	/// <summary>
	/// Requests the algorithm list, waits for the loaded event and returns the list that event
	/// carries.
	/// </summary>
	static IIAlgoList LoadAlgos(TORLAFENClient client)
	{
		Events<IIAlgoList> loaded = new Events<IIAlgoList>();
		client.OnOsmAlgoListLoaded += list => loaded.Add(list);
		client.LoadOsmAlgoList();
		return loaded.Next();
	}

	[Fact]
	public void AnOsmRootAndItsChild()
	{
		TORLAFENClient alice = Logon();
		IIAlgoList algos = LoadAlgos(alice);
		// TWAP and its Slices parameter are in the data file
		IOrderDraft draft = (IOrderDraft)alice.CreateDraft(Root + "OsmAlgo=TWAP|OsmAlgoParams=Slices<=>5<;>StartTime<=>10:00<;>");
		// Passes because TWAP is known and Slices is one of its parameters; OsmAlgoParams holds
		// name<=>value pairs, each ended by <;>.
		algos.ValidateRootDraft(draft);
		Events<IOrder> confirmed = new Events<IOrder>();
		alice.OnOrderConfirmed += (order, old) => confirmed.Add(order);
		IOrder root = alice.SendOrder(draft);
		// The confirmed order is the one SendOrder returned.
		Assert.Equal(confirmed.Next().ID, root.ID);
		Assert.True(root.IsOsmRoot);
		algos.ValidateRootOrder(root);

		// The child draft is bound to the root and takes the root's account and side, which the
		// child's asserts confirm; only quantity, type and price are set here.
		IOrderDraft childDraft = (IOrderDraft)alice.CreateOsmChildDraft(root);
		childDraft.Quantity = 2;
		childDraft.Type = OrderType.Limit;
		childDraft.Price = 5990;
		Assert.Equal(root.ID, childDraft.OsmRoot.ID);
		IOrder child = alice.SendOrder(childDraft);
		confirmed.Next();
		Assert.True(child.IsOsmChild);
		Assert.Equal(root.ID, child.OsmRoot.ID);
		Assert.Equal("ALICE-01", child.Account.Name);
		Assert.Equal(OrderSide.Buy, child.Side);
		// a market root is never filled by itself: it stays Working
		Assert.Equal(OrderState.Working, root.CurrentState);
		Assert.Equal(0, root.Fills.Count);
	}

	[Fact]
	public void RootDraftsNameAKnownAlgoAndItsParameters()
	{
		TORLAFENClient alice = Logon();
		IIAlgoList algos = LoadAlgos(alice);
		// Sniper with MaxQty and Offset passes; the unknown algo VWAP, a Slices parameter that
		// Sniper does not take, and a draft without OsmAlgo each throw.
		algos.ValidateRootDraft((IOrderDraft)alice.CreateDraft(Root + "OsmAlgo=Sniper|OsmAlgoParams=MaxQty<=>3<;>Offset<=>0.5<;>"));
		Assert.Throws<TORLAFENError>(() => algos.ValidateRootDraft((IOrderDraft)alice.CreateDraft(Root + "OsmAlgo=VWAP|")));
		Assert.Throws<TORLAFENError>(() => algos.ValidateRootDraft((IOrderDraft)alice.CreateDraft(Root + "OsmAlgo=Sniper|OsmAlgoParams=Slices<=>5<;>")));
		Assert.Throws<TORLAFENError>(() => algos.ValidateRootDraft((IOrderDraft)alice.CreateDraft(Root)));
		OsmRootOrder root = new OsmRootOrder { AlgoName = "Sniper" };
		root.AddParam("MaxQty", "3");
		// FormatAlgoParams writes the pairs in the same name<=>value<;> form that the draft text
		// uses.
		Assert.Equal("MaxQty<=>3<;>", OsmRootOrder.FormatAlgoParams(root.AlgoParams));
	}

	[Fact]
	public void ACompoundIsFilledLegByLeg()
	{
		TORLAFENClient alice = Logon();
		// A calendar compound that buys one ESH7 and sells one ESM7 for each unit.
		ICustomCompound calendar = alice.CreateCustomCompound(CompoundType.Calendar);
		calendar.AddLeg(alice.Contracts.Item("ESH7"), OrderSide.Buy, 1);
		calendar.AddLeg(alice.Contracts.Item("ESM7"), OrderSide.Sell, 1);
		// Verify returns an error code instead of throwing; None means the legs are accepted for a
		// limit order.
		Assert.Equal(CompoundError.None, calendar.Verify(CompoundOrderType.Limit));
		Assert.Equal(2, calendar.Legs.Count);

		Events<IFill> fills = new Events<IFill>();
		alice.OnOrderFilled += (order, fill) => fills.Add(fill);
		Events<ICompoundLegPosition> groupLegs = new Events<ICompoundLegPosition>();
		alice.OnCompoundPositionGroupChanged += (group, leg) => groupLegs.Add(leg);
		IOrderDraft draft = (IOrderDraft)alice.CreateDraft();
		draft.Account = alice.Accounts.Item("ALICE-01");
		draft.CustomCompound = calendar;
		draft.Side = OrderSide.Buy;
		draft.Quantity = 2;
		draft.Type = OrderType.Market;
		// A quantity of 2 with leg ratios of 1 buys 2 ESH7 and sells 2 ESM7.
		IOrder order = alice.SendOrder(draft);
		// each leg at its own last price: ESH7 6000, ESM7 6025
		Assert.Equal(6000, fills.Next().Price);
		Assert.Equal(6025, fills.Next().Price);
		Assert.Equal(2, order.CustomCompound.Legs.Count);
		IAccount account = alice.Accounts.Item("ALICE-01");
		IContract h7 = alice.Contracts.Item("ESH7"), m7 = alice.Contracts.Item("ESM7");
		// Positions and the Completed state arrive after the fills, so the test polls for both.
		Until(() => account.AvgPositions.Item(m7) != null && order.CurrentState == OrderState.Completed, "the legs' positions");
		// 2 held in ESH7 (data file) + 2 bought; 2 sold in ESM7
		Assert.Equal(4, account.AvgPositions.Item(h7).Net.Volume);
		Assert.Equal(-2, account.AvgPositions.Item(m7).Net.Volume);

		// the filled calendar leaves the account a group of its legs, which a new session gets at logon
		Assert.Equal("ESH7", groupLegs.Next().Contract.Symbol);
		// The legs are reported in order; the second, LegNo 2, is the ESM7 sale.
		ICompoundLegPosition sold = groupLegs.Next();
		Assert.Equal(2, sold.LegNo);
		Assert.Equal(-2, sold.Net.Volume);
		Assert.Equal(CompoundType.Calendar, sold.Group.Type);
		Assert.Equal(1, account.CompoundPositionGroups.Count);
		// A new session of alice gets the same group at logon, with both leg positions.
		Assert.Equal(2, Logon().Accounts.Item("ALICE-01").CompoundPositionGroups.ItemByIndex(0).Positions.Count);
	}

	[Fact]
	public void CompoundVerifyFindsEachError()
	{
		TORLAFENClient alice = Logon();
		IContract h7 = alice.Contracts.Item("ESH7"), m7 = alice.Contracts.Item("ESM7");
		ICustomCompound compound = alice.CreateCustomCompound(CompoundType.Custom);
		// The errors are checked one at a time as the compound grows: no legs, then a single leg.
		Assert.Equal(CompoundError.NoLegs, compound.Verify(CompoundOrderType.Market));
		compound.AddLeg(h7, OrderSide.Buy, 1);
		Assert.Equal(CompoundError.TooFewLegs, compound.Verify(CompoundOrderType.Market));
		compound.AddLeg(h7, OrderSide.Sell, 1);
		// The same contract twice is a duplicate leg even with opposite sides.
		Assert.Equal(CompoundError.DuplicateLeg, compound.Verify(CompoundOrderType.Market));
		compound = alice.CreateCustomCompound(CompoundType.Custom);
		compound.AddLeg(h7, OrderSide.Buy, 1);
		compound.AddLeg(m7, OrderSide.Sell, 0);
		// A leg quantity of 0 is invalid.
		Assert.Equal(CompoundError.InvalidQuantity, compound.Verify(CompoundOrderType.Market));
		compound = alice.CreateCustomCompound(CompoundType.Custom);
		compound.AddLeg(h7, OrderSide.Buy, 1);
		compound.AddLeg(alice.Contracts.Item("FDAXH7"), OrderSide.Sell, 1);
		// FDAXH7 is priced in EUR, as the margin test's conversion at 1.1 USD shows, and ESH7 in
		// USD, so the legs' currencies differ.
		Assert.Equal(CompoundError.DifferentCurrencies, compound.Verify(CompoundOrderType.Market));

		compound = alice.CreateCustomCompound(CompoundType.Custom);
		compound.AddLeg(h7, OrderSide.Buy, 1);
		compound.AddLeg(m7, OrderSide.Sell, 2);
		// These legs pass the checks above, and the error reported for them with a Stop order is
		// UnsupportedOrderType.
		Assert.Equal(CompoundError.UnsupportedOrderType, compound.Verify(CompoundOrderType.Stop));
	}
}
