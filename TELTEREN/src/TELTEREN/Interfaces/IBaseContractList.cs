/*
 * COM collection of base contracts with enumeration, lookup by int key, string key or index, and
 * FindBySymbol for a symbol search.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IBaseContractList : IEnumerable
    {
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        IBaseContract First { get; }
        IBaseContract Last { get; }
        bool ContainsKey(int key);
        IBaseContract GetByIndex(int Index);
        IBaseContract FindBySymbol(string Symbol);
        new string ToString();

        IBaseContract Item(string key);
        IBaseContract ItemByIndex(int key);
        int IndexOf(IBaseContract item);
        /// <summary>
        /// Second Item overload, exported to COM with a suffixed name such as Item_2.
        /// </summary>
        IBaseContract Item(int key);
        int KeyByIndex(int indx);
    }
}
