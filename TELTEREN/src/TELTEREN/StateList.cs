/*
 * Exposes a native keyed TORLAFEN collection of order states to COM and .NET as an IStateList.
 * Lookups go by enumeration, position or integer key, and every returned item is a new State built
 * around the native one. There is no string-key lookup in this list.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-200746F40D81")]
    public class StateList : IStateList
    {
        /// <summary>
        /// Empty native list for COM creation; it is replaced, not filled, when the wrapping
        /// constructor runs.
        /// </summary>
        internal TORLAFEN.API.StateList _native = new TORLAFEN.API.StateList();

        public StateList()
        {
        }

        public StateList(TORLAFEN.API.StateList init)
        {
            _native = init;
        }

        /// <summary>
        /// DISPID -4 is the COM enumeration slot used by For Each; the native values are enumerated
        /// through _EnumVariantStateList.
        /// </summary>
        [DispId(-4)]
        public object _NewEnum
        {
            get
            {
                return new _EnumVariantStateList(_native.Values.GetEnumerator());
            }
        }

        /// <summary>
        /// Each iteration step yields a new State wrapper, built only when the caller advances.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (TORLAFEN.API.State item in _native.Values)
                yield return new State(item);
        }

        public int Count
        {
            get
            {
                return _native.Count;
            }
        }

        public IState First
        {
            get
            {
                return Converter.Intf<IState, TORLAFEN.API.State>(_native.First, delegate (TORLAFEN.API.State State)
                {
                    return new State(State);
                });
            }
        }

        public IState Last
        {
            get
            {
                return Converter.Intf<IState, TORLAFEN.API.State>(_native.Last, delegate (TORLAFEN.API.State State)
                {
                    return new State(State);
                });
            }
        }

        public bool ContainsKey(int key)
        {
            return _native.ContainsKey(key);
        }

        public IState GetByIndex(int Index)
        {
            return Converter.Intf<IState, TORLAFEN.API.State>(_native.GetByIndex(Index), delegate (TORLAFEN.API.State State)
            {
                return new State(State);
            });
        }

        public override string ToString()
        {
            return _native.ToString();
        }

        public IState ItemByIndex(int key)
        {
            return Converter.Intf<IState, TORLAFEN.API.State>(_native.GetByIndex(key), delegate (TORLAFEN.API.State State)
            {
                return new State(State);
            });
        }

        /// <summary>
        /// Works only for items created by this assembly's State class: the cast throws
        /// InvalidCastException for other IState implementations, and a null item throws
        /// NullReferenceException.
        /// </summary>
        public int IndexOf(IState item)
        {
            return _native.Values.IndexOf(((State)item)._native);
        }

        public IState Item(int key)
        {
            return Converter.Intf<IState, TORLAFEN.API.State>(_native[key], delegate (TORLAFEN.API.State State)
            {
                return new State(State);
            });
        }

        public int KeyByIndex(int indx)
        {
            // Returns the key at a position in the native Keys sequence, which can then be passed
            // to Item or ContainsKey.
            return _native.Keys[indx];
        }
    }
}
