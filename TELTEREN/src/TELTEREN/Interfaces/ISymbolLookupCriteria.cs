/*
 * Search criteria for a symbol lookup, mostly settable: the text, a record limit and a mode, plus
 * optional filters by exchange, contract group, type, option kind, parent or base contract and
 * compound type. Only ID and ContractKinds have no setter. OnSymbolLookupReceived later hands back
 * a criteria object together with the contracts that were found.
 */
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ISymbolLookupCriteria
    {
        int ID { get; }
        string SearchText { get; set; }
        IContractKindList ContractKinds { get; }
        int MaxRecords { get; set; }
        SymbolLookupMode Mode { get; set; }
        IExchange Exchange { get; set; }
        IContractGroup ContractGroup { get; set; }
        ContractType ContractType { get; set; }
        bool ByBaseContractsOnly { get; set; }
        bool OptionsRequired { get; set; }
        SymbolLookupCriteriaOptionType OptionType { get; set; }
        IContract ParentContract { get; set; }
        IBaseContract BaseContract { get; set; }
        CompoundType CompoundType { get; set; }

        new string ToString();
    }
}
