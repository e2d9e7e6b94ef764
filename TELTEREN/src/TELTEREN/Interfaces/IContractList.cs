/*
 * Enumerable COM list of contracts, looked up by symbol, by position, or by contract ID.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IContractList : IEnumerable
    {
        /// <summary>
        /// DispId -4 marks _NewEnum as the COM enumerator used by For Each.
        /// </summary>
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        IContract First { get; }
        IContract Last { get; }

        /// <summary>
        /// The two GetContract overloads differ only in the extra pit flag.
        /// </summary>
        IContract GetContract(int ContractID, bool pit);
        IContract GetContract(int ContractID);
        IContract GetByIndex(int Index);
        new string ToString();
        IContract Item(string Symbol);
        IContract ItemByIndex(int key);
        int IndexOf(IContract item);
    }
}
