/*
 * COM collection of clearing houses supporting For Each, Count, First and Last, and lookup by int
 * key, string key or index.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IClearingHouseList : IEnumerable
    {
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        IClearingHouse First { get; }
        IClearingHouse Last { get; }
        bool ContainsKey(int key);
        IClearingHouse GetByIndex(int Index);
        new string ToString();

        IClearingHouse Item(string key);
        IClearingHouse ItemByIndex(int key);
        int IndexOf(IClearingHouse item);
        /// <summary>
        /// Second Item overload, which COM clients see under a suffixed name such as Item_2.
        /// </summary>
        IClearingHouse Item(int key);
        int KeyByIndex(int indx);
    }
}
