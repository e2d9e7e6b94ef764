using System;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;

namespace TELTEREN
{
	public class _EnumVariantOrderList : _EnumVariant, IEnumVARIANT
	{
		public _EnumVariantOrderList(IEnumerator enumerator) : base(enumerator) { }
		public int Next(int celt, object[] rgvar, IntPtr pceltFetched) 
		{
			if(celt == 1 && enumerator.MoveNext())
			{ 
				rgvar[0] = new Order((TORLAFEN.API.Order)enumerator.Current);
				return 0; 
			}
			return 1;
		}
	}
}
