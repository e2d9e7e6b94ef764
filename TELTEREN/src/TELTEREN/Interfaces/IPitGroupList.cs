/*
 * Keyed COM collection of pit groups, reached by int key, string key or position.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IPitGroupList : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the COM enumerator slot, so COM clients enumerate this list through
        /// _NewEnum.
        /// </summary>
        [DispId(-4)]
        new object _NewEnum { get;}
        int Count {get;}
        IPitGroup First { get; }
        IPitGroup Last { get; }
        bool ContainsKey(int key);
        IPitGroup GetByIndex(int Index);
        new string ToString();

        IPitGroup Item(string key);
        IPitGroup ItemByIndex(int key);
        int IndexOf(IPitGroup item);
        IPitGroup Item(int key);
        int KeyByIndex(int indx);

    }
}
