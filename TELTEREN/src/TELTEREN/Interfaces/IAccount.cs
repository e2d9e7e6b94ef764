/*
 * Read-only COM view of an account: every property is get-only. It exposes identity, type,
 * clearing house and trader, balances per currency plus a total, averaged, detailed and compound
 * positions, and Root and Subaccounts for the account tree.
 */
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IAccount
    {
        string Spec { get; }
        IClearingHouse CH { get; }
        AccountType Type { get; }
        IAvgPositionList AvgPositions { get; }
        IDetailedPositionList DetailedPositions { get; }
        ITrader Trader { get; }
        IBalanceList Balances { get; }
        IBalance TotalBalance { get; }
        string Name { get; }
        int ID { get; }
        ICompoundPositionGroupList CompoundPositionGroups { get; }
        bool ReadOnly { get; }
        IAccount Root { get; }
        IAccountList Subaccounts { get; }
        bool IsComplianceRiskLimit { get; }
        RiskLimitsType RiskLimitsType { get; }

        new string ToString();
    }
}
