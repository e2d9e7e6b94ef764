/*
 * COM collection of balances keyed by currency, with enumeration and lookup by key or index.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IBalanceList : IEnumerable
    {
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        IBalance First { get; }
        IBalance Last { get; }
        bool ContainsKey(ICurrency key);
        IBalance GetByIndex(int Index);
        new string ToString();

        IBalance Item(ICurrency key);
        IBalance ItemByIndex(int key);
        int IndexOf(IBalance item);
        /// <summary>
        /// KeyByIndex returns the currency key at a position, not the balance itself.
        /// </summary>
        ICurrency KeyByIndex(int indx);
    }
}
