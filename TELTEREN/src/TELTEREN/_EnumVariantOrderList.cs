/*
 * Lets COM enumerate an order list: Next hands the base Fetch routine a converter that casts each
 * item to a native order and wraps it in an Order.
 */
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
			return Fetch(celt, rgvar, pceltFetched, item => new Order((TORLAFEN.API.Order)item));
		}
	}
}
