/*
 * Presents a native TORLAFEN account list to COM and .NET callers as IAccountList and wraps each
 * native account in an Account on the way out. _EnumVariantAccountList serves COM enumeration
 * through _NewEnum, while GetEnumerator serves .NET foreach, and both walk the native Values.
 * Lookups by int, string key or position go to the native list and pass through Converter.Intf
 * with a cached static wrapping delegate. IndexOf and KeyByIndex map between wrappers, positions
 * and keys.
 */
#region Using directives
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
#endregion

namespace TELTEREN
{
	#region Supported Collection Enumeration

	/// <summary>
    /// Supports simple iteration over a collection by a .NET/COM consumer.
    /// </summary>
	public class _EnumVariantAccountList : _EnumVariant, IEnumVARIANT
	{
		#region Constructor

		public _EnumVariantAccountList(IEnumerator enumerator) : base(enumerator)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Return the next element in the enumeration.
		/// </summary>
		public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
		{
			// Passes the COM request (celt items wanted, rgvar to fill, pceltFetched for the
			// count) to the inherited Fetch, with a lambda that casts each raw item to a native
			// account and wraps it.
			return Fetch(celt, rgvar, pceltFetched, item => new Account((TORLAFEN.API.Account)item));
		}

		#endregion
	}

	#endregion Supported Collection Enumeration

	/// <summary>
	/// Required COM Interfaces
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]    
	[Guid("1037F1D5-1E68-3D4F-B823-20073CD8594A")]
	[ComVisible(true)]
	public class AccountList : IAccountList
	{
		// Native instance
		internal TORLAFEN.API.AccountList _native = new TORLAFEN.API.AccountList();

		#region Constructors

		/// <summary>
		/// The field initializer runs before either constructor body. This one therefore leaves an
		/// empty native list, while the other replaces it with the given list.
		/// </summary>
		public AccountList()
		{
		}

		public AccountList(TORLAFEN.API.AccountList init)
		{
			_native = init;
		}		

		#endregion

		/// <summary>
		/// Enumerator
		/// </summary>
		[DispId(-4)]
		public Object _NewEnum
		{
			// Dispatch id -4 marks the standard COM new-enum member, which late-bound clients call
			// to loop with For Each.
			get { return new _EnumVariantAccountList(_native.Values.GetEnumerator()); }
		}

		public IEnumerator GetEnumerator()
		{
			// Runs lazily. Each step wraps the current native account in a new Account, so
			// separate loops never share wrapper objects.
			foreach (TORLAFEN.API.Account item in _native.Values)
				yield return new Account(item);
		}

		public int Count
		{
			get { return _native.Count; }
		}

		private static Converter.ConvertDelegate<IAccount, TORLAFEN.API.Account> firstConverter;
		public IAccount First
		{
			get{ return Converter.Intf(_native.First,
					 firstConverter ?? (firstConverter = (account) => { return new Account(account);}));}
		}

		private static Converter.ConvertDelegate<IAccount, TORLAFEN.API.Account> lastConverter;
		public IAccount Last
		{
			get{ return Converter.Intf(_native.Last,
					 lastConverter ?? (lastConverter = (account) => { return new Account(account);}));}
		}

		public bool ContainsKey(int key)
		{
			return _native.ContainsKey(key);
		}

		private static Converter.ConvertDelegate<IAccount, TORLAFEN.API.Account> getByIndexConverter;
		public IAccount GetByIndex(int Index)
		{
			// Goes by position through the native GetByIndex. ItemByIndex does the same with its
			// own cached converter.
			return Converter.Intf(_native.GetByIndex(Index),
					 getByIndexConverter ?? (getByIndexConverter = (account) => { return new Account(account);}));
		}

		#region Methods

		public override string ToString()
		{
			return _native.ToString();
		}

		#endregion

		private static Converter.ConvertDelegate<IAccount, TORLAFEN.API.Account> itemByKeyConverter;
		public IAccount Item(string key)
		{
			return Converter.Intf(_native[Converter.CheckNull(key)],
					 itemByKeyConverter ?? (itemByKeyConverter = (account) => { return new Account(account);}));
		}

		private static Converter.ConvertDelegate<IAccount, TORLAFEN.API.Account> itemByIndexConverter;
		public IAccount ItemByIndex(int key)
		{
			return Converter.Intf(_native.GetByIndex(key),
					 itemByIndexConverter ?? (itemByIndexConverter = (account) => { return new Account(account);}));
		}

		public int IndexOf(IAccount item)
		{
			// The cast reaches the wrapped native account to search for. An IAccount that is not
			// this Account class throws InvalidCastException, and a null item throws
			// NullReferenceException.
			return _native.Values.IndexOf(((Account)item)._native);
		}

		private static Converter.ConvertDelegate<IAccount, TORLAFEN.API.Account> itemByIdConverter;
		public IAccount Item(int key)
		{
			// Passes the int to the native indexer, which is a different path from GetByIndex.
			// ContainsKey tests ints against the same native list.
			return Converter.Intf(_native[key],
					 itemByIdConverter ?? (itemByIdConverter = (account) => { return new Account(account);}));
		}

        public int KeyByIndex(int indx)
        {
            // Maps a position to its key. For example, KeyByIndex(0) gives the key at the first
            // position of the native Keys.
            return _native.Keys[indx];
        }
    }
}
