/*
 * COM collection whose items are ITraderCategory, offering enumeration and lookup by int key,
 * string key or index.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ICategoryList : IEnumerable
    {
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        ITraderCategory First { get; }
        ITraderCategory Last { get; }
        bool ContainsKey(int key);
        ITraderCategory GetByIndex(int Index);
        new string ToString();

        ITraderCategory Item(string key);
        ITraderCategory ItemByIndex(int key);
        int IndexOf(ITraderCategory item);
        /// <summary>
        /// This overloads Item(string), so COM sees it under a suffixed name, typically Item_2.
        /// </summary>
        ITraderCategory Item(int key);
        int KeyByIndex(int indx);
    }
}
