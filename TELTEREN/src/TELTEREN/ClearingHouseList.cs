/*
 * Lets COM clients read a TORLAFEN.API.ClearingHouseList, handing back each native ClearingHouse
 * wrapped in a new TELTEREN.ClearingHouse. No state is kept beyond the _native list, which every
 * member reads directly. Lookups work by integer key (ContainsKey, Item(int)), by string
 * (Item(string)) or by position (GetByIndex, ItemByIndex, KeyByIndex, IndexOf). COM enumeration
 * uses _EnumVariantClearingHouseList, and .NET enumeration uses a lazy iterator.
 */
namespace TELTEREN
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-20074D4913C2")]
    public class ClearingHouseList : IClearingHouseList
    {
        /// <summary>
        /// Starts as an empty list; the constructor taking a native list replaces it, and all
        /// members then use that one.
        /// </summary>
        internal TORLAFEN.API.ClearingHouseList _native = new TORLAFEN.API.ClearingHouseList();

        public ClearingHouseList()
        {
        }

        public ClearingHouseList(TORLAFEN.API.ClearingHouseList init)
        {
            this._native = init;
        }

        /// <summary>
        /// The -4 id marks the member that COM For Each loops call to obtain an IEnumVARIANT.
        /// </summary>
        [DispId(-4)]
        public object _NewEnum
        {
            get
            {
                return new _EnumVariantClearingHouseList(_native.Values.GetEnumerator());
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            foreach (TORLAFEN.API.ClearingHouse item in this._native.Values)
                yield return new ClearingHouse(item);
        }

        public int Count
        {
            get
            {
                return _native.Count;
            }
        }

        public IClearingHouse First
        {
            get
            {
                return Converter.Intf<IClearingHouse, TORLAFEN.API.ClearingHouse>(_native.First, delegate (TORLAFEN.API.ClearingHouse ClearingHouse)
                {
                    return new ClearingHouse(ClearingHouse);
                });
            }
        }

        public IClearingHouse Last
        {
            get
            {
                return Converter.Intf<IClearingHouse, TORLAFEN.API.ClearingHouse>(_native.Last, delegate (TORLAFEN.API.ClearingHouse ClearingHouse)
                {
                    return new ClearingHouse(ClearingHouse);
                });
            }
        }

        public bool ContainsKey(int key)
        {
            return this._native.ContainsKey(key);
        }

        /// <summary>
        /// Index counts positions within the values; Item(int) instead passes its argument to the
        /// native indexer as a key.
        /// </summary>
        public IClearingHouse GetByIndex(int Index)
        {
            return Converter.Intf<IClearingHouse, TORLAFEN.API.ClearingHouse>(_native.GetByIndex(Index), delegate (TORLAFEN.API.ClearingHouse ClearingHouse)
            {
                return new ClearingHouse(ClearingHouse);
            });
        }

        public override string ToString()
        {
            return this._native.ToString();
        }

        public IClearingHouse Item(string key)
        {
            // The string key goes through Converter.CheckNull before the native string indexer
            // sees it.
            return Converter.Intf<IClearingHouse, TORLAFEN.API.ClearingHouse>(_native[Converter.CheckNull(key)], delegate (TORLAFEN.API.ClearingHouse ClearingHouse)
            {
                return new ClearingHouse(ClearingHouse);
            });
        }

        public IClearingHouse ItemByIndex(int key)
        {
            return Converter.Intf<IClearingHouse, TORLAFEN.API.ClearingHouse>(_native.GetByIndex(key), delegate (TORLAFEN.API.ClearingHouse ClearingHouse)
            {
                return new ClearingHouse(ClearingHouse);
            });
        }

        /// <summary>
        /// Casts to the concrete ClearingHouse to reach its _native item, so another IClearingHouse
        /// implementation throws InvalidCastException and null throws on the field read.
        /// </summary>
        public int IndexOf(IClearingHouse item)
        {
            return this._native.Values.IndexOf(((ClearingHouse) item)._native);
        }

        public IClearingHouse Item(int key)
        {
            return Converter.Intf<IClearingHouse, TORLAFEN.API.ClearingHouse>(this._native[key], delegate (TORLAFEN.API.ClearingHouse ClearingHouse)
            {
                return new ClearingHouse(ClearingHouse);
            });
        }

        /// <summary>
        /// Returns the key at position indx, the kind of value that ContainsKey and Item(int) take.
        /// </summary>
        public int KeyByIndex(int indx)
        {
            return this._native.Keys[indx];
        }
    }
}
