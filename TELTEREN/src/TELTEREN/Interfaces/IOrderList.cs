/*
 * Enumerable COM list of orders keyed by int and also reachable by position.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IOrderList : IEnumerable
    {
        int Count { get; }
        /// <summary>
        /// DispId -4 is the COM enumerator slot, which lets COM clients use For Each over orders.
        /// </summary>
        [DispId(-4)]
        new object _NewEnum { get;}
        IOrder First { get; }
        IOrder Last { get; }
        bool ContainsKey(int key);
        IOrder GetByIndex(int Index);
        new string ToString();

        IOrder Item(int key);
        IOrder ItemByIndex(int key);
        int IndexOf(IOrder item);
        int KeyByIndex(int indx);

    }
}
