/*
 * Keyed COM collection of contract groups, reached by int key, string key or position.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IContractGroupList : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the COM enumerator slot, which lets COM clients use For Each over this
        /// list.
        /// </summary>
        [DispId(-4)]
        new object _NewEnum { get;}
        int Count { get; }
        IContractGroup First { get; }
        IContractGroup Last { get; }
        bool ContainsKey(int key);
        IContractGroup GetByIndex(int Index);
        new string ToString();

        IContractGroup Item(string key);
        IContractGroup ItemByIndex(int key);
        int IndexOf(IContractGroup item);
        IContractGroup Item(int key);
        int KeyByIndex(int indx);
    }
}
