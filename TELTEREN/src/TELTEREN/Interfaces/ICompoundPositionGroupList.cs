/*
 * Keyed COM collection of compound position groups, enumerable through IEnumerable and addressable
 * by int key, string key or position.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ICompoundPositionGroupList : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the COM enumerator slot, so For Each in COM clients goes through _NewEnum.
        /// </summary>
        [DispId(-4)]
        new object _NewEnum { get;}
        int Count { get; }
        ICompoundPositionGroup First { get; }
        ICompoundPositionGroup Last { get; }
        bool ContainsKey(int key);
        ICompoundPositionGroup GetByIndex(int Index);
        new string ToString();

        ICompoundPositionGroup Item(string key);
        ICompoundPositionGroup ItemByIndex(int key);
        int IndexOf(ICompoundPositionGroup item);
        ICompoundPositionGroup Item(int key);
        int KeyByIndex(int indx);
    }
}
