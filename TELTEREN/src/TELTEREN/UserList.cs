/*
 * Exposes a native keyed TORLAFEN user collection to COM and .NET as an IUserList, with lookup by
 * position, integer key and string key. The list holds only the native collection; every returned
 * user is a new User around a native one, and IndexOf unwraps a User to search the native values.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TELTEREN
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-200790E95BB8")]
    public class UserList : IUserList
    {
        /// <summary>
        /// Empty native list when COM creates the object; the wrapping constructor replaces it.
        /// </summary>
        internal TORLAFEN.API.UserList _native = new TORLAFEN.API.UserList();

        public UserList()
        {
        }

        public UserList(TORLAFEN.API.UserList init)
        {
            _native = init;
        }

        /// <summary>
        /// COM new-enum member (DISPID -4) used by For Each, backed by _EnumVariantUserList over
        /// the native values.
        /// </summary>
        [DispId(-4)]
        public object _NewEnum
        {
            get
            {
                return new _EnumVariantUserList(_native.Values.GetEnumerator());
            }
        }

        /// <summary>
        /// A new User is created for each native value as the caller advances.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (TORLAFEN.API.User item in _native.Values)
                yield return new User(item);
        }

        public int Count
        {
            get
            {
                return _native.Count;
            }
        }

        public IUser First
        {
            get
            {
                return Converter.Intf<IUser, TORLAFEN.API.User>(_native.First, delegate (TORLAFEN.API.User User)
                {
                    return new User(User);
                });
            }
        }

        public IUser Last
        {
            get
            {
                return Converter.Intf<IUser, TORLAFEN.API.User>(_native.Last, delegate (TORLAFEN.API.User User)
                {
                    return new User(User);
                });
            }
        }

        public bool ContainsKey(int key)
        {
            return _native.ContainsKey(key);
        }

        public IUser GetByIndex(int Index)
        {
            return Converter.Intf<IUser, TORLAFEN.API.User>(_native.GetByIndex(Index), delegate (TORLAFEN.API.User User)
            {
                return new User(User);
            });
        }

        public override string ToString()
        {
            return _native.ToString();
        }

        /// <summary>
        /// Converter.CheckNull is applied to the key before the native string lookup.
        /// </summary>
        public IUser Item(string key)
        {
            return Converter.Intf<IUser, TORLAFEN.API.User>(_native[Converter.CheckNull(key)], delegate (TORLAFEN.API.User User)
            {
                return new User(User);
            });
        }

        public IUser ItemByIndex(int key)
        {
            return Converter.Intf<IUser, TORLAFEN.API.User>(_native.GetByIndex(key), delegate (TORLAFEN.API.User User)
            {
                return new User(User);
            });
        }

        /// <summary>
        /// Needs a User from this assembly: other IUser implementations fail the cast, and null
        /// fails when _native is read.
        /// </summary>
        public int IndexOf(IUser item)
        {
            return _native.Values.IndexOf(((User)item)._native);
        }

        public IUser Item(int key)
        {
            return Converter.Intf<IUser, TORLAFEN.API.User>(_native[key], delegate (TORLAFEN.API.User User)
            {
                return new User(User);
            });
        }

        /// <summary>
        /// Maps a position to its key through the native Keys sequence.
        /// </summary>
        public int KeyByIndex(int indx)
        {
            return _native.Keys[indx];
        }
    }
}
