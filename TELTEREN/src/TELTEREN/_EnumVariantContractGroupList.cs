namespace TELTEREN
{
	using System;
	using System.Collections;
	using System.Runtime.InteropServices.ComTypes;
	
	//
	// SUPPORTED COLLECTION ENUMERATION
	//	
	/// <summary>Supports simple iteration over a collection by a .NET/COM consumer.</summary>	
	public class _EnumVariantContractGroupList : _EnumVariant, IEnumVARIANT
	{
		public _EnumVariantContractGroupList(
			IEnumerator enumerator):base(enumerator)
		{
		}
		/// <summary>
		/// Each fetched item must be a native ContractGroup; it is wrapped in a new ContractGroup
		/// for the COM caller.
		/// </summary>
		public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
		{
			return Fetch(celt, rgvar, pceltFetched, item => new ContractGroup((TORLAFEN.API.ContractGroup)item));
		}
	}
}
