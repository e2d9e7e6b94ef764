/*
 * Exposes a native keyed TORLAFEN trader collection to COM and .NET as an ITraderList. Callers can
 * enumerate it, read First and Last, look up by position, integer key or string key, and map a
 * trader back to its position; each read builds a new Trader around the native trader. IndexOf
 * relies on the argument being a Trader from this assembly so its native object can be found.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-2007E3561521")]
    public class TraderList : ITraderList
    {
        /// <summary>
        /// Empty when COM creates the list; the wrapping constructor replaces it with the given
        /// native list.
        /// </summary>
        internal TORLAFEN.API.TraderList _native = new TORLAFEN.API.TraderList();

        public TraderList()
        {
        }

        public TraderList(TORLAFEN.API.TraderList init)
        {
            _native = init;
        }

        /// <summary>
        /// DISPID -4 is what COM For Each looks for; the native value enumerator is passed to
        /// _EnumVariantTraderList.
        /// </summary>
        [DispId(-4)]
        public object _NewEnum
        {
            get
            {
                return new _EnumVariantTraderList(_native.Values.GetEnumerator());
            }
        }

        /// <summary>
        /// Deferred: no Trader is built until the caller moves to it, and each pass builds new
        /// ones.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (TORLAFEN.API.Trader item in _native.Values)
                yield return new Trader(item);
        }

        public int Count
        {
            get
            {
                return _native.Count;
            }
        }

        public ITrader First
        {
            get
            {
                return Converter.Intf<ITrader, TORLAFEN.API.Trader>(_native.First, delegate (TORLAFEN.API.Trader Trader)
                {
                    return new Trader(Trader);
                });
            }
        }

        public ITrader Last
        {
            get
            {
                return Converter.Intf<ITrader, TORLAFEN.API.Trader>(_native.Last, delegate (TORLAFEN.API.Trader Trader)
                {
                    return new Trader(Trader);
                });
            }
        }

        public bool ContainsKey(int key)
        {
            return _native.ContainsKey(key);
        }

        public ITrader GetByIndex(int Index)
        {
            return Converter.Intf<ITrader, TORLAFEN.API.Trader>(_native.GetByIndex(Index), delegate (TORLAFEN.API.Trader Trader)
            {
                return new Trader(Trader);
            });
        }

        public override string ToString()
        {
            return _native.ToString();
        }

        /// <summary>
        /// The string key passes through Converter.CheckNull before the native string indexer sees
        /// it.
        /// </summary>
        public ITrader Item(string key)
        {
            return Converter.Intf<ITrader, TORLAFEN.API.Trader>(_native[Converter.CheckNull(key)], delegate (TORLAFEN.API.Trader Trader)
            {
                return new Trader(Trader);
            });
        }

        /// <summary>
        /// Same native GetByIndex call as the GetByIndex method.
        /// </summary>
        public ITrader ItemByIndex(int key)
        {
            return Converter.Intf<ITrader, TORLAFEN.API.Trader>(_native.GetByIndex(key), delegate (TORLAFEN.API.Trader Trader)
            {
                return new Trader(Trader);
            });
        }

        /// <summary>
        /// Casts to Trader, so other ITrader implementations throw InvalidCastException and a null
        /// item throws NullReferenceException.
        /// </summary>
        public int IndexOf(ITrader item)
        {
            return _native.Values.IndexOf(((Trader)item)._native);
        }

        public ITrader Item(int key)
        {
            return Converter.Intf<ITrader, TORLAFEN.API.Trader>(_native[key], delegate (TORLAFEN.API.Trader Trader)
            {
                return new Trader(Trader);
            });
        }

        /// <summary>
        /// Returns the key at a position in the native Keys sequence.
        /// </summary>
        public int KeyByIndex(int indx)
        {
            return _native.Keys[indx];
        }
    }
}
