/*
 * Mutable COM set of ContractKind values with add, remove, membership test and count.
 */
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IContractKindList
    {
        int Count { get; }
        void Add(ContractKind contractKind);
        void Remove(ContractKind contractKind);
        bool Has(ContractKind ContractKind);
        string ToString();
    }
}
