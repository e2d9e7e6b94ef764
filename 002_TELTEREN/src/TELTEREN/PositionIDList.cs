using System;
using System.Runtime.InteropServices;
using System.Collections;
using TORLAFEN.API;

namespace TELTEREN
{
	/// <summary>
	/// .NET COM interop class for Position object enumerator.
	/// </summary>
	public class _EnumVariantPositionIDList : _EnumVariant, System.Runtime.InteropServices.ComTypes.IEnumVARIANT
	{
		public _EnumVariantPositionIDList(System.Collections.IEnumerator enumerator): base(enumerator)
		{
		}

		public new int Next(int celt, object[] rgvar, IntPtr pceltFetched)
		{
			return Fetch(celt, rgvar, pceltFetched, item => new Position((TORLAFEN.API.Position)item));
		}
	}

	/// <summary>
	/// .NET COM interop class for PositionIDList object.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[GuidAttribute("1037F1D5-1E68-3D4F-B823-2007B5F64E3A")]
	[ComVisible(true)]
	public class PositionIDList : IPositionIDList
	{
		internal	TORLAFEN.API.PositionIDList		_native = new TORLAFEN.API.PositionIDList();
		Converter.ConvertDelegate<IPosition, TORLAFEN.API.Position> _f1 = delegate(TORLAFEN.API.Position Position) { return new Position(Position); };
		Converter.ConvertDelegate<IPosition, TORLAFEN.API.Position> _f2 = delegate(TORLAFEN.API.Position Position) { return new Position(Position); };
		Converter.ConvertDelegate<IPosition, TORLAFEN.API.Position> _f3 = delegate(TORLAFEN.API.Position Position) { return new Position(Position); };
		Converter.ConvertDelegate<IPosition, TORLAFEN.API.Position> _f4 = delegate(TORLAFEN.API.Position Position) { return new Position(Position); };
		Converter.ConvertDelegate<IPosition, TORLAFEN.API.Position> _f5 = delegate(TORLAFEN.API.Position Position) { return new Position(Position); };
		Converter.ConvertDelegate<IContract, TORLAFEN.API.Contract> _f6 = delegate(TORLAFEN.API.Contract Contract) { return new Contract(Contract); };

		public PositionIDList()
		{
		}

		public PositionIDList(TORLAFEN.API.PositionIDList init)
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
				return new _EnumVariantPositionIDList(_native.Values.GetEnumerator()); 
			}
		}

		public IEnumerator GetEnumerator()
		{
			foreach (TORLAFEN.API.Position item in _native.Values)
				yield return new Position(item);
		}

		public IPosition First
		{
			get
			{
				return Converter.Intf<IPosition, TORLAFEN.API.Position>(_native.First, _f1); 
			}
		}

		public IPosition Last
		{
			get
			{
				return Converter.Intf<IPosition, TORLAFEN.API.Position>(_native.Last, _f2); 
			}
		}

		public bool ContainsKey(IContract key)
		{
			return _native.ContainsKey(((Contract)key)._native); 
		}

		public IPosition GetByIndex(int Index)
		{
			return Converter.Intf<IPosition, TORLAFEN.API.Position>(_native.GetByIndex(Index), _f3); 
		}

		public override string ToString()
		{
			return _native.ToString(); 
		}

		public IPosition Item(IContract key)
		{
			return Converter.Intf<IPosition, TORLAFEN.API.Position>(((TORLAFEN.API.Position)_native[((Contract)key)._native]), _f4); 
		}

		public IPosition ItemByIndex(int key)
		{
			return Converter.Intf<IPosition, TORLAFEN.API.Position>(_native.GetByIndex(key), _f5); 
		}

		public int IndexOf(IPosition item)
		{
			return (_native.Values.IndexOf(((Position)item)._nativePos)); 
		}

		public IContract KeyByIndex(int indx)
		{
			return Converter.Intf<IContract, TORLAFEN.API.Contract>((TORLAFEN.API.Contract)_native.Keys[indx], _f6); 
		}
	}
}
