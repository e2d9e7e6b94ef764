/*
 * Maps contracts to their position lists for COM; unlike the other keyed lists here, it is keyed
 * by IContract and is writable through Add.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IDetailedPositionList : IEnumerable
    {
        int Count { get; }
        [DispId(-4)]
        new object _NewEnum { get;}
        IPositionList First { get; }
        IPositionList Last { get; }
        void Add(IContract contract, IPositionList poslist);
        /// <summary>
        /// GetOpenPosition returns a single IPosition for a contract rather than its whole position
        /// list.
        /// </summary>
        IPosition GetOpenPosition(IContract contract);
        bool ContainsKey(IContract key);
        IPositionList GetByIndex(int Index);
        new string ToString();

        IPositionList Item(IContract key);
        IPositionList ItemByIndex(int key);
        int IndexOf(IPositionList item);
        IContract KeyByIndex(int indx);
    }
}
