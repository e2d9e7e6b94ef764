/*
 * Exposes a keyed native order list to COM and .NET callers, wrapping each native order in an
 * Order as it is read. Orders can be reached by integer key, by position or by enumeration. COM
 * For Each goes through _NewEnum and _EnumVariantOrderList, while .NET foreach uses GetEnumerator,
 * and both walk the native Values collection in its own order.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-20074FBBEE46")]
    public class OrderList : IOrderList
    {
        /// <summary>
        /// Starts as an empty native list for the parameterless constructor; the other constructor
        /// replaces it with the supplied list.
        /// </summary>
        internal TORLAFEN.API.OrderList _native = new TORLAFEN.API.OrderList();

        public OrderList()
        {
        }

        public OrderList(TORLAFEN.API.OrderList init)
        {
            _native = init;
        }

        /// <summary>
        /// DispId -4 is DISPID_NEWENUM, the id that COM automation calls to get an enumerator for
        /// For Each.
        /// </summary>
        [DispId(-4)]
        public object _NewEnum
        {
            get
            {
                return new _EnumVariantOrderList(_native.Values.GetEnumerator());
            }
        }

        /// <summary>
        /// An iterator: each native order is wrapped only when the caller advances to it, and a new
        /// Order is made on every pass.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (TORLAFEN.API.Order item in _native.Values)
                yield return new Order(item);
        }

        public int Count
        {
            get
            {
                return _native.Count;
            }
        }

        public IOrder First
        {
            get
            {
                return Converter.Intf<IOrder, TORLAFEN.API.Order>(_native.First, delegate (TORLAFEN.API.Order Order)
                {
                    return new Order(Order);
                });
            }
        }

        public IOrder Last
        {
            get
            {
                return Converter.Intf<IOrder, TORLAFEN.API.Order>(_native.Last, delegate (TORLAFEN.API.Order Order)
                {
                    return new Order(Order);
                });
            }
        }

        public bool ContainsKey(int key)
        {
            return _native.ContainsKey(key);
        }

        public IOrder GetByIndex(int Index)
        {
            return Converter.Intf<IOrder, TORLAFEN.API.Order>(_native.GetByIndex(Index), delegate (TORLAFEN.API.Order Order)
            {
                return new Order(Order);
            });
        }

        public override string ToString()
        {
            return _native.ToString();
        }

        /// <summary>
        /// The same positional lookup as GetByIndex, not a lookup by key.
        /// </summary>
        public IOrder ItemByIndex(int key)
        {
            return Converter.Intf<IOrder, TORLAFEN.API.Order>(_native.GetByIndex(key), delegate (TORLAFEN.API.Order Order)
            {
                return new Order(Order);
            });
        }

        /// <summary>
        /// Finds the position by unwrapping the Order and searching the native Values list; an
        /// IOrder of another class throws InvalidCastException.
        /// </summary>
        public int IndexOf(IOrder item)
        {
            return _native.Values.IndexOf(((Order)item)._native);
        }

        /// <summary>
        /// Looks up by integer key through the native indexer, unlike ItemByIndex, which looks up
        /// by position.
        /// </summary>
        public IOrder Item(int key)
        {
            return Converter.Intf<IOrder, TORLAFEN.API.Order>(_native[key], delegate (TORLAFEN.API.Order Order)
            {
                return new Order(Order);
            });
        }

        /// <summary>
        /// Maps a position to its key, so a caller can go from positional order back to the keys
        /// used by Item and ContainsKey.
        /// </summary>
        public int KeyByIndex(int indx)
        {
            return _native.Keys[indx];
        }
    }
}
