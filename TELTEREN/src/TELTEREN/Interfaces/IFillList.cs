/*
 * Enumerable COM list of fills keyed by int, which also exposes an aggregate average price and
 * total quantity.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IFillList : IEnumerable
    {
        double AvgPrice { get; }
        int TotalQuantity { get; }
        int Count { get; }
        /// <summary>
        /// DispId -4 marks _NewEnum as the enumerator COM clients use for For Each.
        /// </summary>
        [DispId(-4)]
        new object _NewEnum { get;}
        IFill First { get; }
        IFill Last { get; }
        new string ToString();
        bool ContainsKey(int key);
        IFill GetByIndex(int Index);
        IFill Item(int key);
        IFill ItemByIndex(int key);
        int IndexOf(IFill item);
        int KeyByIndex(int indx);
    }
}
