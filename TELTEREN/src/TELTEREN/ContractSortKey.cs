/*
 * Exposes a native contract sort key to COM, forwarding reads, comparison and text to the wrapped
 * object; its setters accept values but discard them.
 */
using System;

namespace TELTEREN
{
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.Guid("1037F1D5-1E68-3D4F-B823-2007BEAA87DB")]
	public class ContractSortKey : IContractSortKey
	{
		internal TORLAFEN.API.ContractSortKey _native;
		protected ContractSortKey() { }
		public ContractSortKey(TORLAFEN.API.ContractSortKey init)
		{
			_native = init;
		}

		public string BaseSymbol
		{
			get { return _native.BaseSymbol; }
			// Empty setter: assignments from COM succeed but change nothing, and the getter keeps
			// returning the native value. MonthYear behaves the same.
			set { }
		}
		public int MonthYear
		{
			get { return _native.MonthYear; }
			set { }
		}


		/// <summary>
		/// Only another ContractSortKey wrapper is accepted, because the cast is what unwraps its
		/// native key.
		/// </summary>
		public int CompareTo(IContractSortKey other) { return _native.CompareTo(((ContractSortKey)other)._native); }
		public override string ToString() { return _native.ToString(); }
	}
}
