/*
 * Presents a native depth-of-market snapshot to COM. Bid and ask sizes, price levels and exchange
 * names are each wrapped through Converter.Intf in a list class from ValueLists.cs, and the last
 * update time becomes an OLE Automation date.
 */
using System;

namespace TELTEREN
{
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.Guid("1037F1D5-1E68-3D4F-B823-2007FB498935")]
	public class DOM : IDOM
	{
		/// <summary>
		/// The native depth snapshot behind all members; the protected constructor leaves it null
		/// for a derived class to set.
		/// </summary>
		internal TORLAFEN.API.DOM _native;
		protected DOM() { }
		public DOM(TORLAFEN.API.DOM init)
		{
			_native = init;
		}

		public IUintList BidSizes { get { return Converter.Intf<IUintList, TORLAFEN.API.Bases.UintList>(_native.BidSizes, delegate(TORLAFEN.API.Bases.UintList UintList) { return new UintList(UintList); }); } }
		public IUintList AskSizes { get { return Converter.Intf<IUintList, TORLAFEN.API.Bases.UintList>(_native.AskSizes, delegate(TORLAFEN.API.Bases.UintList UintList) { return new UintList(UintList); }); } }
		public IFloatList BidLevels { get { return Converter.Intf<IFloatList, TORLAFEN.API.Bases.FloatList>(_native.BidLevels, delegate(TORLAFEN.API.Bases.FloatList FloatList) { return new FloatList(FloatList); }); } }
		public IFloatList AskLevels { get { return Converter.Intf<IFloatList, TORLAFEN.API.Bases.FloatList>(_native.AskLevels, delegate(TORLAFEN.API.Bases.FloatList FloatList) { return new FloatList(FloatList); }); } }
		/// <summary>
		/// ToOADate yields whole days plus a fractional time of day, so two updates six hours apart
		/// differ by 0.25.
		/// </summary>
		public double LastUpdate { get { return _native.LastUpdate.ToOADate(); } } 
		public IStringList AskExchanges { get { return Converter.Intf<IStringList, TORLAFEN.API.Bases.StringList>(_native.AskExchanges, delegate(TORLAFEN.API.Bases.StringList StringList) { return new StringList(StringList); }); } }
		public IStringList BidExchanges { get { return Converter.Intf<IStringList, TORLAFEN.API.Bases.StringList>(_native.BidExchanges, delegate(TORLAFEN.API.Bases.StringList StringList) { return new StringList(StringList); }); } }
		public override string ToString() { return _native.ToString(); }
	}
}
