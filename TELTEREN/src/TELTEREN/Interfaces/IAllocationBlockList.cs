/*
 * COM collection of allocation blocks with enumeration, lookup and two Add overloads: one builds a
 * block from a name and a rule, and the other adds an existing block.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IAllocationBlockList : IEnumerable
    {
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        IAllocationBlock First { get; }
        IAllocationBlock Last { get; }
        bool ContainsKey(int key);
        IAllocationBlock GetByIndex(int Index);
        new string ToString();

        IAllocationBlock Item(string key);
        IAllocationBlock ItemByIndex(int key);
        int IndexOf(IAllocationBlock item);
        IAllocationBlock Item(int key);
        int KeyByIndex(int indx);

        IAllocationBlock Add(string name, AllocationRule rule);
        /// <summary>
        /// This second Add reaches COM under a suffixed name, typically Add_2.
        /// </summary>
        void Add(IAllocationBlock block);
    }
}
