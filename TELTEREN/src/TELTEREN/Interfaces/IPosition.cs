/*
 * Declares the COM-visible read-only view of a position: its account and contract, long, short,
 * net and previous volume-price figures, gains, margins, commissions, market values and fills.
 */
namespace TELTEREN
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Marks the interface visible to COM so COM clients can query for it and call its members.
    /// </summary>
    [ComVisible(true)]
    public interface IPosition
    {
        // Methods
        string ToString();

        // Properties
        bool Detailed { get; }
        IAccount Account { get; }
        IContract Contract { get; }
        double ContractSize { get; }
        IVolPrice Long { get; }
        IVolPrice Short { get; }
        IVolPrice Net { get; }
        IVolPrice Prev { get; }
        double CurrencyNetGain { get; }
        double NetGain { get; }
        double CurrencyOTE { get; }
        double OTE { get; }
        double CurrencyGain { get; }
        double Gain { get; }
        double CurrencySettlePnL { get; }
        double SettlePnL { get; }
        IPositionFillList Fills { get; }
        double Date { get; }
        double RealizedCommissions { get; }
        double OpenCommissions { get; }
        double CurrencyMaintenanceMargin { get; }
        double MaintenanceMargin { get; }
        double CurrencyInitialMargin { get; }
        double InitialMargin { get; }
        double CurrencyHypoPnL { get; }
        double HypoPnL { get; }
        double CurrencyMarketValue { get; }
        double MarketValue { get; }
        double CurrencyCostBasis { get; }
        double CostBasis { get; }
        double MarketPrice { get; }
        string DisplayContractSymbol { get; }
        IContract PositionContract { get; }
        IContract ID { get; }
        /// <summary>
        /// The only member with a setter; every other property is get-only.
        /// </summary>
        double CutOff { get; set; }
    }
}
