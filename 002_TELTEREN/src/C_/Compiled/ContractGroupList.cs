namespace TELTEREN
{
	using System;
	using System.Windows.Forms;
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
		public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
		{
			// Return the next element in the enumeration.
			if (celt==1 && enumerator.MoveNext()) 
			{
				rgvar[0] = new ContractGroup((TORLAFEN.API.ContractGroup)enumerator.Current);				
				return 0;
			}
			else 
				return 1;   // S_FALSE
		}
	}
}
