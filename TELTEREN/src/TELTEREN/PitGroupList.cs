/*
 * Presents a native keyed collection of pit groups to COM clients. Every read goes straight to the
 * native collection, and each item handed out is wrapped in a new PitGroup. Items are reached by
 * integer or string key, by position, as First or Last, or by enumeration. _NewEnum serves COM For
 * Each and GetEnumerator serves .NET foreach, and both draw on the native Values.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-20075733B451")]
    public class PitGroupList : IPitGroupList
    {
        /// <summary>
        /// Created up front so the parameterless constructor gives a usable list; the init
        /// constructor replaces it.
        /// </summary>
        internal TORLAFEN.API.PitGroupList _native = new TORLAFEN.API.PitGroupList();

        public PitGroupList()
        {
        }

        public PitGroupList(TORLAFEN.API.PitGroupList init)
        {
            _native = init;
        }

        /// <summary>
        /// DispId -4 marks this as the COM enumerator. It passes the native Values enumerator to
        /// _EnumVariantPitGroupList.
        /// </summary>
        [DispId(-4)]
        public object _NewEnum
        {
            get
            {
                return new _EnumVariantPitGroupList(_native.Values.GetEnumerator());
            }
        }

        /// <summary>
        /// An iterator block: nothing runs until the caller starts enumerating. Each step wraps the
        /// next native value in a new PitGroup, so two passes return different wrapper objects for
        /// the same group.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (TORLAFEN.API.PitGroup item in _native.Values)
                yield return new PitGroup(item);
        }

        public int Count
        {
            get
            {
                return _native.Count;
            }
        }

        public IPitGroup First
        {
            get
            {
                return Converter.Intf<IPitGroup, TORLAFEN.API.PitGroup>(_native.First, delegate (TORLAFEN.API.PitGroup PitGroup)
                {
                    return new PitGroup(PitGroup);
                });
            }
        }

        public IPitGroup Last
        {
            get
            {
                return Converter.Intf<IPitGroup, TORLAFEN.API.PitGroup>(_native.Last, delegate (TORLAFEN.API.PitGroup PitGroup)
                {
                    return new PitGroup(PitGroup);
                });
            }
        }

        public bool ContainsKey(int key)
        {
            return _native.ContainsKey(key);
        }

        public IPitGroup GetByIndex(int Index)
        {
            return Converter.Intf<IPitGroup, TORLAFEN.API.PitGroup>(_native.GetByIndex(Index), delegate (TORLAFEN.API.PitGroup PitGroup)
            {
                return new PitGroup(PitGroup);
            });
        }

        public override string ToString()
        {
            return _native.ToString();
        }

        /// <summary>
        /// Item(string) and Item(int) look up through the native indexer by key, while ItemByIndex
        /// and GetByIndex go by position. Item(7) means the group whose key is 7, not the entry at
        /// position 7.
        /// </summary>
        public IPitGroup Item(string key)
        {
            return Converter.Intf<IPitGroup, TORLAFEN.API.PitGroup>(_native[Converter.CheckNull(key)], delegate (TORLAFEN.API.PitGroup PitGroup)
            {
                return new PitGroup(PitGroup);
            });
        }

        public IPitGroup ItemByIndex(int key)
        {
            return Converter.Intf<IPitGroup, TORLAFEN.API.PitGroup>(_native.GetByIndex(key), delegate (TORLAFEN.API.PitGroup PitGroup)
            {
                return new PitGroup(PitGroup);
            });
        }

        /// <summary>
        /// The argument must be this library's PitGroup. Another IPitGroup implementation throws
        /// InvalidCastException, and null throws NullReferenceException when ._native is read.
        /// </summary>
        public int IndexOf(IPitGroup item)
        {
            return _native.Values.IndexOf(((PitGroup)item)._native);
        }

        public IPitGroup Item(int key)
        {
            return Converter.Intf<IPitGroup, TORLAFEN.API.PitGroup>(_native[key], delegate (TORLAFEN.API.PitGroup PitGroup)
            {
                return new PitGroup(PitGroup);
            });
        }

        /// <summary>
        /// Turns a position into a key, so Item(KeyByIndex(i)) looks up the key found at position i
        /// of the native Keys.
        /// </summary>
        public int KeyByIndex(int indx)
        {
            return _native.Keys[indx];
        }
    }
}
