/*
 * Tests of contract data that the client gets after logon: the options of a base contract
 * requested on demand, symbol lookups by text or by criteria, quote details and index components,
 * and forwards created by the server. Each test logs on, attaches a handler that records the
 * answer event, sends the request and reads the event. It then checks both the event's payload and
 * the client's own lists, which the answer also updates. The Symbols helper sorts ordinally, so
 * the expected arrays do not depend on the order in which the server sends contracts.
 */
using System;
using System.Collections.Generic;
using TELTEREN;
using TORLAFEN.Data;
using Xunit;

// Contracts on demand, symbol lookup, quote details and index components, forwards.
public class ContractTests : ServerTest
{
	[Fact]
	public void RequestContractsBringsTheOptionsOfABaseContract()
	{
		TORLAFENClient client = Logon();
		Events<IBaseContract> changed = new Events<IBaseContract>();
		client.OnContractsChanged += bc => changed.Add(bc);
		IBaseContract eso = client.BaseContracts.Item("ESO");
		// Before the request the options of ESO are not loaded, which gives the count of 6
		// afterwards something to compare against.
		Assert.Equal(0, eso.Contracts.Count);
		client.RequestContracts(eso);
		Assert.Equal("ESO", changed.Next().Symbol);

		// data file: contracts 301..306 of base ESO, calls and puts at 5900, 6000, 6100 on ESH7 (101)
		Assert.Equal(6, eso.Contracts.Count);
		// The new options also join the Indices contract group, not only the base contract's list.
		Assert.Equal(6, Symbols(client.ContractGroups.Item("Indices").Contracts).FindAll(s => s.StartsWith("ESO")).Count);
		IContract call = client.Contracts.Item("ESOH7C5900");
		IContract put = client.Contracts.Item("ESOH7P5900");
		Assert.True(call.IsOption);
		Assert.False(call.IsFuture);
		Assert.True(put.Put);
		Assert.Equal(5900, call.Strike);
		Assert.Equal(ContractKind.Option, call.BaseContract.ContractKind);
		Assert.Equal("ESH7", call.ParentContract.Symbol);
		// ESH7 is the parent of all six options, so its Options list holds the calls and puts at
		// all three strikes.
		Assert.Equal(6, client.Contracts.Item("ESH7").Options.Count);
		Assert.True(call.IsFrontMonth && put.IsFrontMonth);

		// sort keys: base symbol, then YYYYMM; contracts then by strike, calls before puts
		Assert.Equal("ESO", call.Key.BaseSymbol);
		Assert.Equal(202703, call.Key.MonthYear);
		// Within one base symbol, keys order by month, so ESH7 sorts before ESM7; ESZ7 sorts
		// before the option because base symbol ES orders before ESO.
		Assert.True(client.Contracts.Item("ESH7").Key.CompareTo(client.Contracts.Item("ESM7").Key) < 0);
		Assert.True(client.Contracts.Item("ESZ7").Key.CompareTo(call.Key) < 0);
		// Same base and month: the 5900 call sorts before the 5900 put, which sorts before the
		// 6000 call, so strike decides first and the call comes before the put at one strike.
		Assert.True(call.CompareTo(put) < 0);
		Assert.True(put.CompareTo(client.Contracts.Item("ESOH7C6000")) < 0);

		// a base contract without contracts is answered too, with nothing added
		IBaseContract ng = client.BaseContracts.Item("NG");
		// NG has no contracts, yet OnContractsChanged is still raised, so the test can wait on it
		// just the same.
		client.RequestContracts(ng);
		Assert.Equal("NG", changed.Next().Symbol);
		Assert.Equal(0, ng.Contracts.Count);
	}

	[Fact]
	public void SymbolLookupByTextAddsWhatItFinds()
	{
		TORLAFENClient client = Logon();
		var found = new Events<Tuple<ISymbolLookupCriteria, IContractList>>();
		client.OnSymbolLookupReceived += (criteria, contracts) => found.Add(Tuple.Create(criteria, contracts));
		// The returned criteria carries an ID that the answer echoes, which is how an answer is
		// matched to its request.
		ISymbolLookupCriteria asked = client.SymbolLookup("ESOH7P6");
		var answer = found.Next();
		Assert.Equal(asked.ID, answer.Item1.ID);
		// the puts at 6000 and 6100, which the logon did not bring
		Assert.Equal(new[] { "ESOH7P6000", "ESOH7P6100" }, Symbols(answer.Item2).ToArray());
		// The found contracts are added to client.Contracts too, so a lookup by symbol now
		// succeeds.
		Assert.Equal(6000, client.Contracts.Item("ESOH7P6000").Strike);
	}

	[Fact]
	public void SymbolLookupByCriteriaKeepsItsKinds()
	{
		TORLAFENClient client = Logon();
		var found = new Events<Tuple<ISymbolLookupCriteria, IContractList>>();
		client.OnSymbolLookupReceived += (criteria, contracts) => found.Add(Tuple.Create(criteria, contracts));
		ISymbolLookupCriteria futures = Criteria("ES", SymbolLookupMode.StartsWith);
		// Adding Index and then removing it leaves Future as the only kind, as the next two
		// asserts confirm.
		futures.ContractKinds.Add(ContractKind.Future);
		futures.ContractKinds.Add(ContractKind.Index);
		futures.ContractKinds.Remove(ContractKind.Index);
		// Has and Count are read through the read-only interface of the kind list.
		Assert.True(((IReadonlyContractKindList)futures.ContractKinds).Has(ContractKind.Future));
		Assert.Equal(1, ((IReadonlyContractKindList)futures.ContractKinds).Count);
		client.SymbolLookup(futures);
		var answer = found.Next();
		Assert.Equal(futures.ID, answer.Item1.ID);
		// the ES futures, without the ESO options
		Assert.Equal(new[] { "ESH7", "ESM7", "ESU7", "ESZ7" }, Symbols(answer.Item2).ToArray());
	}

	[Fact]
	public void QuoteDetailsAndIndexComponents()
	{
		TORLAFENClient client = Logon();
		Events<IContract> details = new Events<IContract>();
		Events<IContract> components = new Events<IContract>();
		client.OnQuoteDetailsChanged += contract => details.Add(contract);
		client.OnIndexComponentsReceived += contract => components.Add(contract);

		IContract aapl = client.Contracts.Item("AAPL");
		client.RequestQuoteDetails(aapl);
		// The event carries the contract, and its QuoteDetails are already filled when the event
		// is read.
		IQuoteDetails quote = details.Next().QuoteDetails;
		Assert.Equal("Apple Inc.", quote.Description);
		// frozen prices: the last trade is the data file's price
		Assert.Equal("230", quote.Details.Item("Last"));
		Assert.Equal("NASDAQ", quote.Details.Item("Exchange"));
		Assert.Equal("3.4T", quote.Fundamentals.Item("MarketCap"));
		Assert.Equal("28", quote.AnalystRecommendations.Item("Buy"));

		client.RequestIndexComponents(client.Contracts.Item("SPX"));
		IContract spx = components.Next();
		Assert.Equal("SPX", spx.Symbol);
		// data file: index 501 has components 601 and 701
		Assert.Equal(new[] { "AAPL", "MSFT" }, Symbols(spx.IndexComponents).ToArray());
	}

	[Fact]
	public void CreateForwardAddsTheContractOrAnswersNull()
	{
		TORLAFENClient client = Logon();
		var created = new Events<Tuple<int, IContract>>();
		client.OnContractCreated += (id, contract) => created.Add(Tuple.Create(id, contract));
		DateTime settlement = new DateTime(2027, 1, 15);
		// The call returns an id at once; OnContractCreated carries the same id, so each answer is
		// matched to its request by it.
		int id1 = client.RequestCreateForward(client.BaseContracts.Item("EUR/USD"), settlement.ToOADate());
		var answer = created.Next();
		Assert.Equal(id1, answer.Item1);
		// symbol = base symbol + " " + yyyyMMdd
		Assert.Equal("EUR/USD 20270115", answer.Item2.Symbol);
		Assert.True(answer.Item2.IsForex);
		// The settlement date is sent and read back as an OLE Automation date; .Date drops any
		// time part.
		Assert.Equal(settlement, DateTime.FromOADate(answer.Item2.ExpirationDate).Date);
		Assert.Equal("EUR/USD", client.Contracts.Item("EUR/USD 20270115").BaseContract.Name);

		// ES is not a forex base contract: the server refuses, the event comes with no contract
		int id2 = client.RequestCreateForward(client.BaseContracts.Item("ES"), settlement.ToOADate());
		// Each request gets its own id.
		Assert.NotEqual(id1, id2);
		answer = created.Next();
		Assert.Equal(id2, answer.Item1);
		// A refusal raises the same event with a null contract rather than raising an error.
		Assert.Null(answer.Item2);
	}

	static List<string> Symbols(IContractList contracts)
	{
		List<string> symbols = new List<string>();
		for (int i = 0; i < contracts.Count; i++)
			symbols.Add(contracts.GetByIndex(i).Symbol);
		// CompareOrdinal sorts by character code, so ESOH7P6000 comes before ESOH7P6100 whatever
		// the culture.
		symbols.Sort(string.CompareOrdinal);
		return symbols;
	}

	static ISymbolLookupCriteria Criteria(string text, SymbolLookupMode mode)
	{
		// Only the text and the mode are set; the kind list starts empty, and a caller fills it as
		// the criteria test does.
		return new TELTEREN.SymbolLookupCriteria { SearchText = text, Mode = mode };
	}
}
