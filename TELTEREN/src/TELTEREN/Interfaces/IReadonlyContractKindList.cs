/*
 * Read-only set of contract kinds, with Count plus Has to test membership.
 */
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IReadonlyContractKindList
    {
        int Count { get; }
        bool Has(ContractKind ContractKind);

        new string ToString();
    }
}
