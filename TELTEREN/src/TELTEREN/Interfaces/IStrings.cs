/*
 * Formatting helpers published to COM: order type names and format strings, contract type names,
 * price masks and price-to-text conversion, Head and Tail taking a string and a separator,
 * conversion of execution times between doubles and text, and formatting of side, trading session
 * and quantity per contract.
 */
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IStrings
    {
        string[] OrderTypeNames { get; }
        string[] OrderTypeFmts { get; }
        string[] ContractTypeName { get; }
        string ContractMonths { get; }
        string GetPriceMask(int PriceFormat, double TickSize);
        /// <summary>
        /// PriceToString takes a contract's PriceFormat, PriceMultiplier and TickSize, so callers
        /// pass the matching IBaseContract values.
        /// </summary>
        string PriceToString(int PriceFormat, int PriceMultiplier, double TickSize, double Price);
        string AvgPriceToString(int PriceFormat, int PriceMultiplier, double TickSize, double Price);
        string Head(string str, string separator);
        string Tail(string str, string separator);
        string UTCExecutionTimeToText(double value);
        string ExecutionTimeToText(double value);
        bool IsDefaultTime(double value);
        double TextToExecutionTime(string text, double defaultvalue, double minimumtime);
        string FormatSide(IContract contract, OrderSide Side);
        string FormatEquityOptionSide(OrderSide Side);
        string FormatShortEquityOptionSide(OrderSide Side);
        string FormatShortEquitySide(OrderSide Side);
        string FormatTradingSession(TradingSession tradingSession);
        string FormatQuantity(IContract contract, int quantity);
        bool QuantityFormattingRequired(IContract contract);

        new string ToString();
    }
}
