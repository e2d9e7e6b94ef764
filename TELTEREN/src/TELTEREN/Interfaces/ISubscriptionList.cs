/*
 * COM list of subscriptions with integer keys, which can be enumerated. Items are reached by key,
 * by position, as First or Last, and IndexOf finds a subscription's position.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    public interface ISubscriptionList : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard COM enumerator ID, so For Each in a late-bound client can walk
        /// the list.
        /// </summary>
        [DispId(-4)]
        new object _NewEnum { get; }
        int Count { get; }
        ISubscription First { get; }
        ISubscription Last { get; }
        bool ContainsKey(int key);
        ISubscription GetByIndex(int Index);
        new string ToString();

        ISubscription ItemByIndex(int key);
        int IndexOf(ISubscription item);
        ISubscription Item(int key);
        int KeyByIndex(int indx);
    }
}
