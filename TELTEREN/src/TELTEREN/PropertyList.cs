/*
 * Wraps a native string-keyed property list for COM, returning values by key or by position and
 * keys by position.
 */
using System;

namespace TELTEREN
{
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.Guid("1037F1D5-1E68-3D4F-B823-20078C4FB531")]
	public class PropertyList : IPropertyList
	{
		/// <summary>
		/// An empty native list for the parameterless constructor, replaced when a native list is
		/// passed in.
		/// </summary>
		internal TORLAFEN.API.PropertyList _native = new TORLAFEN.API.PropertyList();

		public PropertyList() { }
		public PropertyList(TORLAFEN.API.PropertyList init)
		{
			_native = init;
		}

		public int Count { get  { return _native.Count; } }
		public string First { get  { return _native.First; } }
		public string Last { get  { return _native.Last; } }

		public bool ContainsKey(string key)
		{
			// Keys from COM pass through Converter.CheckNull before the native lookup; Item does
			// the same.
			return _native.ContainsKey(Converter.CheckNull(key)); 
		}
		public string GetByIndex(int Index)
		{
			return _native.GetByIndex(Index);
		}

		public override string ToString() { return _native.ToString(); }
		public string Item(string key) { return _native[Converter.CheckNull(key)]; }
		/// <summary>
		/// A positional read, identical to GetByIndex.
		/// </summary>
		public string ItemByIndex(int key) { return _native.GetByIndex(key); }
		public string KeyByIndex(Int32 indx) { return _native.Keys[indx]; }
	}
}
