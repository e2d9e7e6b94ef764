/*
 * Exposes a native deal quote to COM as a read-only wrapper. Scalar properties pass straight
 * through, and dates become OLE Automation doubles. The subscription and both quote-data members
 * are handed back inside this assembly's COM classes through Converter.Intf.
 */
using System;
using System.Runtime.InteropServices;

using TORLAFEN.API;
using TORLAFEN.Data;

namespace TELTEREN
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("1037F1D5-1E68-3D4F-B823-200767C07D8F")]
	[ComVisible(true)]
	public class DealQuote : IDealQuote
	{
		/// <summary>
		/// Every member reads from this wrapped native quote. The protected constructor leaves it
		/// null.
		/// </summary>
		internal TORLAFEN.API.DealQuote _native;

		protected DealQuote() {}

		public DealQuote(TORLAFEN.API.DealQuote init)
		{
			_native = init;
		}

		public string ID
		{
			get { return _native.ID; }
		}

		public DealQuoteState State
		{
			get	{ return _native.State; }
		}

		public IDealQuoteSubscription Subscription
		{
			get
			{
				return Converter.Intf<IDealQuoteSubscription, TORLAFEN.API.DealQuoteSubscription>(_native.Subscription,
					delegate(TORLAFEN.API.DealQuoteSubscription DealQuoteSubscription) { return new DealQuoteSubscription(DealQuoteSubscription); });
			}
		}

		public double ValidUntil
		{
			// ToOADate gives whole days plus the time of day as a fraction, so a quote valid until
			// noon ends in .5.
			get { return _native.ValidUntil.ToOADate(); }
		}

		public IDealQuoteData QuoteData
		{
			get
			{
				return Converter.Intf<IDealQuoteData, TORLAFEN.API.DealQuoteData>(_native.QuoteData,
					delegate(TORLAFEN.API.DealQuoteData DealQuoteData) { return new DealQuoteData(DealQuoteData); });
			}
		}

		public IDealQuoteData QuoteData2
		{
			get
			{
				return Converter.Intf<IDealQuoteData, TORLAFEN.API.DealQuoteData>(_native.QuoteData2,
					delegate(TORLAFEN.API.DealQuoteData DealQuoteData) { return new DealQuoteData(DealQuoteData); });
			}
		}

		public override string ToString()
		{
			return _native.ToString();
		}

	}
}
