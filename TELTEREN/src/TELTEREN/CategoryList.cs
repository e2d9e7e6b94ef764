/*
 * Exposes a TORLAFEN.API.CategoryList to COM clients, wrapping each native TraderCategory it
 * returns in a new TELTEREN.TraderCategory. Every member reads through to the _native list, so the
 * wrapper holds no state of its own. Items can be found by integer key, by position or by string
 * key. Script For Each loops go through _NewEnum and _EnumVariantCategoryList, while .NET code
 * uses GetEnumerator.
 */
namespace TELTEREN
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-20071213136D")]
    public class CategoryList : ICategoryList
    {
        internal TORLAFEN.API.CategoryList _native = new TORLAFEN.API.CategoryList();

        public CategoryList()
        {
        }

        public CategoryList(TORLAFEN.API.CategoryList init)
        {
            this._native = init;
        }

        /// <summary>
        /// DispId -4 is the standard COM id for the enumerator property that For Each asks for;
        /// each read starts a new enumerator over the current values.
        /// </summary>
        [DispId(-4)]
        public object _NewEnum
        {
            get
            {
                return new _EnumVariantCategoryList(_native.Values.GetEnumerator());
            }
        }

        /// <summary>
        /// Written with yield, so one wrapper is created per item as the loop advances, and every
        /// pass yields new wrapper objects for the same native items.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            foreach (TORLAFEN.API.TraderCategory item in this._native.Values)
                yield return new TraderCategory(item);
        }

        public int Count
        {
            get
            {
                return _native.Count;
            }
        }

        public ITraderCategory First
        {
            get
            {
                return Converter.Intf<ITraderCategory, TORLAFEN.API.TraderCategory>(_native.First, delegate (TORLAFEN.API.TraderCategory TraderCategory)
                {
                    return new TraderCategory(TraderCategory);
                });
            }
        }

        public ITraderCategory Last
        {
            get
            {
                return Converter.Intf<ITraderCategory, TORLAFEN.API.TraderCategory>(_native.Last, delegate (TORLAFEN.API.TraderCategory TraderCategory)
                {
                    return new TraderCategory(TraderCategory);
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
        public ITraderCategory GetByIndex(int Index)
        {
            return Converter.Intf<ITraderCategory, TORLAFEN.API.TraderCategory>(_native.GetByIndex(Index), delegate (TORLAFEN.API.TraderCategory TraderCategory)
            {
                return new TraderCategory(TraderCategory);
            });
        }

        public override string ToString()
        {
            return this._native.ToString();
        }

        public ITraderCategory Item(string key)
        {
            return Converter.Intf<ITraderCategory, TORLAFEN.API.TraderCategory>(_native[Converter.CheckNull(key)], delegate (TORLAFEN.API.TraderCategory TraderCategory)
            {
                return new TraderCategory(TraderCategory);
            });
        }

        public ITraderCategory ItemByIndex(int key)
        {
            return Converter.Intf<ITraderCategory, TORLAFEN.API.TraderCategory>(_native.GetByIndex(key), delegate (TORLAFEN.API.TraderCategory TraderCategory)
            {
                return new TraderCategory(TraderCategory);
            });
        }

        /// <summary>
        /// Works only with wrappers of this class: the cast throws InvalidCastException for any
        /// other ITraderCategory implementation, and a null item fails when _native is read.
        /// </summary>
        public int IndexOf(ITraderCategory item)
        {
            return this._native.Values.IndexOf(((TraderCategory) item)._native);
        }

        public ITraderCategory Item(int key)
        {
            return Converter.Intf<ITraderCategory, TORLAFEN.API.TraderCategory>(this._native[key], delegate (TORLAFEN.API.TraderCategory TraderCategory)
            {
                return new TraderCategory(TraderCategory);
            });
        }

        public int KeyByIndex(int indx)
        {
            return this._native.Keys[indx];
        }
    }
}
