/*
 * Read-only COM view of a base contract and the contracts under it. It covers symbol, currency,
 * exchange, tick and contract size, price format and multiplier, commissions, start and stop
 * times, margins, kind and compound type. Contracts lists its contracts, and GetNearestContract is
 * the only method besides ToString.
 */
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IBaseContract
    {
        string Symbol { get; }
        string Name { get; }
        ICurrency Currency { get; }
        IExchange Exchange { get; }
        double TickSize { get; }
        double ContractSize { get; }
        /// <summary>
        /// PriceFormat, PriceMultiplier and TickSize are the inputs that IStrings.PriceToString
        /// takes.
        /// </summary>
        int PriceFormat { get; }
        int PriceMultiplier { get; }
        IContractGroup ContractGroup { get; }
        ICommissionList Commissions { get; }
        ContractType Type { get; }
        double StartTime { get; }
        double StopTime { get; }
        IContractList Contracts { get; }
        IContract First { get; }
        double InitialMargin { get; }
        double MaintenanceMargin { get; }
        bool IsCompound { get; }
        bool IsOption { get; }
        bool IsFuture { get; }
        ContractKind ContractKind { get; }
        CompoundType CompoundType { get; }
        bool HasOptionLegs { get; }
        bool HasOnlyFutureLegs { get; }
        int ID { get; }
        IContract GetNearestContract();
        double StrikeDisplayFactor { get; }

        new string ToString();
    }
}
