/*
 * Makes a native list of compound position groups usable from COM and .NET as
 * ICompoundPositionGroupList, in the same shape as the account list wrapper. _NewEnum gives COM
 * clients an _EnumVariantCompoundPositionGroupList over the native Values, and GetEnumerator
 * serves .NET loops over those same values. Both wrap each native group in a
 * CompoundPositionGroup. Lookups by int, string key or position go to the native list and through
 * Converter.Intf with a static delegate created on first use. IndexOf and KeyByIndex convert
 * between wrappers, positions and keys.
 */
namespace TELTEREN
{
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	
	//
	// SUPPORTED COLLECTION ENUMERATION
	//	
	/// <summary>Supports simple iteration over a collection by a .NET/COM consumer.</summary>	
	public class _EnumVariantCompoundPositionGroupList : _EnumVariant, IEnumVARIANT
	{
		public _EnumVariantCompoundPositionGroupList(
			IEnumerator enumerator):base(enumerator)
		{
		}
		public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
		{
			// Fetch receives the COM arguments and a lambda that casts each raw enumerator item to
			// a native group before wrapping it. An item of another type throws
			// InvalidCastException.
			return Fetch(celt, rgvar, pceltFetched, item => new CompoundPositionGroup((TORLAFEN.API.CompoundPositionGroup)item));
		}
	}
	//
	// REQUIRED COM INTERFACES
	//
	/// <summary>Summary description for CompoundPositionGroupList.</summary>
	[ClassInterface(ClassInterfaceType.None)]    
	[Guid("1037F1D5-1E68-3D4F-B823-20071930709F")]
	[ComVisible(true)]
	public class CompoundPositionGroupList : ICompoundPositionGroupList
	{
		/// <summary>
		/// Starts as an empty native list, which the parameterless constructor keeps and the other
		/// constructor replaces.
		/// </summary>
		internal TORLAFEN.API.CompoundPositionGroupList _native = new TORLAFEN.API.CompoundPositionGroupList();
		
		public CompoundPositionGroupList()
		{
		}
		public CompoundPositionGroupList(TORLAFEN.API.CompoundPositionGroupList init)
		{
			_native = init;
		}
		/// <summary>
		/// Dispatch id -4 is the COM new-enum id, which late-bound clients call to start a For
		/// Each.
		/// </summary>
		[DispId(-4)]
		public Object _NewEnum
		{
			get
			{
				return new _EnumVariantCompoundPositionGroupList(
					_native.Values.GetEnumerator());
			}
		}
		public IEnumerator GetEnumerator()
		{
			// Lazy, so no wrapper exists until the caller advances, and each advance wraps the
			// current native group anew.
			foreach (TORLAFEN.API.CompoundPositionGroup item in _native.Values)
				yield return new CompoundPositionGroup(item);
		}
		public int Count
		{
			get
			{
				return _native.Count;
			}
		}
		private static Converter.ConvertDelegate<ICompoundPositionGroup, TORLAFEN.API.CompoundPositionGroup> firstConverter;
		public ICompoundPositionGroup First
		{
			get
			{
				return Converter.Intf(
					_native.First,
					firstConverter ?? (firstConverter = (TORLAFEN.API.CompoundPositionGroup CompoundPositionGroup) =>
					{
						return new CompoundPositionGroup(
							CompoundPositionGroup);
					}));
			}
		}
		private static Converter.ConvertDelegate<ICompoundPositionGroup, TORLAFEN.API.CompoundPositionGroup> lastConverter;
		public ICompoundPositionGroup Last
		{
			get
			{
				return Converter.Intf(
					_native.Last,
					lastConverter ?? (lastConverter = (TORLAFEN.API.CompoundPositionGroup CompoundPositionGroup) =>
					{
						return new CompoundPositionGroup(
							CompoundPositionGroup);
					}));
			}
		}
		public bool ContainsKey(
			int key)
		{
			return _native.ContainsKey(
				key);
		}
		private static Converter.ConvertDelegate<ICompoundPositionGroup, TORLAFEN.API.CompoundPositionGroup> getByIndexConverter;
		public ICompoundPositionGroup GetByIndex(
			int Index)
		{
			// Goes by position through the native GetByIndex. ItemByIndex repeats this lookup
			// under its own cached converter.
			return Converter.Intf(
				_native.GetByIndex(
					Index),
				getByIndexConverter ?? (getByIndexConverter = (TORLAFEN.API.CompoundPositionGroup CompoundPositionGroup) =>
				{
					return new CompoundPositionGroup(
						CompoundPositionGroup);
				}));
		}
		public override string ToString()
		{
			return _native.ToString();
		}
		private static Converter.ConvertDelegate<ICompoundPositionGroup, TORLAFEN.API.CompoundPositionGroup> itemByKeyConverter;
		public ICompoundPositionGroup Item(
			string key)
		{
			// The string key passes through Converter.CheckNull before it reaches the native
			// string indexer.
			return Converter.Intf(
				_native[
					Converter.CheckNull(key)],
				itemByKeyConverter ?? (itemByKeyConverter = (TORLAFEN.API.CompoundPositionGroup CompoundPositionGroup) =>
				{
					return new CompoundPositionGroup(
						CompoundPositionGroup);
				}));
		}
		private static Converter.ConvertDelegate<ICompoundPositionGroup, TORLAFEN.API.CompoundPositionGroup> itemByIndexConverter;
		public ICompoundPositionGroup ItemByIndex(
			int key)
		{
			return Converter.Intf(
				_native.GetByIndex(key),
				itemByIndexConverter ?? (itemByIndexConverter = (TORLAFEN.API.CompoundPositionGroup CompoundPositionGroup) =>
				{
					return new CompoundPositionGroup(
						CompoundPositionGroup);
				}));
		}
		public int IndexOf(
			ICompoundPositionGroup item)
		{
			// Casts to CompoundPositionGroup to search the native Values for the wrapped group. A
			// null item or another ICompoundPositionGroup implementation throws instead of
			// returning an index.
			return _native.Values.IndexOf(
				(
				(CompoundPositionGroup)item)._native);
		}
		private static Converter.ConvertDelegate<ICompoundPositionGroup, TORLAFEN.API.CompoundPositionGroup> itemByIdConverter;
		public ICompoundPositionGroup Item(
			int key)
		{
			// Sends the int to the native indexer, a different path from GetByIndex. ContainsKey
			// tests ints against the same native list.
			return Converter.Intf(
				_native[
					key],
				itemByIdConverter ?? (itemByIdConverter = (TORLAFEN.API.CompoundPositionGroup CompoundPositionGroup) =>
				{
					return new CompoundPositionGroup(
						CompoundPositionGroup);
				}));
		}
		public int KeyByIndex(
			int indx)
		{
			// Reads the key at a position. For example, KeyByIndex(0) gives the first entry of the
			// native Keys.
			return _native.Keys[indx];
		}
	}
}
