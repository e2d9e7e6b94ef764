/*
 * Enumerable COM list of order versions with integer keys. An entry is reached by key, by
 * position, or as First or Last, and IndexOf returns a version's position; Order.Versions supplies
 * it.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IVersionList : IEnumerable
    {
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        IVersion First { get; }
        IVersion Last { get; }
        bool ContainsKey(int key);
        IVersion GetByIndex(int Index);
        new string ToString();

        IVersion ItemByIndex(int key);
        int IndexOf(IVersion item);
        IVersion Item(int key);
        int KeyByIndex(int indx);
    }
}
