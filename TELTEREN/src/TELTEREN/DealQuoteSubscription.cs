/*
 * Presents a native deal quote subscription to COM as read-only properties. The constructor hands
 * the same native object to the Subscription base and keeps a typed reference of its own, so base
 * and derived members read one object. Dates become OLE Automation doubles and the interval
 * becomes fractional days. Contract and currency values come back inside wrapper classes built by
 * the delegates.
 */
using System;
using System.Runtime.InteropServices;

using TORLAFEN.API;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;

namespace TELTEREN
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("1037F1D5-1E68-3D4F-B823-20076E30ED64")]
	[ComVisible(true)]
	public class DealQuoteSubscription :	Subscription, 
											IDealQuoteSubscription
	{
		/// <summary>
		/// This is a typed alias of the object that is also given to the base constructor. They are
		/// separate fields, so reassigning this one would not change the base's reference.
		/// </summary>
		internal TORLAFEN.API.DealQuoteSubscription _native;

		protected DealQuoteSubscription() {}

		// PUBLIC CONSTRUCTOR
		public DealQuoteSubscription(TORLAFEN.API.DealQuoteSubscription init)
			: base(init)
		{
			_native = init;
		}

		// PUBLIC PROPERTIES

		public int Quantity
		{
			get { return _native.Quantity; }
		}
		public int Quantity2
		{
			get { return _native.Quantity2; }
		}
		public double Interval
		{
			// TotalDays keeps the fraction, so a 90-minute interval returns 0.0625. IntInterval
			// below is passed through unconverted.
			get { return _native.Interval.TotalDays; }
		}
		public int ID
		{
			get { return _native.ID; }
		}
		public OrderSide Side
		{
			get { return _native.Side; }
		}
		public IContract SwapToContract
		{
			get
			{
				return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.SwapToContract,
					delegate(TORLAFEN.API.Contract Contract) { return new Contract(Contract); });
			}
		}
		public IContract Contract
		{
			get
			{
				return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.Contract,
					delegate(TORLAFEN.API.Contract Contract) { return new Contract(Contract); });
			}
		}
		public ICurrency Currency
		{
			get
			{
				return Converter.Intf<ICurrency, TORLAFEN.API.Currency>(_native.Currency,
					delegate(TORLAFEN.API.Currency Currency) { return new Currency(Currency); });
			}
		}
		public double Start
		{
			get	{ return _native.Start.ToOADate(); }
		}
		public double End
		{
			get	{ return _native.End.ToOADate(); }
		}
		public int IntInterval
		{
			get { return _native.IntInterval; }
		}
		public bool IgnoreSessionBoundaries
		{
			get { return _native.IgnoreSessionBoundaries; }
		}
		public bool Updatable
		{
			get	{ return _native.Updatable; }
		}
		public SubscriptionType Type
		{
			get { return _native.Type; }
		}

		// PUBLIC METHODS

		public override string ToString()
		{
			return _native.ToString();
		}
	}
}
