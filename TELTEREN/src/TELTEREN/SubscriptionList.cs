/*
 * Exposes a native keyed TORLAFEN subscription collection to COM and .NET as an ISubscriptionList.
 * Every access path (COM enumeration, .NET iteration, First, Last, position, key) ends by wrapping
 * a native subscription in a new Subscription, and the list keeps no wrappers of its own. IndexOf
 * goes the other way, unwrapping a Subscription to find its native object among the values.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-2007FAD079A4")]
    public class SubscriptionList : ISubscriptionList
    {
        /// <summary>
        /// A COM-created list starts empty; the wrapping constructor discards this instance and
        /// adopts the given native list.
        /// </summary>
        internal TORLAFEN.API.SubscriptionList _native = new TORLAFEN.API.SubscriptionList();

        public SubscriptionList()
        {
        }

        public SubscriptionList(TORLAFEN.API.SubscriptionList init)
        {
            _native = init;
        }

        /// <summary>
        /// COM clients iterate through this DISPID -4 member; the enumerator over the native values
        /// is handed to _EnumVariantSubscriptionList.
        /// </summary>
        [DispId(-4)]
        public object _NewEnum
        {
            get
            {
                return new _EnumVariantSubscriptionList(_native.Values.GetEnumerator());
            }
        }

        /// <summary>
        /// Deferred: a Subscription is built only when the caller moves to it, and each pass builds
        /// new ones.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (TORLAFEN.API.Subscription item in _native.Values)
                yield return new Subscription(item);
        }

        public int Count
        {
            get
            {
                return _native.Count;
            }
        }

        public ISubscription First
        {
            get
            {
                return Converter.Intf<ISubscription, TORLAFEN.API.Subscription>(_native.First, delegate (TORLAFEN.API.Subscription Subscription)
                {
                    return new Subscription(Subscription);
                });
            }
        }

        public ISubscription Last
        {
            get
            {
                return Converter.Intf<ISubscription, TORLAFEN.API.Subscription>(_native.Last, delegate (TORLAFEN.API.Subscription Subscription)
                {
                    return new Subscription(Subscription);
                });
            }
        }

        public bool ContainsKey(int key)
        {
            return _native.ContainsKey(key);
        }

        public ISubscription GetByIndex(int Index)
        {
            return Converter.Intf<ISubscription, TORLAFEN.API.Subscription>(_native.GetByIndex(Index), delegate (TORLAFEN.API.Subscription Subscription)
            {
                return new Subscription(Subscription);
            });
        }

        public override string ToString()
        {
            return _native.ToString();
        }

        /// <summary>
        /// Goes through the same native GetByIndex call as the GetByIndex method.
        /// </summary>
        public ISubscription ItemByIndex(int key)
        {
            return Converter.Intf<ISubscription, TORLAFEN.API.Subscription>(_native.GetByIndex(key), delegate (TORLAFEN.API.Subscription Subscription)
            {
                return new Subscription(Subscription);
            });
        }

        /// <summary>
        /// The argument must be a Subscription from this assembly; other ISubscription
        /// implementations fail the cast, and null fails on the _native access.
        /// </summary>
        public int IndexOf(ISubscription item)
        {
            return _native.Values.IndexOf(((Subscription)item)._native);
        }

        /// <summary>
        /// Looks up through the native indexer rather than GetByIndex; KeyByIndex supplies the key
        /// stored at a position.
        /// </summary>
        public ISubscription Item(int key)
        {
            return Converter.Intf<ISubscription, TORLAFEN.API.Subscription>(_native[key], delegate (TORLAFEN.API.Subscription Subscription)
            {
                return new Subscription(Subscription);
            });
        }

        public int KeyByIndex(int indx)
        {
            return _native.Keys[indx];
        }
    }
}
