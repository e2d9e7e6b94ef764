/*
 * Keyed COM collection of exchanges, reached by int key, string key or position.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IExchangeList : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the COM enumerator slot, so COM clients enumerate this list through
        /// _NewEnum.
        /// </summary>
        [DispId(-4)]
        new object _NewEnum { get;}
        int Count { get; }
        IExchange First { get; }
        IExchange Last { get; }
        bool ContainsKey(int key);
        IExchange GetByIndex(int Index);
        new string ToString();

        IExchange Item(string key);
        IExchange ItemByIndex(int key);
        int IndexOf(IExchange item);
        IExchange Item(int key);
        int KeyByIndex(int indx);
    }    
}
