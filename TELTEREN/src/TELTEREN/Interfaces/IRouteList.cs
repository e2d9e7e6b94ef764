/*
 * COM collection of routes with enumeration and lookup by int key, string key or index.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IRouteList : IEnumerable
    {
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        IRoute First { get; }
        IRoute Last { get; }
        bool ContainsKey(int key);
        IRoute GetByIndex(int Index);
        new string ToString();

        IRoute Item(string key);
        IRoute ItemByIndex(int key);
        int IndexOf(IRoute item);
        /// <summary>
        /// Second Item overload, exported to COM with a suffixed name, typically Item_2.
        /// </summary>
        IRoute Item(int key);
        int KeyByIndex(int indx);
    }
}
