/*
 * Wraps a TORLAFEN.API.DetailedPositionList for COM clients as a collection that maps each
 * contract to a whole position list rather than to a single position. Its members unwrap IContract
 * arguments to their native contracts and call the native list. Returned TORLAFEN.API.PositionList
 * or Position objects are wrapped in this assembly's classes through the converter delegates. Add
 * is the only member here that changes the list. COM enumeration goes through
 * _EnumVariantDetailedPositionList from _NewEnum, and .NET enumeration goes through GetEnumerator,
 * both over _native.Values.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using TORLAFEN.API;

namespace TELTEREN
{
	/// <summary>
	/// .NET COM interop class for PositionList object enumerator.
	/// </summary>
	public class _EnumVariantDetailedPositionList : _EnumVariant, System.Runtime.InteropServices.ComTypes.IEnumVARIANT
	{
		public _EnumVariantDetailedPositionList(System.Collections.IEnumerator enumerator): base(enumerator)
		{
		}

		public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
		{
			// The values in this list are whole position lists, so each item is cast and wrapped
			// as PositionList, not as Position.
			return Fetch(celt, rgvar, pceltFetched, item => new PositionList((TORLAFEN.API.PositionList)item));
		}
	}

	/// <summary>
	/// .NET COM interop class for DetailedPositionList object.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[GuidAttribute("1037F1D5-1E68-3D4F-B823-20078B730E8C")]
	[ComVisible(true)]
	public class DetailedPositionList : IDetailedPositionList
	{
		/// <summary>
		/// The parameterless constructor keeps this empty list, and the other constructor replaces
		/// it with the caller's object.
		/// </summary>
		internal	TORLAFEN.API.DetailedPositionList		_native = new TORLAFEN.API.DetailedPositionList();
		Converter.ConvertDelegate<IPositionList, TORLAFEN.API.PositionList> firstConverter = delegate(TORLAFEN.API.PositionList PositionList) { return new PositionList(PositionList); };
		Converter.ConvertDelegate<IPositionList, TORLAFEN.API.PositionList> lastConverter = delegate(TORLAFEN.API.PositionList PositionList) { return new PositionList(PositionList); };
		/// <summary>
		/// Unlike the other converters, this one produces a single position, for GetOpenPosition.
		/// </summary>
		Converter.ConvertDelegate<IPosition, TORLAFEN.API.Position> openPositionConverter = delegate(TORLAFEN.API.Position Position) { return new Position(Position); };
		Converter.ConvertDelegate<IPositionList, TORLAFEN.API.PositionList> getByIndexConverter = delegate(TORLAFEN.API.PositionList PositionList) { return new PositionList(PositionList); };
		Converter.ConvertDelegate<IPositionList, TORLAFEN.API.PositionList> itemConverter = delegate(TORLAFEN.API.PositionList PositionList) { return new PositionList(PositionList); };
		Converter.ConvertDelegate<IPositionList, TORLAFEN.API.PositionList> itemByIndexConverter = delegate(TORLAFEN.API.PositionList PositionList) { return new PositionList(PositionList); };
		Converter.ConvertDelegate<IContract, TORLAFEN.API.Contract> keyByIndexConverter = delegate(TORLAFEN.API.Contract Contract) { return new Contract(Contract); };

		public DetailedPositionList()
		{
		}

		/// <summary>
		/// init is stored, not copied, so entries added through Add are visible to anyone else
		/// holding the same native list.
		/// </summary>
		public DetailedPositionList(TORLAFEN.API.DetailedPositionList init)
		{
			_native = init;
		}


		public int Count
		{
			get
			{
				return _native.Count;
			}
		}

		[DispId(-4)]
		public object _NewEnum 
		{
			get
			{
				// This enumerates values only; a COM caller that needs the contract for an entry
				// uses KeyByIndex.
				return new _EnumVariantDetailedPositionList(_native.Values.GetEnumerator()); 
			}
		}

		public IEnumerator GetEnumerator()
		{
			// The foreach casts each value to TORLAFEN.API.PositionList, and every pass creates
			// new wrappers.
			foreach (TORLAFEN.API.PositionList item in _native.Values)
				yield return new PositionList(item);
		}

		public IPositionList First
		{
			get
			{
				return Converter.Intf<IPositionList, TORLAFEN.API.PositionList>(_native.First, firstConverter); 
			}
		}

		public IPositionList Last
		{
			get
			{
				return Converter.Intf<IPositionList, TORLAFEN.API.PositionList>(_native.Last, lastConverter); 
			}
		}

		public void Add(IContract contract, IPositionList poslist)
		{
			// Both arguments must be this assembly's Contract and PositionList classes; otherwise
			// a cast throws InvalidCastException before the native Add is reached.
			_native.Add(((Contract)contract)._native, ((PositionList)poslist)._native); 
		}

		public IPosition GetOpenPosition(IContract contract)
		{
			// The lookup uses the unwrapped native contract, and the single position the native
			// list returns is wrapped as Position.
			return Converter.Intf<IPosition, TORLAFEN.API.Position>(_native.GetOpenPosition(((Contract)contract)._native), openPositionConverter); 
		}

		public bool ContainsKey(IContract key)
		{
			return _native.ContainsKey(((Contract)key)._native); 
		}

		public IPositionList GetByIndex(int Index)
		{
			return Converter.Intf<IPositionList, TORLAFEN.API.PositionList>(_native.GetByIndex(Index), getByIndexConverter); 
		}

		public override string ToString()
		{
			return _native.ToString(); 
		}

		public IPositionList Item(IContract key)
		{
			// The native indexer is called with the unwrapped contract, so the same cast rule as
			// ContainsKey applies.
			return Converter.Intf<IPositionList, TORLAFEN.API.PositionList>(_native[((Contract)key)._native], itemConverter); 
		}

		public IPositionList ItemByIndex(int key)
		{
			return Converter.Intf<IPositionList, TORLAFEN.API.PositionList>(_native.GetByIndex(key), itemByIndexConverter); 
		}

		public int IndexOf(IPositionList item)
		{
			// Compares by the wrapped native object, so a different wrapper around the same
			// TORLAFEN.API.PositionList yields the same index.
			return (_native.Values.IndexOf(((PositionList)item)._native)); 
		}

		public IContract KeyByIndex(int indx)
		{
			return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.Keys[indx], keyByIndexConverter); 
		}
	}
}
