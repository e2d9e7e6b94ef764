/*
 * Exposes a native keyed TORLAFEN route collection to COM and .NET callers as an IRouteList. Items
 * are reached by enumeration, by position, by integer key or by string key, and each access wraps
 * the native route in a new Route; nothing is cached between calls. IndexOf and KeyByIndex map
 * between wrappers, positions and keys through the native Values and Keys sequences.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-2007D5525BF0")]
    public class RouteList : IRouteList
    {
        internal TORLAFEN.API.RouteList _native = new TORLAFEN.API.RouteList();

        public RouteList()
        {
        }

        public RouteList(TORLAFEN.API.RouteList init)
        {
            _native = init;
        }

        /// <summary>
        /// DispId -4 marks this as the COM new-enum member that For Each in VB and VBA asks for; it
        /// hands an enumerator over the native values to _EnumVariantRouteList.
        /// </summary>
        [DispId(-4)]
        public object _NewEnum
        {
            get
            {
                return new _EnumVariantRouteList(_native.Values.GetEnumerator());
            }
        }

        /// <summary>
        /// Lazy iterator for .NET callers: each step yields a new Route around the next native
        /// value, so two passes give distinct wrapper objects for the same route.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (TORLAFEN.API.Route item in _native.Values)
                yield return new Route(item);
        }

        public int Count
        {
            get
            {
                return _native.Count;
            }
        }

        public IRoute First
        {
            get
            {
                return Converter.Intf<IRoute, TORLAFEN.API.Route>(_native.First, delegate (TORLAFEN.API.Route Route)
                {
                    return new Route(Route);
                });
            }
        }

        public IRoute Last
        {
            get
            {
                return Converter.Intf<IRoute, TORLAFEN.API.Route>(_native.Last, delegate (TORLAFEN.API.Route Route)
                {
                    return new Route(Route);
                });
            }
        }

        public bool ContainsKey(int key)
        {
            return _native.ContainsKey(key);
        }

        public IRoute GetByIndex(int Index)
        {
            return Converter.Intf<IRoute, TORLAFEN.API.Route>(_native.GetByIndex(Index), delegate (TORLAFEN.API.Route Route)
            {
                return new Route(Route);
            });
        }

        public override string ToString()
        {
            return _native.ToString();
        }

        /// <summary>
        /// The string key passes through Converter.CheckNull before it reaches the native string
        /// indexer.
        /// </summary>
        public IRoute Item(string key)
        {
            return Converter.Intf<IRoute, TORLAFEN.API.Route>(_native[Converter.CheckNull(key)], delegate (TORLAFEN.API.Route Route)
            {
                return new Route(Route);
            });
        }

        /// <summary>
        /// Takes the same native GetByIndex path as GetByIndex.
        /// </summary>
        public IRoute ItemByIndex(int key)
        {
            return Converter.Intf<IRoute, TORLAFEN.API.Route>(_native.GetByIndex(key), delegate (TORLAFEN.API.Route Route)
            {
                return new Route(Route);
            });
        }

        /// <summary>
        /// Casts to the concrete Route to reach its native object, so an IRoute from another class
        /// throws InvalidCastException, and a null item throws NullReferenceException.
        /// </summary>
        public int IndexOf(IRoute item)
        {
            return _native.Values.IndexOf(((Route)item)._native);
        }

        public IRoute Item(int key)
        {
            return Converter.Intf<IRoute, TORLAFEN.API.Route>(_native[key], delegate (TORLAFEN.API.Route Route)
            {
                return new Route(Route);
            });
        }

        public int KeyByIndex(int indx)
        {
            return _native.Keys[indx];
        }
    }
}
