/*
 * Three read-only COM wrappers over native lists of unsigned integers, floats and strings, which
 * DOM.cs uses for its depth-of-market columns. Each exposes Length and a positional Item that
 * reads the native indexer, and each starts with an empty native list unless one is passed in.
 */
using System;

namespace TELTEREN
{
	[System.Runtime.InteropServices.Guid("1037F1D5-1E68-3D4F-B823-200725A58240")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class UintList : IUintList
	{
		/// <summary>
		/// Replaced by the constructor argument when one is given; the parameterless constructor
		/// keeps this empty list.
		/// </summary>
		internal TORLAFEN.API.Bases.UintList _native = new TORLAFEN.API.Bases.UintList();
		
		public UintList()
		{}
		public UintList(TORLAFEN.API.Bases.UintList init)
		{
			_native = init;
		}

		public int Length
		{
			get { return _native.Length; }
		}

		public override string ToString() { return _native.ToString(); }
		/// <summary>
		/// The explicit cast narrows each native element to Int32. In C#'s default unchecked
		/// context, a value above 2147483647 wraps to a negative number, so 4294967295 comes back
		/// as -1.
		/// </summary>
		public System.Int32 Item(System.Int32 index) { return (Int32)_native[index]; }
	}

	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.Guid("1037F1D5-1E68-3D4F-B823-2007C0051957")]
	public class FloatList : IFloatList
	{
		internal TORLAFEN.API.Bases.FloatList _native = new TORLAFEN.API.Bases.FloatList();
		
		public FloatList()
		{}
		public FloatList(TORLAFEN.API.Bases.FloatList init)
		{
			_native = init;
		}

		public int Length
		{
			get { return _native.Length; }
		}

		public override string ToString() { return _native.ToString(); }
		/// <summary>
		/// Returns the native Single unchanged, with no narrowing cast as in UintList.Item.
		/// </summary>
		public System.Single Item(System.Int32 index) { return _native[index]; }
	}

	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("1037F1D5-1E68-3D4F-B823-20074AA56144")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class StringList : IStringList
	{
		internal TORLAFEN.API.Bases.StringList _native = new TORLAFEN.API.Bases.StringList();

		public StringList()
		{}
		public StringList(TORLAFEN.API.Bases.StringList init)
		{
			_native = init;
		}

		public int Length
		{
			get { return _native.Length; }
		}

		public override string ToString() { return _native.ToString(); }
		public System.String Item(System.Int32 index) { return _native[index]; }
	}
}
