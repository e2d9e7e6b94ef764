/*
 * Wraps a TORLAFEN.API.AvgPositionList for COM clients as a collection of positions keyed by
 * contract, and hands native positions back wrapped in this assembly's Position class. The class
 * extends PositionIDList but declares its own _native field, and the members written here read
 * that field, not the base one. _EnumVariantAvgPositionList serves COM enumeration through
 * _NewEnum, and GetEnumerator serves .NET callers; both walk _native.Values.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using TORLAFEN.API;

namespace TELTEREN
{
	/// <summary>
	/// .NET COM interop class for Position object enumerator.
	/// </summary>
	public class _EnumVariantAvgPositionList : _EnumVariant, System.Runtime.InteropServices.ComTypes.IEnumVARIANT
	{
		public _EnumVariantAvgPositionList(System.Collections.IEnumerator enumerator): base(enumerator)
		{
		}

		public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
		{
			// The converter casts each raw item to TORLAFEN.API.Position before wrapping it, so an
			// item of another type would throw InvalidCastException.
			return Fetch(celt, rgvar, pceltFetched, item => new Position((TORLAFEN.API.Position)item));
		}
	}

	/// <summary>
	/// .NET COM interop class for AvgPositionList object.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[GuidAttribute("1037F1D5-1E68-3D4F-B823-20071698D471")]
	[ComVisible(true)]
	public class AvgPositionList : PositionIDList, IAvgPositionList
	{
		/// <summary>
		/// Hides the base class's _native, so the parameterless constructor leaves this field and
		/// the base field as two separately created lists.
		/// </summary>
		internal	TORLAFEN.API.AvgPositionList		_native = new TORLAFEN.API.AvgPositionList();
		Converter.ConvertDelegate<IPosition, TORLAFEN.API.Position> firstConverter = delegate(TORLAFEN.API.Position Position) { return new Position(Position); };
		Converter.ConvertDelegate<IPosition, TORLAFEN.API.Position> lastConverter = delegate(TORLAFEN.API.Position Position) { return new Position(Position); };
		Converter.ConvertDelegate<IPosition, TORLAFEN.API.Position> getByIndexConverter = delegate(TORLAFEN.API.Position Position) { return new Position(Position); };
		Converter.ConvertDelegate<IPosition, TORLAFEN.API.Position> itemConverter = delegate(TORLAFEN.API.Position Position) { return new Position(Position); };
		Converter.ConvertDelegate<IPosition, TORLAFEN.API.Position> itemByIndexConverter = delegate(TORLAFEN.API.Position Position) { return new Position(Position); };
		Converter.ConvertDelegate<IContract, TORLAFEN.API.Contract> keyByIndexConverter = delegate(TORLAFEN.API.Contract Contract) { return new Contract(Contract); };

		public AvgPositionList()
		{
		}

		/// <summary>
		/// init also goes to the base constructor, so inherited PositionIDList members work on what
		/// the base stores from init rather than on an empty list of their own.
		/// </summary>
		public AvgPositionList(TORLAFEN.API.AvgPositionList init) : base(init)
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

		/// <summary>
		/// DispId -4 is the standard COM DISPID_NEWENUM, which lets COM clients walk the list with
		/// For Each.
		/// </summary>
		[DispId(-4)]
		public object _NewEnum 
		{
			get
			{
				return new _EnumVariantAvgPositionList(_native.Values.GetEnumerator()); 
			}
		}

		/// <summary>
		/// This iterator is lazy and creates new Position wrappers on each pass, so two passes
		/// never hand out the same wrapper object.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			foreach (TORLAFEN.API.Position item in _native.Values)
				yield return new Position(item);
		}

		public IPosition First
		{
			get
			{
				return Converter.Intf<IPosition, TORLAFEN.API.Position>(_native.First, firstConverter); 
			}
		}

		public IPosition Last
		{
			get
			{
				return Converter.Intf<IPosition, TORLAFEN.API.Position>(_native.Last, lastConverter); 
			}
		}

		public bool ContainsKey(IContract key)
		{
			// The key must be this assembly's Contract class; any other IContract implementation
			// throws InvalidCastException at the cast.
			return _native.ContainsKey(((Contract)key)._native); 
		}

		public IPosition GetByIndex(int Index)
		{
			return Converter.Intf<IPosition, TORLAFEN.API.Position>(_native.GetByIndex(Index), getByIndexConverter); 
		}

		public override string ToString()
		{
			return _native.ToString(); 
		}

		public IPosition Item(IContract key)
		{
			return Converter.Intf<IPosition, TORLAFEN.API.Position>(_native[((Contract)key)._native], itemConverter); 
		}

		/// <summary>
		/// This does the same lookup as GetByIndex, since both go through _native.GetByIndex.
		/// </summary>
		public IPosition ItemByIndex(int key)
		{
			return Converter.Intf<IPosition, TORLAFEN.API.Position>(_native.GetByIndex(key), itemByIndexConverter); 
		}

		public int IndexOf(IPosition item)
		{
			// Matches on _nativePos, which only the Position(TORLAFEN.API.Position) constructor
			// sets; a wrapper built through the TORLAFEN.API.IPosition constructor passes null
			// here.
			return (_native.Values.IndexOf(((Position)item)._nativePos)); 
		}

		public IContract KeyByIndex(int indx)
		{
			// Reads _native.Keys directly by position instead of going through GetByIndex like the
			// value lookups.
			return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.Keys[indx], keyByIndexConverter); 
		}
	}
}
