/*
 * Enumerable COM list of traders. An entry is reached by integer or string key, by position, or as
 * First or Last, and IndexOf returns a trader's position; _NewEnum serves For Each in COM clients.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ITraderList : IEnumerable
    {
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        ITrader First { get; }
        ITrader Last { get; }
        bool ContainsKey(int key);
        ITrader GetByIndex(int Index);
        new string ToString();

        ITrader Item(string key);
        ITrader ItemByIndex(int key);
        int IndexOf(ITrader item);
        ITrader Item(int key);
        int KeyByIndex(int indx);
    }
}
