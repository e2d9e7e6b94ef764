/*
 * Exposes a native keyed list of order versions to COM. Every item that leaves the list is a new
 * Version wrapper around the native item, so two reads of the same entry give two distinct wrapper
 * objects. The list can be read by integer key or by position, and COM for-each works through
 * _NewEnum. .NET callers can use GetEnumerator instead. The parameterless constructor starts from
 * an empty native list, and the other one shares the list it is given.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-20074E88A1F6")]
    public class VersionList : IVersionList
    {
        internal TORLAFEN.API.VersionList _native = new TORLAFEN.API.VersionList();

        public VersionList()
        {
        }

        public VersionList(TORLAFEN.API.VersionList init)
        {
            _native = init;
        }

        /// <summary>
        /// DispId -4 is the COM DISPID_NEWENUM slot, which COM clients use for For Each. It hands
        /// over an enumerator over the native values.
        /// </summary>
        [DispId(-4)]
        public object _NewEnum
        {
            get
            {
                return new _EnumVariantVersionList(_native.Values.GetEnumerator());
            }
        }

        public IEnumerator GetEnumerator()
        {
            // This is lazy: a new Version is built for each item only as the caller steps through
            // the list.
            foreach (TORLAFEN.API.Version item in _native.Values)
                yield return new Version(item);
        }

        public int Count
        {
            get
            {
                return _native.Count;
            }
        }

        public IVersion First
        {
            get
            {
                // Converter.Intf gets the native first item and a factory that wraps it. Last,
                // GetByIndex, ItemByIndex and Item below follow the same pattern.
                return Converter.Intf<IVersion, TORLAFEN.API.Version>(_native.First, delegate (TORLAFEN.API.Version Version)
                {
                    return new Version(Version);
                });
            }
        }

        public IVersion Last
        {
            get
            {
                return Converter.Intf<IVersion, TORLAFEN.API.Version>(_native.Last, delegate (TORLAFEN.API.Version Version)
                {
                    return new Version(Version);
                });
            }
        }

        public bool ContainsKey(int key)
        {
            return _native.ContainsKey(key);
        }

        public IVersion GetByIndex(int Index)
        {
            return Converter.Intf<IVersion, TORLAFEN.API.Version>(_native.GetByIndex(Index), delegate (TORLAFEN.API.Version Version)
            {
                return new Version(Version);
            });
        }

        public override string ToString()
        {
            return _native.ToString();
        }

        public IVersion ItemByIndex(int key)
        {
            return Converter.Intf<IVersion, TORLAFEN.API.Version>(_native.GetByIndex(key), delegate (TORLAFEN.API.Version Version)
            {
                return new Version(Version);
            });
        }

        public int IndexOf(IVersion item)
        {
            // The item must be a Version from this assembly, because its _native is searched by
            // reference. Any other IVersion implementation makes the cast throw
            // InvalidCastException.
            return _native.Values.IndexOf(((Version)item)._native);
        }

        public IVersion Item(int key)
        {
            // Looks up by key, not by position. Use ItemByIndex or GetByIndex for a position, and
            // KeyByIndex to turn a position into its key.
            return Converter.Intf<IVersion, TORLAFEN.API.Version>(_native[key], delegate (TORLAFEN.API.Version Version)
            {
                return new Version(Version);
            });
        }

        public int KeyByIndex(int indx)
        {
            return _native.Keys[indx];
        }
    }
}
