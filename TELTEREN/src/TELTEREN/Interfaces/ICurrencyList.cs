/*
 * Keyed COM collection of currencies, reached by int key, string key or position.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ICurrencyList : IEnumerable
    {

        /// <summary>
        /// DispId -4 is the COM enumerator slot, so COM clients enumerate this list through
        /// _NewEnum.
        /// </summary>
        [DispId(-4)]
        new object _NewEnum { get;}
        int Count { get; }
        ICurrency First { get; }
        ICurrency Last { get; }
        bool ContainsKey(int key);
        ICurrency GetByIndex(int Index);
        new string ToString();
        ICurrency Item(string key);
        ICurrency ItemByIndex(int key);
        int IndexOf(ICurrency item);
        ICurrency Item(int key);
        int KeyByIndex(int indx);
        
    }
}
