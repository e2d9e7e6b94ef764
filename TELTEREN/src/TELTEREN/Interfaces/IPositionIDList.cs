/*
 * COM collection of positions keyed by contract, shaped like IAvgPositionList, with enumeration,
 * contract lookup and index access.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IPositionIDList : IEnumerable
    {
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        IPosition First { get; }
        IPosition Last { get; }
        bool ContainsKey(IContract key);
        IPosition GetByIndex(int Index);
        new string ToString();

        IPosition Item(IContract key);
        IPosition ItemByIndex(int key);
        int IndexOf(IPosition item);
        /// <summary>
        /// Returns the contract key stored at a position.
        /// </summary>
        IContract KeyByIndex(int indx);
    }
}
