/*
 * COM collection of channels, enumerable and searchable by int key, string key or index.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IChannelList : IEnumerable
    {
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        IChannel First { get; }
        IChannel Last { get; }
        bool ContainsKey(int key);
        IChannel GetByIndex(int Index);
        new string ToString();

        IChannel Item(string key);
        IChannel ItemByIndex(int key);
        int IndexOf(IChannel item);
        /// <summary>
        /// Second Item overload; type library export renames it, typically to Item_2.
        /// </summary>
        IChannel Item(int key);
        int KeyByIndex(int indx);
    }
}
