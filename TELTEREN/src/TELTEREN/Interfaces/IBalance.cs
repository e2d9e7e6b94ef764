/*
 * Read-only COM view of one currency balance for an account: cash, realized, open, settlement and
 * hypothetical P&L, margins, net liquidating value, option values and cost basis. ID returns the
 * currency, which matches the list key, and MoneyToString formats an amount as text.
 */
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IBalance
    {
        ICurrency Currency { get; }
        double RealizedPnL { get; }
        double OpenPnL { get; }
        double SettlePnL { get; }
        double NetLiquidatingValue { get; }
        double MaintenanceMargin { get; }
        double InitialMargin { get; }
        double FutPnL { get; }
        double OptPnL { get; }
        ICurrency ID { get; }
        string Spec { get; }
        double EquityPnL { get; }
        IPortfolioMargin PortfolioMargin { get; }
        double HypoPnL { get; }
        double NetLiq { get; }
        double Cash { get; }
        double LongCallOptionsValue { get; }
        double LongPutOptionsValue { get; }
        double ShortCallOptionsValue { get; }
        double ShortPutOptionsValue { get; }
        double CostBasis { get; }
        IAccount Account { get; }
        string MoneyToString(double value);

        new string ToString();
    }
}
