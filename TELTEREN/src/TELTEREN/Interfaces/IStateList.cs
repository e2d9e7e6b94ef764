/*
 * COM collection of order state entries keyed only by int, with enumeration and index access but
 * no string lookup.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IStateList : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard COM enumerator ID that For Each uses.
        /// </summary>
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        IState First { get; }
        IState Last { get; }
        bool ContainsKey(int key);
        IState GetByIndex(int Index);
        new string ToString();

        IState ItemByIndex(int key);
        int IndexOf(IState item);
        IState Item(int key);
        int KeyByIndex(int indx);
    }
}
