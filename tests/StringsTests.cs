/*
 * Checks how TELTEREN.Strings turns prices, sides, quantities and execution times into text and
 * reads times back. It also covers order price counts and symbol helpers in APIHelper, the
 * BidirectionalMap, RangeMap and MathExt helpers, and log filtering set through
 * TORLAFENClient.SetLoggingConfig. The contract-dependent cases log on to the server that
 * ServerTest starts and read contracts and accounts from its data.
 */
using System;
using System.IO;
using System.Linq;
using TORLAFEN;
using TORLAFEN.Data;
using Xunit;

// TELTEREN.Strings, APIHelper, the library's helpers, and LoggingConfiguration through SetLoggingConfig.
public class StringsTests
{
	readonly TELTEREN.Strings strings = new TELTEREN.Strings();
	/// <summary>
	/// The expected arrays in EquitySidesTellOpeningFromClosing are read in this order.
	/// </summary>
	static readonly OrderSide[] Sides = { OrderSide.Buy, OrderSide.Sell, OrderSide.SellShort, OrderSide.BuyToCover };

	[Fact]
	public void PriceMaskHasTheFormatsDigits()
	{
		Assert.Equal("0.000", strings.GetPriceMask(3, 0.001));
		// A negative format selects 32nds with an apostrophe; a 1/128 tick adds two decimals for
		// quarter 32nds.
		Assert.Equal("0'00", strings.GetPriceMask(-32, 1 / 32.0));
		Assert.Equal("0'00.00", strings.GetPriceMask(-32, 1 / 128.0));
	}

	[Fact]
	public void PriceIsRoundedToTheTickAndScaledByTheMultiplier()
	{
		// 1.13 / 0.25 = 4.52, which rounds to 5 ticks, giving 1.25.
		Assert.Equal("1.25", strings.PriceToString(2, 1, 0.25, 1.13));
		// 0.9345 × 100 = 93.45, so the multiplier scales the price after the tick.
		Assert.Equal("93.45", strings.PriceToString(2, 100, 0.0001, 0.9345));
	}

	[Fact]
	public void NegativePriceKeepsItsSignAndZeroHasNone()
	{
		Assert.Equal("-1.50", strings.PriceToString(2, 1, 0.01, -1.5));
		// -0.25 is -8/32, giving "-0'08".
		Assert.Equal("-0'08", strings.PriceToString(-32, 1, 1 / 32.0, -0.25));
		// -0.0001 rounds to zero at a 0.001 tick, and zero is printed without a minus sign.
		Assert.Equal("0.000", strings.PriceToString(3, 1, 0.001, -0.0001));
	}

	[Fact]
	public void FractionalPriceShowsPaddedPartsAndTheTicksDecimals()
	{
		Assert.Equal("123'05", strings.PriceToString(-32, 1, 1 / 32.0, 123 + 5 / 32.0));
		// 16.25/32 sits on a 1/128 tick, so the quarter shows as ".25" after the 32nds.
		Assert.Equal("123'16.25", strings.PriceToString(-32, 1, 1 / 128.0, 123 + 16.25 / 32));
		// 123.999 rounds to 32/32, which carries into the whole part as 124'00.
		Assert.Equal("124'00", strings.PriceToString(-32, 1, 1 / 32.0, 123.999));
	}

	[Fact]
	public void AveragePriceIsNotRoundedToTheTick()
	{
		// 1.375 keeps its third decimal even though the format asks for two.
		Assert.Equal("1.375", strings.AvgPriceToString(2, 1, 0.25, 1.375));
		Assert.Equal("123'16.5", strings.AvgPriceToString(-32, 1, 1 / 32.0, 123 + 16.5 / 32));
	}

	[Fact]
	public void HeadAndTailSplitAtTheFirstSeparator()
	{
		Assert.Equal("a", strings.Head("a::b::c", "::"));
		Assert.Equal("b::c", strings.Tail("a::b::c", "::"));
		// Without the separator, Head is empty and Tail is the whole string.
		Assert.Equal("", strings.Head("ESZ4", ":"));
		Assert.Equal("ESZ4", strings.Tail("ESZ4", ":"));
	}

	[Fact]
	public void ExecutionTimeTextReadsBack()
	{
		// A time of zero stands for no time; minimum is the lowest time TextToExecutionTime
		// returns.
		double time = new DateTime(2024, 3, 5, 14, 30, 0).ToOADate(), none = 0, minimum = new DateTime(2024, 1, 1).ToOADate();
		Assert.Equal("2024-03-05 14:30:00 UTC", strings.UTCExecutionTimeToText(time));
		// Compared to 8 decimal places, because OLE Automation dates are fractional days.
		Assert.Equal(time, strings.TextToExecutionTime(strings.UTCExecutionTimeToText(time), none, minimum), 8);
		Assert.Equal(time, strings.TextToExecutionTime(strings.ExecutionTimeToText(time), none, minimum), 8);
		Assert.True(strings.IsDefaultTime(none));
		Assert.Equal("", strings.ExecutionTimeToText(none));
	}

	[Fact]
	public void TextBeforeTheMinimumGivesTheMinimumAndUnreadableTextTheDefault()
	{
		double none = 0, minimum = new DateTime(2024, 1, 1).ToOADate();
		// Text from the day before the minimum is raised to the minimum.
		Assert.Equal(minimum, strings.TextToExecutionTime("2023-12-31 23:00:00 UTC", none, minimum), 8);
		Assert.Equal(none, strings.TextToExecutionTime("tomorrow", none, minimum));
	}

	[Fact]
	public void PriceCountsFollowTheOrderType()
	{
		var helper = new TELTEREN.APIHelper();
		// Only StopLimit carries two prices.
		Assert.Equal(new[] { 1, 1, 1, 2 }, new[] { OrderType.Market, OrderType.Limit, OrderType.Stop, OrderType.StopLimit }.Select(helper.GetPriceCount));
	}

	[Fact]
	public void EquitySidesTellOpeningFromClosing()
	{
		Assert.Equal(new[] { "Buy to Open", "Sell to Close", "Sell to Open", "Buy to Close" }, Sides.Select(strings.FormatEquityOptionSide));
		Assert.Equal(new[] { "BTO", "STC", "STO", "BTC" }, Sides.Select(strings.FormatShortEquityOptionSide));
		Assert.Equal(new[] { "B", "S", "SS", "BTC" }, Sides.Select(strings.FormatShortEquitySide));
		// Sell and BuyToCover close a position; Buy and SellShort open one.
		Assert.Equal(new[] { false, true, false, true }, Sides.Select(Tools.IsCloseSide));
	}

	[Fact]
	public void LibraryHelpersKeepTheirRules()
	{
		var names = new BidirectionalMap<int, string>();
		names[1] = "one";
		// Reassigning key 1 drops "one" from the value side.
		names[1] = "uno";
		// Giving "uno" to key 2 removes key 1, so each value maps back to one key.
		names[2] = "uno";
		Assert.False(names.ContainsValue("one"));
		Assert.False(names.ContainsKey(1));
		Assert.Equal(2, names.GetBack("uno"));

		// a key joins a neighbouring range of its value only when it touches that range
		var ranges = new RangeMap<string>();
		ranges.Add(1, "a");
		ranges.Add(2, "a");
		ranges.Add(5, "a");
		ranges.Add(9, "b");
		ranges.Add(7, "b");
		Assert.Equal("a", ranges[2]);
		// 5 does not touch 1..2, so 3 lies in no range.
		Assert.False(ranges.Contains(3));
		// 9 and 7 leave a gap at 8, so they stay separate ranges.
		Assert.False(ranges.Contains(8));
		Assert.Equal("b", ranges[7]);

		// A zero argument leaves the other value as the GCD.
		Assert.Equal(6, MathExt.GCD(0, 6));
		Assert.Equal(6, MathExt.GCD(12, 0, 18));
	}

	[Fact]
	public void LogFileHoldsOnlyWhatTheLevelLetsThrough()
	{
		// A fresh directory keeps this test's log files apart from any others.
		string dir = Path.Combine(Path.GetTempPath(), "strings-log-" + Guid.NewGuid().ToString("N"));
		var client = new TELTEREN.TORLAFENClient();
		var config = new TELTEREN.LoggingConfiguration();
		try
		{
			Log.Start(Path.Combine(dir, "log"));
			config.Level = TORLAFEN.API.LogLevel.Error;
			client.SetLoggingConfig(config);
			Log.WriteLine(Severity.Err, "error-at-Error");
			Log.WriteLine(Severity.Dbg, "debug-at-Error");
			config.Level = TORLAFEN.API.LogLevel.None;
			client.SetLoggingConfig(config);
			Log.WriteLine(Severity.Err, "error-at-None");
		}
		finally
		{
			// Log settings are static, so they are set back for the tests that run later.
			Log.Stop();
			Log.SeverityMask = -1;
			Log.WritePerformanceInfo = false;
			client.Dispose();
		}
		// The files are read only after the finally block has stopped the log.
		string text = string.Concat(Directory.GetFiles(Path.Combine(dir, "log"), "*.log").Select(File.ReadAllText));
		Directory.Delete(dir, true);
		Assert.Contains("error-at-Error", text);
		Assert.DoesNotContain("debug-at-Error", text);
		Assert.DoesNotContain("error-at-None", text);
	}
}

// The string rules that depend on a contract, on contracts of the stand-in's data file.
public class ContractStringsTests : ServerTest
{
	[Fact]
	public void SideAndQuantityTextsFollowTheContractKind()
	{
		TELTEREN.TORLAFENClient client = Logon();
		TELTEREN.Strings strings = new TELTEREN.Strings();
		TELTEREN.IContract forex = client.Contracts.Item("EUR/USD"), future = client.Contracts.Item("ESH7"), equity = client.Contracts.Item("AAPL");
		// EUR/USD trades lots of 100000: a quantity of 3 is shown in currency units
		Assert.True(strings.QuantityFormattingRequired(forex));
		// 3 lots × 100000 = 300,000, printed with group separators.
		Assert.Equal("300,000", strings.FormatQuantity(forex, 3));
		Assert.False(strings.QuantityFormattingRequired(future));
		Assert.Equal("3", strings.FormatQuantity(future, 3));
		Assert.Equal("Sell Short", strings.FormatSide(equity, OrderSide.SellShort));
		// A future has no short side, so SellShort is shown as Sell.
		Assert.Equal("Sell", strings.FormatSide(future, OrderSide.SellShort));
		TELTEREN.APIHelper helper = new TELTEREN.APIHelper();
		Assert.Equal("ES", helper.GetBaseNameBySymbol(future.Symbol));
		Assert.Equal("ESO", helper.GetBaseNameBySymbol("ESOH7C5900"));
		Assert.Equal("EUR/USD", helper.GetBaseNameBySymbol(forex.Symbol));
		// ESH7 has a contract size of 50 for this account.
		Assert.Equal(50, helper.GetContractSize(future, client.Accounts.Item("ALICE-01")));
	}
}
