/*
 * Editable COM collection of allocation block items. Besides enumeration and lookup by key or
 * index, it supports Remove, Clear and Move.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface IAllocationBlockItems : IEnumerable
    {
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        IAllocationBlockItem First { get; }
        IAllocationBlockItem Last { get; }
        bool ContainsKey(int key);
        IAllocationBlockItem GetByIndex(int Index);
        new string ToString();

        IAllocationBlockItem Item(string key);
        IAllocationBlockItem ItemByIndex(int key);
        int IndexOf(IAllocationBlockItem item);
        /// <summary>
        /// Second Item overload; COM export gives it a suffixed name such as Item_2.
        /// </summary>
        IAllocationBlockItem Item(int key);
        int KeyByIndex(int indx);

        void Remove(IAllocationBlockItem item);
        void Clear();
        void Move(int Index, bool Up);
    }
}
