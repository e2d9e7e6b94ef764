/*
 * Exposes a native command collection to COM clients as a read-only, keyed and ordered list. Each
 * accessor forwards to the wrapped native list and wraps each native command it returns in a new
 * Command, either through Converter.Intf or with a direct constructor call. Enumeration has two
 * routes: _NewEnum serves COM For Each through _EnumVariantCommandList, and GetEnumerator serves
 * .NET iteration. The two _EnumVariant subclasses give the base Fetch a projection that builds the
 * wrapper for each item.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace TELTEREN
{
	#region _EnumVariant
	public class _EnumVariantVersionList : _EnumVariant, IEnumVARIANT
	{
		public _EnumVariantVersionList(System.Collections.IEnumerator enumerator) :
			base(enumerator)
		{ }

		public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
		{
			// Fetch pulls up to celt items from the enumerator, and this lambda turns each native
			// Version into its COM-facing Version wrapper before it goes into rgvar.
			return Fetch(celt, rgvar, pceltFetched, item => new Version((TORLAFEN.API.Version)item));
		}
	}
	public class _EnumVariantCommandList : _EnumVariant, IEnumVARIANT
	{
		public _EnumVariantCommandList(System.Collections.IEnumerator enumerator) :
			base(enumerator)
		{ }

		public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
		{
			// Works like the version enumerator, but wraps each native Command in a Command.
			return Fetch(celt, rgvar, pceltFetched, item => new Command((TORLAFEN.API.Command)item));
		}
	}
	#endregion

	[ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-2007A1E10C3A")]
    [ComVisible(true)]
    public class CommandList : ICommandList
    {
		#region Private Constants, Members and Constructors

		/// <summary>
		/// The field initializer gives the parameterless constructor an empty native list, and the
		/// other constructor replaces it with the one supplied.
		/// </summary>
		internal TORLAFEN.API.CommandList _native = new TORLAFEN.API.CommandList();

		public CommandList()
		{
		}

		public CommandList(TORLAFEN.API.CommandList init)
		{
			this._native = init;
		}

		#endregion

		#region ICommandList Member

        public ICommand CreateCommand
        {
            get { return Converter.Intf<ICommand, TORLAFEN.API.Command>(_native.CreateCommand, Command => new Command(Command)); }
        }

        public ICommand Pending
        {
            get { return Converter.Intf<ICommand, TORLAFEN.API.Command>(_native.Pending, Command => new Command(Command)); }
        }

        #region ICollection<Command> Members

        public int Count
		{
			get { return _native.Count; }
		}

		/// <summary>
		/// DispId -4 is the standard COM enumerator id, so COM For Each loops ask for this
		/// property. It enumerates the native values, not the keys.
		/// </summary>
		[DispId(-4)]
		public object _NewEnum
		{
			get
			{
				return new _EnumVariantCommandList(_native.Values.GetEnumerator());
			}
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			// Yields lazily, creating a new Command wrapper for each value, so two passes give
			// distinct wrapper objects for the same native command.
			foreach (TORLAFEN.API.Command item in _native.Values)
				yield return new Command(item);
		}

        #endregion #region ICollection<Command> Members

        #region IList<Command> Member

        /// <summary>
        /// Looks up by key, unlike ItemByIndex and GetByIndex, which look up by position.
        /// </summary>
        public ICommand Item(int key)
        { return Converter.Intf<ICommand, TORLAFEN.API.Command>(_native[key], Command => new Command(Command)); }

        public ICommand ItemByIndex(int key)
        { return Converter.Intf<ICommand, TORLAFEN.API.Command>(_native.GetByIndex(key), Command => new Command(Command)); }

        /// <summary>
        /// Accepts only a Command from this library, because any other ICommand implementation
        /// makes the cast throw InvalidCastException. The search matches on the wrapped native
        /// object, not on the wrapper.
        /// </summary>
        public int IndexOf(ICommand item)
        { return _native.Values.IndexOf(((Command)item)._native); }

        /// <summary>
        /// Maps a position back to its key, the counterpart of ItemByIndex.
        /// </summary>
        public int KeyByIndex(int indx)
        { return _native.Keys[indx]; }

        #endregion #region IList<Command> Member

        #region IOrderedIterable<Command> Member

        public ICommand First
        { get { return Converter.Intf<ICommand, TORLAFEN.API.Command>(_native.First, Command => new Command(Command)); } }

        public ICommand Last
        { get { return Converter.Intf<ICommand, TORLAFEN.API.Command>(_native.Last, Command => new Command(Command)); } }

        #endregion #region IOrderedIterable<Command> Member

        #region IDictionary<int, Command> Member

        public bool ContainsKey(int key)
        { return _native.ContainsKey(key); }

		public ICommand GetByIndex(int Index)
		{ return Converter.Intf<ICommand, TORLAFEN.API.Command>(_native.GetByIndex(Index), Command => new Command(Command)); }

		#endregion #region IDictionary<int, Command> Member

		#endregion #region ICommandList Member

		#region Additional Properties and Methods

		public override string ToString()
		{
			return _native.ToString();
		}

		#endregion #region Additional Properties and Methods
	}
}
