/*
 * COM collection of aggregated positions keyed by contract, offering enumeration, lookup by key
 * and access by position.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IABAggregatedPositionIDList : IEnumerable
    {
        /// <summary>
        /// DispId -4 is DISPID_NEWENUM, which lets COM clients such as VB run For Each over the
        /// list.
        /// </summary>
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        IABAggregatedPosition First { get; }
        IABAggregatedPosition Last { get; }
        bool ContainsKey(IContract key);
        IABAggregatedPosition GetByIndex(int Index);
        new string ToString();

        IABAggregatedPosition Item(IContract key);
        IABAggregatedPosition ItemByIndex(int key);
        int IndexOf(IABAggregatedPosition item);
        IContract KeyByIndex(int indx);
    }
}
