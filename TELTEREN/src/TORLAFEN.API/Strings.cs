using System;
using System.Collections.Generic;
using System.Globalization;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
    /// <summary>
    /// Conversions between API values and the texts shown to a user; TELTEREN.Strings forwards to it.
    /// Prices:
    /// - The shown value is Price x PriceMultiplier (a multiplier below 1 counts as 1); the tick is TickSize x PriceMultiplier.
    /// - PriceFormat >= 0 is the number of digits after the decimal point: "1234.50", "-0.125". The point is always '.'.
    /// - PriceFormat &lt; 0 is a fraction of denominator -PriceFormat (-32: 32nds, -8: 8ths): whole part, "'", numerator
    ///   with as many digits as denominator - 1 has: 123 16/32 is "123'16", 5/32 is "0'05". When the tick is finer than
    ///   one part (a quarter of a 32nd), the numerator gets the decimals the tick needs: "123'16.25".
    /// - A negative price is the text of its size preceded by '-': "-0'08". A text of zero has no sign.
    /// - PriceToString rounds the price to the nearest tick; AvgPriceToString does not (an average is not on a tick)
    ///   and adds up to two digits to the mask: "1.375" with PriceFormat 2, "123'16.5" in 32nds.
    /// Times: the API's execution times are UTC. ExecutionTimeToText shows one in local time as "yyyy-MM-dd HH:mm:ss",
    /// UTCExecutionTimeToText in UTC as "yyyy-MM-dd HH:mm:ss UTC"; a default time (IsDefaultTime) is shown as "".
    /// </summary>
    public static class Strings
    {
        const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
        const string UtcSuffix = " UTC";
        static readonly string[] TimeFormats = { TimeFormat, "yyyy-MM-dd HH:mm" };
        /// <summary>
        /// This is OLE Automation date 0; IsDefaultTime treats it and anything earlier as no time.
        /// </summary>
        static readonly DateTime OleZero = new DateTime(1899, 12, 30);

        /// <summary>
        /// Names of the OrderType values, indexed by (int)OrderType.
        /// </summary>
        public static string[] OrderTypeNames
        {
            // Enum.GetNames orders names by value, so the index equals (int)OrderType only while
            // the values run from 0 without gaps.
            get { return Enum.GetNames(typeof(OrderType)); }
        }

        /// <summary>
        /// Number of prices each OrderType needs, as text, indexed by (int)OrderType: Market "0", Limit "1", Stop "1", StopLimit "2".
        /// </summary>
        public static string[] OrderTypeFmts
        {
            get { return new[] { "0", "1", "1", "2" }; }
        }

        /// <summary>
        /// Names of the ContractType values, indexed by (int)ContractType.
        /// </summary>
        public static string[] ContractTypeName
        {
            get { return Enum.GetNames(typeof(ContractType)); }
        }

        /// <summary>
        /// Mask of a shown price: "0.000" for GetPriceMask(3, 0.001), "0'00" for 32nds, "0'00.00" for quarters of 32nds.
        /// TickSize is the shown tick; it matters only for fractional formats.
        /// </summary>
        public static string GetPriceMask(int PriceFormat, double TickSize)
        {
            if (PriceFormat >= 0)
            {
                // The cap of 15 keeps the count within what Math.Round accepts in FormatPrice.
                return Digits("0", Math.Min(PriceFormat, 15));
            }
            int denominator = -PriceFormat;
            // Numerator width is the digit count of denominator - 1 (31 gives two, 7 gives one). A
            // tick of 1/128 is 0.25 of a 32nd, so 32nds get "0'00.00".
            return "0'" + Digits(new string('0', (denominator - 1).ToString(CultureInfo.InvariantCulture).Length), Decimals(TickSize * denominator));
        }

        /// <summary>
        /// A price on the tick, as text (rules above).
        /// </summary>
        public static string PriceToString(int PriceFormat, int PriceMultiplier, double TickSize, double Price)
        {
            return FormatPrice(PriceFormat, PriceMultiplier, TickSize, Price, 0);
        }

        /// <summary>
        /// An average price, as text: not rounded to the tick, up to two more digits than PriceToString.
        /// </summary>
        public static string AvgPriceToString(int PriceFormat, int PriceMultiplier, double TickSize, double Price)
        {
            return FormatPrice(PriceFormat, PriceMultiplier, TickSize, Price, 2);
        }

        /// <summary>
        /// The price a text of PriceToString stands for (the same rules read back); NaN for a text that is not a price.
        /// </summary>
        public static double StringToPrice(int PriceFormat, int PriceMultiplier, double TickSize, string text)
        {
            // A multiplier of 0 or below counts as 1, so the division below never divides by zero.
            double multiplier = PriceMultiplier > 1 ? PriceMultiplier : 1;
            text = (text ?? string.Empty).Trim();
            bool negative = text.StartsWith("-");
            // The sign comes off here because AllowDecimalPoint admits no sign, spaces or
            // thousands separators; "1,000" gives NaN.
            string[] parts = text.TrimStart('-').Split('\'');
            double whole, part = 0;
            // Empty text, more than one apostrophe, or an apostrophe under a decimal PriceFormat
            // all give NaN.
            if (parts.Length > 2 || !double.TryParse(parts[0], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out whole)
                || (parts.Length == 2 && (PriceFormat >= 0 || !double.TryParse(parts[1], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out part))))
                return double.NaN;
            // In 32nds, "123'16" is 123 + 16/32 = 123.5, which is then divided by the multiplier.
            double size = parts.Length == 2 ? whole + part / -PriceFormat : whole;
            return (negative ? -size : size) / multiplier;
        }

        static string FormatPrice(int priceFormat, int priceMultiplier, double tickSize, double price, int extraDigits)
        {
            double multiplier = priceMultiplier > 1 ? priceMultiplier : 1;
            double tick = tickSize * multiplier;
            // Formatting works on the magnitude so that rounding and Math.Floor act alike for both
            // signs; the sign is added at the end.
            double size = Math.Abs(price * multiplier);
            if (extraDigits == 0 && tick > 0)
            {
                // Snaps to the nearest tick: with a tick of 0.25, 1.37 is 5.48 ticks, which rounds
                // to 5 and gives 1.25. A tick of 0 or below skips this.
                size = Math.Round(size / tick, MidpointRounding.AwayFromZero) * tick;
            }
            string optional = new string('#', extraDigits);
            string text;
            if (priceFormat >= 0)
            {
                int digits = Math.Min(priceFormat, 15);
                // Math.Round throws for more than 15 digits, hence the cap.
                size = Math.Round(size, Math.Min(digits + extraDigits, 15), MidpointRounding.AwayFromZero);
                // With no fixed decimals, a '.' goes before the optional '#' digits so they land
                // after the point: 12.5 with PriceFormat 0 shows as "12.5".
                text = size.ToString(GetPriceMask(priceFormat, tick) + (digits == 0 && extraDigits > 0 ? "." : "") + optional, CultureInfo.InvariantCulture);
            }
            else
            {
                int denominator = -priceFormat;
                int decimals = Decimals(tick * denominator);
                // Counts in parts: 123.5 in 32nds is 3952 parts. Rounding before Math.Floor turns
                // 3967.9999 into 3968, which carries into "124'00" instead of showing "123'32".
                size = Math.Round(size * denominator, Math.Min(decimals + extraDigits, 15), MidpointRounding.AwayFromZero);
                double whole = Math.Floor(size / denominator);
                // Drops the leading "0'" to leave the numerator mask, such as "00" or "00.00".
                string mask = GetPriceMask(priceFormat, tick).Substring(2);
                text = whole.ToString("0", CultureInfo.InvariantCulture) + "'" + (size - whole * denominator).ToString(mask + (decimals == 0 && extraDigits > 0 ? "." : "") + optional, CultureInfo.InvariantCulture);
            }
            // Checked after rounding, so a small negative that rounds to 0 gets no '-'.
            return price < 0 && size > 0 ? "-" + text : text;
        }

        /// <summary>
        /// The mask digits with a decimal point and decimals zeros after it, when decimals is above 0.
        /// </summary>
        static string Digits(string digits, int decimals)
        {
            return decimals > 0 ? digits + "." + new string('0', decimals) : digits;
        }

        /// <summary>
        /// Number of decimals (at most 6) that value needs.
        /// </summary>
        static int Decimals(double value)
        {
            for (int decimals = 0; decimals < 6; decimals++)
            {
                // The 1e-6 tolerance absorbs binary error, since 0.1 x 10 is not exactly 1. A
                // value such as 1/3 never passes and gets 6.
                double scaled = value * Math.Pow(10, decimals);
                if (Math.Abs(scaled - Math.Round(scaled)) < 1e-6)
                {
                    return decimals;
                }
            }
            return 6;
        }

        /// <summary>
        /// The part of str before the first separator; "" when str has no separator.
        /// </summary>
        public static string Head(string str, string separator)
        {
            int at = str.IndexOf(separator, StringComparison.Ordinal);
            return at < 0 ? string.Empty : str.Substring(0, at);
        }

        /// <summary>
        /// The part of str after the first separator; str itself when it has no separator.
        /// </summary>
        public static string Tail(string str, string separator)
        {
            int at = str.IndexOf(separator, StringComparison.Ordinal);
            return at < 0 ? str : str.Substring(at + separator.Length);
        }

        /// <summary>
        /// A UTC execution time as "yyyy-MM-dd HH:mm:ss UTC"; "" for a default time.
        /// </summary>
        public static string UTCExecutionTimeToText(DateTime value)
        {
            // The value is printed as given; its Kind is neither checked nor converted.
            return IsDefaultTime(value) ? string.Empty : value.ToString(TimeFormat, CultureInfo.InvariantCulture) + UtcSuffix;
        }

        /// <summary>
        /// A UTC execution time in local time as "yyyy-MM-dd HH:mm:ss"; "" for a default time.
        /// </summary>
        public static string ExecutionTimeToText(DateTime value)
        {
            // SpecifyKind makes ToLocalTime convert every value; a value of Kind Local would
            // otherwise come back unchanged.
            return IsDefaultTime(value) ? string.Empty : DateTime.SpecifyKind(value, DateTimeKind.Utc).ToLocalTime().ToString(TimeFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// True for a time that stands for "no time": DateTime.MinValue up to 1899-12-30 00:00, the OLE date 0 that COM passes.
        /// </summary>
        public static bool IsDefaultTime(DateTime value)
        {
            // Inclusive, so OLE date 0 itself counts as no time.
            return value <= OleZero;
        }

        /// <summary>
        /// Reads a text of ExecutionTimeToText (local time; seconds optional) or of UTCExecutionTimeToText (" UTC" at the end)
        /// back to a UTC execution time. An empty or unreadable text gives defaultvalue; a time before minimumtime gives minimumtime.
        /// </summary>
        public static DateTime TextToExecutionTime(string text, DateTime defaultvalue, DateTime minimumtime)
        {
            string trimmed = text.Trim();
            // Case-insensitive, and the suffix need not be preceded by a space.
            bool utc = trimmed.EndsWith("UTC", StringComparison.OrdinalIgnoreCase);
            if (utc)
            {
                trimmed = trimmed.Substring(0, trimmed.Length - 3).TrimEnd();
            }
            DateTime time;
            // AdjustToUniversal makes the result UTC whichever way the text was read; a local text
            // goes through the machine's time zone.
            DateTimeStyles styles = (utc ? DateTimeStyles.AssumeUniversal : DateTimeStyles.AssumeLocal) | DateTimeStyles.AdjustToUniversal;
            // Only an exact match against the two TimeFormats is accepted; any other layout falls
            // to defaultvalue.
            if (!DateTime.TryParseExact(trimmed, TimeFormats, CultureInfo.InvariantCulture, styles, out time))
            {
                return defaultvalue;
            }
            // defaultvalue is returned as given, without this floor.
            return time < minimumtime ? minimumtime : time;
        }

        /// <summary>
        /// Side text for a contract: equity options as FormatEquityOptionSide; equities "Buy", "Sell", "Sell Short",
        /// "Buy to Cover"; other contracts (futures, forex) "Buy" or "Sell".
        /// </summary>
        public static string FormatSide(Contract contract, OrderSide side)
        {
            // Checked first because an equity option also passes IsEquityAsset and would otherwise
            // get the plain equity texts.
            if (contract.IsOption && contract.IsEquityAsset)
            {
                return FormatEquityOptionSide(side);
            }
            if (contract.IsEquityAsset || contract.Type == ContractType.Equity)
            {
                return Tools.IsShortSide(side) ? (Tools.IsBuySide(side) ? "Buy to Cover" : "Sell Short") : (Tools.IsBuySide(side) ? "Buy" : "Sell");
            }
            return Tools.IsBuySide(side) ? "Buy" : "Sell";
        }

        /// <summary>
        /// Equity option side: Buy "Buy to Open", Sell "Sell to Close", SellShort "Sell to Open", BuyToCover "Buy to Close".
        /// </summary>
        public static string FormatEquityOptionSide(OrderSide side)
        {
            return (Tools.IsBuySide(side) ? "Buy" : "Sell") + (Tools.IsOpenSide(side) ? " to Open" : " to Close");
        }

        /// <summary>
        /// Short equity option side: "BTO", "STC", "STO", "BTC" (as FormatEquityOptionSide).
        /// </summary>
        public static string FormatShortEquityOptionSide(OrderSide side)
        {
            return (Tools.IsBuySide(side) ? "B" : "S") + (Tools.IsOpenSide(side) ? "TO" : "TC");
        }

        /// <summary>
        /// Short equity side: Buy "B", Sell "S", SellShort "SS", BuyToCover "BTC".
        /// </summary>
        public static string FormatShortEquitySide(OrderSide side)
        {
            return Tools.IsShortSide(side) ? (Tools.IsBuySide(side) ? "BTC" : "SS") : (Tools.IsBuySide(side) ? "B" : "S");
        }

        /// <summary>
        /// "Pre-Market", "Main", "After Hours", joined by ", " for a combination; "" for Unspecified.
        /// </summary>
        public static string FormatTradingSession(TradingSession tradingSession)
        {
            var names = new List<string>();
            if ((tradingSession & TradingSession.PreMarket) != 0) names.Add("Pre-Market");
            if ((tradingSession & TradingSession.Main) != 0) names.Add("Main");
            if ((tradingSession & TradingSession.AfterHours) != 0) names.Add("After Hours");
            return string.Join(", ", names.ToArray());
        }

        /// <summary>
        /// A quantity as text: for a contract that QuantityFormattingRequired, the amount quantity x ContractSize
        /// with thousands separated by ',' ("300,000" for 3 lots of 100000); otherwise the quantity itself.
        /// </summary>
        public static string FormatQuantity(Contract contract, int quantity)
        {
            return QuantityFormattingRequired(contract)
                ? (quantity * contract.ContractSize).ToString("#,0", CultureInfo.InvariantCulture)
                : quantity.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// True for a forex contract traded in lots of more than one unit (ContractSize above 1): its quantity is shown as an amount.
        /// </summary>
        public static bool QuantityFormattingRequired(Contract contract)
        {
            // Either the IsForex flag or a Forex ContractType qualifies; a ContractSize of 1 or
            // less keeps the plain quantity.
            return (contract.IsForex || contract.Type == ContractType.Forex) && contract.ContractSize > 1;
        }
    }
}
