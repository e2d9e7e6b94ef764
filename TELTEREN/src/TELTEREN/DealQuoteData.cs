/*
 * Wraps a native deal quote data object for COM. Its settle date is exposed as an OLE Automation
 * double, and ToString is forwarded to the wrapped object.
 */
using TORLAFEN.API;
using System;
using System.Runtime.InteropServices;

namespace TELTEREN
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("1037F1D5-1E68-3D4F-B823-200742BC153B")]
	[ComVisible(true)]
	public class DealQuoteData : IDealQuoteData
	{
		internal TORLAFEN.API.DealQuoteData _native;

		protected DealQuoteData() {}

		public DealQuoteData(TORLAFEN.API.DealQuoteData init)
		{
			_native = init;
		}

		public double SettleDate
		{
			get { return _native.SettleDate.ToOADate(); }
		}

		public override string ToString()
		{
			return _native.ToString();
		}
	}
}
