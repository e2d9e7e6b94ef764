/*
 * Lists helper operations published to COM. Most members map a single enum value to a string, one
 * method per enum type from TORLAFEN.Data or TORLAFEN.API. The rest cover contract size per
 * account or per allocation block, price counts by order type, turning a new order draft into
 * text, creating an IOECClient, and starting or stopping a log.
 */
using System.Runtime.InteropServices;
using TORLAFEN.Data;
using TORLAFEN.API;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IAPIHelper
    {
        /// <summary>
        /// Each GetXxxStrValue method takes one enum value; COM passes enums as 32-bit integers, so
        /// a script can send 0 for AccountType.Customer.
        /// </summary>
        string GetAccountTypeStrValue(AccountType p_AccountType);
        string GetCommissionTypeStrValue(CommissionType p_CommissionType);
        string GetContractTypeStrValue(ContractType p_ContractType);
        string GetContractKindStrValue(ContractKind p_ContractKind);
        string GetCompoundTypeStrValue(CompoundType p_CompoundType);
        string GetExpirationTypeStrValue(ExpirationType p_ExpirationType);
        string GetPriceFieldsStrValue(PriceFields p_PriceFields);
        string GetOrderSideStrValue(OrderSide p_OrderSide);
        string GetCustomCompoundErrorStrValue(CustomCompoundError p_CustomCompoundError);
        string GetCustomCompoundOrderTypeStrValue(CustomCompoundOrderType p_CustomCompoundOrderType);
        string GetTradingSessionStrValue(TradingSession p_TradingSession);
        string GetAllocationRuleStrValue(AllocationRule p_AllocationRule);
        string GetOrderStateStrValue(OrderState p_OrderState);
        string GetOrderTypeStrValue(OrderType p_OrderType);
        string GetOrderFlagsStrValue(OrderFlags p_OrderFlags);
        string GetFillTypeStrValue(FillType p_FillType);
        string GetExecInstStrValue(ExecInst p_ExecInst);
        string GetCommandTypeStrValue(CommandType p_CommandType);
        string GetCommandStateStrValue(CommandState p_CommandState);
        string GetSubscriptionTypeStrValue(SubscriptionType p_SubscriptionType);
        string GetFailReasonStrValue(FailReason p_FailReason);
        string GetTriggerTypeStrValue(TriggerType p_TriggerType);
        string GetOrderPartsStrValue(OrderParts p_OrderParts);
        string GetSymbolLookupCriteriaOptionTypeStrValue(SymbolLookupCriteriaOptionType p_SymbolLookupCriteriaOptionType);
        string GetSymbolLookupOperatorStrValue(SymbolLookupOperator p_SymbolLookupOperator);
        string GetSymbolLookupModeStrValue(SymbolLookupMode p_SymbolLookupMode);
        string GetBaseNameBySymbol(string Symbol);
        /// <summary>
        /// GetContractSize is overloaded by the type of its second parameter. COM has no overloads,
        /// so type library export gives the allocation-block version a suffixed name such as
        /// GetContractSize_2.
        /// </summary>
        double GetContractSize(IContract contract, IAccount account);
        double GetContractSize(IContract contract, IAllocationBlock allocationBlock);
        int GetPriceCount(OrderType ordertype);
        string CastToString(INewOrderDraft d);
        IOECClient CreateInstance(bool searchRemoteAtFirst);
        string GetTenorStrValue(Tenor p_Tenor);
        /// <summary>
        /// StartLog is split the same way, so the path version reaches COM clients as StartLog_2.
        /// </summary>
        void StartLog();
        void StartLog(string path);
        void StopLog();
        string GetRiskLimitsTypeStrValue(RiskLimitsType p_RiskLimitsType);

        new string ToString();
    }
}
