/*
 * COM collection of accounts with enumeration and lookup by integer key, by string key or by
 * index.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IAccountList : IEnumerable
    {
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        IAccount First { get; }
        IAccount Last { get; }
        bool ContainsKey(int key);
        IAccount GetByIndex(int Index);
        new string ToString();

        IAccount Item(string key);
        IAccount ItemByIndex(int key);
        int IndexOf(IAccount item);
        /// <summary>
        /// This second Item overload is exported to COM under a suffixed name, typically Item_2.
        /// </summary>
        IAccount Item(int key);
        int KeyByIndex(int indx);
    }
}
