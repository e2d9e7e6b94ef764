/*
 * Exposes native TORLAFEN.API lists of contract groups, exchanges, currencies and channels to COM,
 * plus a wrapper for a single native channel. Each list class holds a native list in _native and
 * forwards Count, ContainsKey and KeyByIndex straight to it. Every accessor that returns an
 * element passes the native element through a static converter, which hands it to Converter.Intf
 * with a factory that builds the matching TELTEREN wrapper. Enumeration has two routes:
 * GetEnumerator for .NET callers, and _NewEnum for COM callers. _NewEnum returns an _EnumVariant
 * subclass whose Next casts each raw item and wraps it through the base Fetch.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Runtime.InteropServices;

namespace TELTEREN
{
	[
	 System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None),
	System.Runtime.InteropServices.ComVisible(true),
	System.Runtime.InteropServices.GuidAttribute("1037F1D5-1E68-3D4F-B823-20076A143B0B")
	]
	public class ContractGroupList : TELTEREN.IContractGroupList
	{
	#region Static converters
		/// <summary>
		/// All six converters have the same body: the native value and a factory that builds a new
		/// TELTEREN.ContractGroup go to Converter.Intf. Because each accessor has its own field,
		/// changing how one accessor wraps its result means editing only that field.
		/// </summary>
		private static System.Converter<TORLAFEN.API.ContractGroup,IContractGroup> firstConverter = delegate(TORLAFEN.API.ContractGroup native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IContractGroup,TORLAFEN.API.ContractGroup>(native, delegate(TORLAFEN.API.ContractGroup ContractGroup) {return new TELTEREN.ContractGroup(ContractGroup);});};
		private static System.Converter<TORLAFEN.API.ContractGroup,IContractGroup> lastConverter = delegate(TORLAFEN.API.ContractGroup native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IContractGroup,TORLAFEN.API.ContractGroup>(native, delegate(TORLAFEN.API.ContractGroup ContractGroup) {return new TELTEREN.ContractGroup(ContractGroup);});};
		private static System.Converter<TORLAFEN.API.ContractGroup,IContractGroup> getByIndexConverter = delegate(TORLAFEN.API.ContractGroup native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IContractGroup,TORLAFEN.API.ContractGroup>(native, delegate(TORLAFEN.API.ContractGroup ContractGroup) {return new TELTEREN.ContractGroup(ContractGroup);});};
		private static System.Converter<TORLAFEN.API.ContractGroup,IContractGroup> itemByNameConverter = delegate(TORLAFEN.API.ContractGroup native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IContractGroup,TORLAFEN.API.ContractGroup>(native, delegate(TORLAFEN.API.ContractGroup ContractGroup) {return new TELTEREN.ContractGroup(ContractGroup);});};
		private static System.Converter<TORLAFEN.API.ContractGroup,IContractGroup> itemByIndexConverter = delegate(TORLAFEN.API.ContractGroup native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IContractGroup,TORLAFEN.API.ContractGroup>(native, delegate(TORLAFEN.API.ContractGroup ContractGroup) {return new TELTEREN.ContractGroup(ContractGroup);});};
		private static System.Converter<TORLAFEN.API.ContractGroup,IContractGroup> itemByIdConverter = delegate(TORLAFEN.API.ContractGroup native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IContractGroup,TORLAFEN.API.ContractGroup>(native, delegate(TORLAFEN.API.ContractGroup ContractGroup) {return new TELTEREN.ContractGroup(ContractGroup);});};
	#endregion
		/// <summary>
		/// A fresh empty native list is the default, so a client that creates the class through the
		/// parameterless constructor sees Count 0, not a null reference.
		/// </summary>
		internal TORLAFEN.API.ContractGroupList _native = new TORLAFEN.API.ContractGroupList();
		
		public ContractGroupList()
		{
		}
		
		
		/// <summary>
		/// Replaces the default native list with the caller's; no null check is made on init.
		/// </summary>
		public ContractGroupList(TORLAFEN.API.ContractGroupList init)
		{
			this._native = init;
		}
		
		#region COM API
		#region _NewEnum
		/// <summary>
		/// DispId -4 is the standard new-enumerator id, which lets COM For Each loops iterate the
		/// list. Items are drawn from the native Values enumerator and wrapped one by one as Next
		/// is called.
		/// </summary>
		[System.Runtime.InteropServices.DispIdAttribute(-4)]
		public object _NewEnum { get { return new TELTEREN._EnumVariantContractGroupList(this._native.Values.GetEnumerator());}}
		#endregion
		#region GetEnumerator
		/// <summary>
		/// This is an iterator method, so no wrapper is built until MoveNext runs. Each pass
		/// creates new ContractGroup objects, so two loops over the list yield distinct wrapper
		/// instances for the same native item. Unlike the accessors below, items here are wrapped
		/// directly and do not go through Converter.Intf.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			foreach (TORLAFEN.API.ContractGroup item in this._native.Values)
				yield return new TELTEREN.ContractGroup(item);
		}
		#endregion
	#region Count
	public int Count{get{return this._native.Count;}}
	#endregion
	
	#region First
	/// <summary>
	/// First and Last hand the native end elements to their own converters; the native list decides
	/// what comes back when it is empty.
	/// </summary>
	public TELTEREN.IContractGroup First{get{return TELTEREN.ContractGroupList.firstConverter(this._native.First);}}
	#endregion
	#region Last
	public TELTEREN.IContractGroup Last{get{return TELTEREN.ContractGroupList.lastConverter(this._native.Last);}}
	#endregion
	
	#region ContainsKey
	/// <summary>
	/// Keys are ints, the same kind of key that Item(int) and KeyByIndex use.
	/// </summary>
	public bool ContainsKey(int key)
		{return this._native.ContainsKey(key);}
	#endregion
	#region GetByIndex
	/// <summary>
	/// This is a position lookup and does the same as ItemByIndex; the two differ only in which
	/// converter field they use.
	/// </summary>
	public TELTEREN.IContractGroup GetByIndex(int Index)
		{return TELTEREN.ContractGroupList.getByIndexConverter(this._native.GetByIndex(Index));}
	#endregion
		#region ToString
	public override string ToString()
		{return this._native.ToString();}
	#endregion
	
	#region Item by name
	/// <summary>
	/// The name goes through Converter.CheckNull before it reaches the native string indexer. The
	/// native indexer decides what an unknown name does.
	/// </summary>
	public TELTEREN.IContractGroup Item(string key)
		{return TELTEREN.ContractGroupList.itemByNameConverter(this._native[TELTEREN.Converter.CheckNull(key)]);}
	#endregion
	#region ItemByIndex
	public TELTEREN.IContractGroup ItemByIndex(int key)
		{return TELTEREN.ContractGroupList.itemByIndexConverter(this._native.GetByIndex(key));}
	#endregion
	#region IndexOf
	/// <summary>
	/// The interface is cast to the concrete wrapper to reach its _native. Any other IContractGroup
	/// implementation throws InvalidCastException, and a null item throws NullReferenceException at
	/// ._native. The result is the position of that native object in Values.
	/// </summary>
	public int IndexOf(TELTEREN.IContractGroup item)
		{return this._native.Values.IndexOf(((TELTEREN.ContractGroup)item)._native);}
	#endregion
	#region Item by ID
	/// <summary>
	/// This overload looks up by key, not by position. KeyByIndex turns a position into the key
	/// this overload expects.
	/// </summary>
	public TELTEREN.IContractGroup Item(int key)
		{return TELTEREN.ContractGroupList.itemByIdConverter(this._native[key]);}
	#endregion
	
	#region KeyByIndex
	/// <summary>
	/// Returns the raw int key at that position, with no wrapping.
	/// </summary>
	public int KeyByIndex(int indx)
		{return this._native.Keys[indx];}
	#endregion
	#endregion
	}
	
	/// <summary>
	/// The COM enumerator for ExchangeList. Each raw item from the wrapped enumerator is cast to
	/// TORLAFEN.API.Exchange and wrapped in a new TELTEREN.Exchange. The cast throws if the
	/// enumerator yields anything else.
	/// </summary>
	public class _EnumVariantExchangeList : TELTEREN._EnumVariant, System.Runtime.InteropServices.ComTypes.IEnumVARIANT
	{
		/// <summary>
		/// The enumerator is handed to the _EnumVariant base, which Fetch reads from.
		/// </summary>
		public _EnumVariantExchangeList(System.Collections.IEnumerator enumerator) : base(enumerator) {}
	#region Next
		/// <summary>
		/// The parameters follow IEnumVARIANT.Next: celt is the number of items requested, rgvar
		/// receives them, and pceltFetched points to the count actually fetched. Fetch fills these
		/// and returns the HRESULT.
		/// </summary>
		public int Next(int celt, object[] rgvar, System.IntPtr pceltFetched)
		{
			return Fetch(celt, rgvar, pceltFetched, item => new TELTEREN.Exchange((TORLAFEN.API.Exchange)item));
		}
	#endregion
	}
	
	/// <summary>
	/// Same COM exposure as ContractGroupList, with its own fixed CLSID, over a native
	/// ExchangeList.
	/// </summary>
	[
	 System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None),
	System.Runtime.InteropServices.ComVisible(true),
	System.Runtime.InteropServices.GuidAttribute("1037F1D5-1E68-3D4F-B823-200749F786A8")
	]
	public class ExchangeList : TELTEREN.IExchangeList
	{
	#region Static converters
		/// <summary>
		/// Each converter sends the native exchange to Converter.Intf with a factory that builds a
		/// new TELTEREN.Exchange. The six differ only in which accessor uses them.
		/// </summary>
		private static System.Converter<TORLAFEN.API.Exchange,IExchange> firstConverter = delegate(TORLAFEN.API.Exchange native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IExchange,TORLAFEN.API.Exchange>(native, delegate(TORLAFEN.API.Exchange Exchange) {return new TELTEREN.Exchange(Exchange);});};
		private static System.Converter<TORLAFEN.API.Exchange,IExchange> lastConverter = delegate(TORLAFEN.API.Exchange native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IExchange,TORLAFEN.API.Exchange>(native, delegate(TORLAFEN.API.Exchange Exchange) {return new TELTEREN.Exchange(Exchange);});};
		private static System.Converter<TORLAFEN.API.Exchange,IExchange> getByIndexConverter = delegate(TORLAFEN.API.Exchange native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IExchange,TORLAFEN.API.Exchange>(native, delegate(TORLAFEN.API.Exchange Exchange) {return new TELTEREN.Exchange(Exchange);});};
		private static System.Converter<TORLAFEN.API.Exchange,IExchange> itemByNameConverter = delegate(TORLAFEN.API.Exchange native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IExchange,TORLAFEN.API.Exchange>(native, delegate(TORLAFEN.API.Exchange Exchange) {return new TELTEREN.Exchange(Exchange);});};
		private static System.Converter<TORLAFEN.API.Exchange,IExchange> itemByIndexConverter = delegate(TORLAFEN.API.Exchange native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IExchange,TORLAFEN.API.Exchange>(native, delegate(TORLAFEN.API.Exchange Exchange) {return new TELTEREN.Exchange(Exchange);});};
		private static System.Converter<TORLAFEN.API.Exchange,IExchange> itemByIdConverter = delegate(TORLAFEN.API.Exchange native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IExchange,TORLAFEN.API.Exchange>(native, delegate(TORLAFEN.API.Exchange Exchange) {return new TELTEREN.Exchange(Exchange);});};
	#endregion
		/// <summary>
		/// The default empty native list means a COM-created instance starts with Count 0.
		/// </summary>
		internal TORLAFEN.API.ExchangeList _native = new TORLAFEN.API.ExchangeList();
		
		public ExchangeList()
		{
		}
		
		
		/// <summary>
		/// The caller's native list replaces the default; no null check is made.
		/// </summary>
		public ExchangeList(TORLAFEN.API.ExchangeList init)
		{
			this._native = init;
		}
		
		#region COM API
		#region _NewEnum
		/// <summary>
		/// The new-enumerator DispId wires COM For Each to _EnumVariantExchangeList over the native
		/// Values.
		/// </summary>
		[System.Runtime.InteropServices.DispIdAttribute(-4)]
		public object _NewEnum { get { return new TELTEREN._EnumVariantExchangeList(this._native.Values.GetEnumerator());}}
		#endregion
		#region GetEnumerator
		/// <summary>
		/// Wrappers are built lazily per MoveNext and are new on every pass, bypassing
		/// Converter.Intf.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			foreach (TORLAFEN.API.Exchange item in this._native.Values)
				yield return new TELTEREN.Exchange(item);
		}
		#endregion
	#region Count
	public int Count{get{return this._native.Count;}}
	#endregion
	
	#region First
	public TELTEREN.IExchange First{get{return TELTEREN.ExchangeList.firstConverter(this._native.First);}}
	#endregion
	#region Last
	public TELTEREN.IExchange Last{get{return TELTEREN.ExchangeList.lastConverter(this._native.Last);}}
	#endregion
	
	#region ContainsKey
	public bool ContainsKey(int key)
		{return this._native.ContainsKey(key);}
	#endregion
	#region GetByIndex
	public TELTEREN.IExchange GetByIndex(int Index)
		{return TELTEREN.ExchangeList.getByIndexConverter(this._native.GetByIndex(Index));}
	#endregion
		#region ToString
	public override string ToString()
		{return this._native.ToString();}
	#endregion
	
	#region Item by name
	/// <summary>
	/// The name is passed through Converter.CheckNull before the native string indexer sees it.
	/// </summary>
	public TELTEREN.IExchange Item(string key)
		{return TELTEREN.ExchangeList.itemByNameConverter(this._native[TELTEREN.Converter.CheckNull(key)]);}
	#endregion
	#region ItemByIndex
	/// <summary>
	/// This position lookup reaches the same native call as GetByIndex, through a different
	/// converter field.
	/// </summary>
	public TELTEREN.IExchange ItemByIndex(int key)
		{return TELTEREN.ExchangeList.itemByIndexConverter(this._native.GetByIndex(key));}
	#endregion
	#region IndexOf
	/// <summary>
	/// Only a TELTEREN.Exchange works here, because the cast exposes its _native. Other
	/// implementations throw InvalidCastException, and null throws NullReferenceException.
	/// </summary>
	public int IndexOf(TELTEREN.IExchange item)
		{return this._native.Values.IndexOf(((TELTEREN.Exchange)item)._native);}
	#endregion
	#region Item by ID
	/// <summary>
	/// Looks up by int key; use KeyByIndex to get a key from a position.
	/// </summary>
	public TELTEREN.IExchange Item(int key)
		{return TELTEREN.ExchangeList.itemByIdConverter(this._native[key]);}
	#endregion
	
	#region KeyByIndex
	public int KeyByIndex(int indx)
		{return this._native.Keys[indx];}
	#endregion
	#endregion
	}
	
	/// <summary>
	/// Casts each raw item to TORLAFEN.API.Currency and wraps it in a new TELTEREN.Currency as
	/// Fetch asks for it.
	/// </summary>
	public class _EnumVariantCurrencyList : TELTEREN._EnumVariant, System.Runtime.InteropServices.ComTypes.IEnumVARIANT
	{
		public _EnumVariantCurrencyList(System.Collections.IEnumerator enumerator) : base(enumerator) {}
	#region Next
		public int Next(int celt, object[] rgvar, System.IntPtr pceltFetched)
		{
			// The lambda runs once per item Fetch pulls from the enumerator, so wrapping happens
			// only as items are fetched.
			return Fetch(celt, rgvar, pceltFetched, item => new TELTEREN.Currency((TORLAFEN.API.Currency)item));
		}
	#endregion
	}
	
	/// <summary>
	/// The same pattern over a native CurrencyList, exposed only through ICurrencyList.
	/// </summary>
	[
	 System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None),
	System.Runtime.InteropServices.ComVisible(true),
	System.Runtime.InteropServices.GuidAttribute("1037F1D5-1E68-3D4F-B823-2007DFA64E3A")
	]
	public class CurrencyList : TELTEREN.ICurrencyList
	{
	#region Static converters
		/// <summary>
		/// These converter fields are declared in a different order from the other lists. Static
		/// initializers run in textual order, but none reads another, so the order has no effect.
		/// </summary>
		private static System.Converter<TORLAFEN.API.Currency,ICurrency> firstConverter = delegate(TORLAFEN.API.Currency native)
			{ return TELTEREN.Converter.Intf<TELTEREN.ICurrency,TORLAFEN.API.Currency>(native, delegate(TORLAFEN.API.Currency Currency) {return new TELTEREN.Currency(Currency);});};
		private static System.Converter<TORLAFEN.API.Currency,ICurrency> lastConverter = delegate(TORLAFEN.API.Currency native)
			{ return TELTEREN.Converter.Intf<TELTEREN.ICurrency,TORLAFEN.API.Currency>(native, delegate(TORLAFEN.API.Currency Currency) {return new TELTEREN.Currency(Currency);});};
		private static System.Converter<TORLAFEN.API.Currency,ICurrency> itemByIndexConverter = delegate(TORLAFEN.API.Currency native)
			{ return TELTEREN.Converter.Intf<TELTEREN.ICurrency,TORLAFEN.API.Currency>(native, delegate(TORLAFEN.API.Currency Currency) {return new TELTEREN.Currency(Currency);});};
		private static System.Converter<TORLAFEN.API.Currency,ICurrency> itemByIdConverter = delegate(TORLAFEN.API.Currency native)
			{ return TELTEREN.Converter.Intf<TELTEREN.ICurrency,TORLAFEN.API.Currency>(native, delegate(TORLAFEN.API.Currency Currency) {return new TELTEREN.Currency(Currency);});};
		private static System.Converter<TORLAFEN.API.Currency,ICurrency> getByIndexConverter = delegate(TORLAFEN.API.Currency native)
			{ return TELTEREN.Converter.Intf<TELTEREN.ICurrency,TORLAFEN.API.Currency>(native, delegate(TORLAFEN.API.Currency Currency) {return new TELTEREN.Currency(Currency);});};
		private static System.Converter<TORLAFEN.API.Currency,ICurrency> itemByNameConverter = delegate(TORLAFEN.API.Currency native)
			{ return TELTEREN.Converter.Intf<TELTEREN.ICurrency,TORLAFEN.API.Currency>(native, delegate(TORLAFEN.API.Currency Currency) {return new TELTEREN.Currency(Currency);});};
	#endregion
		/// <summary>
		/// With an empty default list, Count is 0 until a native list is supplied through the other
		/// constructor.
		/// </summary>
		internal TORLAFEN.API.CurrencyList _native = new TORLAFEN.API.CurrencyList();
		
		public CurrencyList()
		{
		}
		
		
		public CurrencyList(TORLAFEN.API.CurrencyList init)
		{
			this._native = init;
		}
		
		#region COM API
		#region _NewEnum
		/// <summary>
		/// The new-enumerator DispId hands COM loops an _EnumVariantCurrencyList over the native
		/// Values.
		/// </summary>
		[System.Runtime.InteropServices.DispIdAttribute(-4)]
		public object _NewEnum { get { return new TELTEREN._EnumVariantCurrencyList(this._native.Values.GetEnumerator());}}
		#endregion
		#region GetEnumerator
		/// <summary>
		/// Yields a new Currency wrapper per item on each pass; Converter.Intf is not used here.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			foreach (TORLAFEN.API.Currency item in this._native.Values)
				yield return new TELTEREN.Currency(item);
		}
		#endregion
	#region Count
	public int Count{get{return this._native.Count;}}
	#endregion
	
	#region First
	public TELTEREN.ICurrency First{get{return TELTEREN.CurrencyList.firstConverter(this._native.First);}}
	#endregion
	#region Last
	public TELTEREN.ICurrency Last{get{return TELTEREN.CurrencyList.lastConverter(this._native.Last);}}
	#endregion
	
	#region ContainsKey
	public bool ContainsKey(int key)
		{return this._native.ContainsKey(key);}
	#endregion
	#region GetByIndex
	public TELTEREN.ICurrency GetByIndex(int Index)
		{return TELTEREN.CurrencyList.getByIndexConverter(this._native.GetByIndex(Index));}
	#endregion
		#region ToString
	public override string ToString()
		{return this._native.ToString();}
	#endregion
	
	#region Item by name
	/// <summary>
	/// The name goes through Converter.CheckNull before the native indexer.
	/// </summary>
	public TELTEREN.ICurrency Item(string key)
		{return TELTEREN.CurrencyList.itemByNameConverter(this._native[TELTEREN.Converter.CheckNull(key)]);}
	#endregion
	#region ItemByIndex
	public TELTEREN.ICurrency ItemByIndex(int key)
		{return TELTEREN.CurrencyList.itemByIndexConverter(this._native.GetByIndex(key));}
	#endregion
	#region IndexOf
	/// <summary>
	/// The argument must be a TELTEREN.Currency so that its _native can be searched for in Values.
	/// Anything else throws.
	/// </summary>
	public int IndexOf(TELTEREN.ICurrency item)
		{return this._native.Values.IndexOf(((TELTEREN.Currency)item)._native);}
	#endregion
	#region Item by ID
	public TELTEREN.ICurrency Item(int key)
		{return TELTEREN.CurrencyList.itemByIdConverter(this._native[key]);}
	#endregion
	
	#region KeyByIndex
	/// <summary>
	/// Gives the int key at a position, for use with Item(int) or ContainsKey.
	/// </summary>
	public int KeyByIndex(int indx)
		{return this._native.Keys[indx];}
	#endregion
	#endregion
	}
	
	/// <summary>
	/// Casts each raw item to TORLAFEN.API.User and wraps it in a new TELTEREN.User during Fetch.
	/// </summary>
	public class _EnumVariantUserList : TELTEREN._EnumVariant, System.Runtime.InteropServices.ComTypes.IEnumVARIANT
	{
		public _EnumVariantUserList(System.Collections.IEnumerator enumerator) : base(enumerator) {}
	#region Next
		public int Next(int celt, object[] rgvar, System.IntPtr pceltFetched)
		{
			return Fetch(celt, rgvar, pceltFetched, item => new TELTEREN.User((TORLAFEN.API.User)item));
		}
	#endregion
	}
	
	/// <summary>
	/// Wraps one native channel for COM. Only the IChannel members are exposed, under a fixed
	/// CLSID.
	/// </summary>
	[
	System.Runtime.InteropServices.ComVisible(true),
	 System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None),
	System.Runtime.InteropServices.GuidAttribute("1037F1D5-1E68-3D4F-B823-20071C118E84")
	]
	public class Channel : TELTEREN.IChannel
	{
		/// <summary>
		/// The protected parameterless constructor can be reached only by subclasses, and it leaves
		/// _native null.
		/// </summary>
		protected Channel()
		{
		}
		
		
		/// <summary>
		/// Unlike the list classes, this field has no initializer, so it is set only by the public
		/// constructor.
		/// </summary>
		internal TORLAFEN.API.Channel _native;
		
		public Channel(TORLAFEN.API.Channel init)
		{
			this._native = init;
		}
		
		#region COM API
		#region Name
		/// <summary>
		/// Read through from the native channel on every call; nothing is cached.
		/// </summary>
		public string Name{get{return _native.Name;}}
		#endregion
		#region ID
		/// <summary>
		/// The native channel is cast to IDObject&lt;int&gt; to read ID through that interface. The
		/// cast throws InvalidCastException if the native type does not implement it.
		/// </summary>
		public int ID{get{return ((TORLAFEN.API.Bases.IDObject<int>)this._native).ID;}}
		#endregion
		
		#region ToString
		/// <summary>
		/// Delegates text conversion to the native channel.
		/// </summary>
		public override string ToString()
			{return this._native.ToString();}
		#endregion
		
		#endregion
	}
	
	/// <summary>
	/// Casts each raw item to TORLAFEN.API.Channel and wraps it in a new TELTEREN.Channel, using
	/// the public constructor above.
	/// </summary>
	public class _EnumVariantChannelList : TELTEREN._EnumVariant, System.Runtime.InteropServices.ComTypes.IEnumVARIANT
	{
		public _EnumVariantChannelList(System.Collections.IEnumerator enumerator) : base(enumerator) {}
	#region Next
		public int Next(int celt, object[] rgvar, System.IntPtr pceltFetched)
		{
			return Fetch(celt, rgvar, pceltFetched, item => new TELTEREN.Channel((TORLAFEN.API.Channel)item));
		}
	#endregion
	}
	
	/// <summary>
	/// The same list pattern over a native ChannelList, exposed through IChannelList.
	/// </summary>
	[
	System.Runtime.InteropServices.ComVisible(true),
	 System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None),
	System.Runtime.InteropServices.GuidAttribute("1037F1D5-1E68-3D4F-B823-2007B3D8D515")
	]
	public class ChannelList : TELTEREN.IChannelList
	{
	#region Static converters
		/// <summary>
		/// Each converter gives Converter.Intf the native channel and a factory calling new
		/// TELTEREN.Channel.
		/// </summary>
		private static System.Converter<TORLAFEN.API.Channel,IChannel> firstConverter = delegate(TORLAFEN.API.Channel native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IChannel,TORLAFEN.API.Channel>(native, delegate(TORLAFEN.API.Channel Channel) {return new TELTEREN.Channel(Channel);});};
		private static System.Converter<TORLAFEN.API.Channel,IChannel> lastConverter = delegate(TORLAFEN.API.Channel native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IChannel,TORLAFEN.API.Channel>(native, delegate(TORLAFEN.API.Channel Channel) {return new TELTEREN.Channel(Channel);});};
		private static System.Converter<TORLAFEN.API.Channel,IChannel> getByIndexConverter = delegate(TORLAFEN.API.Channel native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IChannel,TORLAFEN.API.Channel>(native, delegate(TORLAFEN.API.Channel Channel) {return new TELTEREN.Channel(Channel);});};
		private static System.Converter<TORLAFEN.API.Channel,IChannel> itemByNameConverter = delegate(TORLAFEN.API.Channel native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IChannel,TORLAFEN.API.Channel>(native, delegate(TORLAFEN.API.Channel Channel) {return new TELTEREN.Channel(Channel);});};
		private static System.Converter<TORLAFEN.API.Channel,IChannel> itemByIndexConverter = delegate(TORLAFEN.API.Channel native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IChannel,TORLAFEN.API.Channel>(native, delegate(TORLAFEN.API.Channel Channel) {return new TELTEREN.Channel(Channel);});};
		private static System.Converter<TORLAFEN.API.Channel,IChannel> itemByIdConverter = delegate(TORLAFEN.API.Channel native)
			{ return TELTEREN.Converter.Intf<TELTEREN.IChannel,TORLAFEN.API.Channel>(native, delegate(TORLAFEN.API.Channel Channel) {return new TELTEREN.Channel(Channel);});};
	#endregion
		/// <summary>
		/// The default empty list makes a COM-created ChannelList report Count 0.
		/// </summary>
		internal TORLAFEN.API.ChannelList _native = new TORLAFEN.API.ChannelList();
		
		public ChannelList()
		{
		}
		
		
		public ChannelList(TORLAFEN.API.ChannelList init)
		{
			this._native = init;
		}
		
		#region COM API
		#region _NewEnum
		/// <summary>
		/// The new-enumerator DispId wires COM For Each to _EnumVariantChannelList.
		/// </summary>
		[System.Runtime.InteropServices.DispIdAttribute(-4)]
		public object _NewEnum { get { return new TELTEREN._EnumVariantChannelList(this._native.Values.GetEnumerator());}}
		#endregion
		#region GetEnumerator
		/// <summary>
		/// A new Channel wrapper is built per item on each pass, so identity comparison across
		/// loops fails.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			foreach (TORLAFEN.API.Channel item in this._native.Values)
				yield return new TELTEREN.Channel(item);
		}
		#endregion
	#region Count
	public int Count{get{return this._native.Count;}}
	#endregion
	
	#region First
	public TELTEREN.IChannel First{get{return TELTEREN.ChannelList.firstConverter(this._native.First);}}
	#endregion
	#region Last
	public TELTEREN.IChannel Last{get{return TELTEREN.ChannelList.lastConverter(this._native.Last);}}
	#endregion
	
	#region ContainsKey
	public bool ContainsKey(int key)
		{return this._native.ContainsKey(key);}
	#endregion
	#region GetByIndex
	public TELTEREN.IChannel GetByIndex(int Index)
		{return TELTEREN.ChannelList.getByIndexConverter(this._native.GetByIndex(Index));}
	#endregion
		#region ToString
	public override string ToString()
		{return this._native.ToString();}
	#endregion
	
	#region Item by name
	/// <summary>
	/// The name goes through Converter.CheckNull before the native string indexer.
	/// </summary>
	public TELTEREN.IChannel Item(string key)
		{return TELTEREN.ChannelList.itemByNameConverter(this._native[TELTEREN.Converter.CheckNull(key)]);}
	#endregion
	#region ItemByIndex
	public TELTEREN.IChannel ItemByIndex(int key)
		{return TELTEREN.ChannelList.itemByIndexConverter(this._native.GetByIndex(key));}
	#endregion
	#region IndexOf
	/// <summary>
	/// Reaches through Channel._native, so only TELTEREN.Channel arguments work; others throw
	/// InvalidCastException, and null throws NullReferenceException.
	/// </summary>
	public int IndexOf(TELTEREN.IChannel item)
		{return this._native.Values.IndexOf(((TELTEREN.Channel)item)._native);}
	#endregion
	#region Item by ID
	/// <summary>
	/// Looks up by int key, not position.
	/// </summary>
	public TELTEREN.IChannel Item(int key)
		{return TELTEREN.ChannelList.itemByIdConverter(this._native[key]);}
	#endregion
	
	#region KeyByIndex
	public int KeyByIndex(int indx)
		{return this._native.Keys[indx];}
	#endregion
	#endregion
	}
	
	/// <summary>
	/// Casts each raw item to TORLAFEN.API.Trader and wraps it in a new TELTEREN.Trader as Fetch
	/// pulls it.
	/// </summary>
	public class _EnumVariantTraderList : TELTEREN._EnumVariant, System.Runtime.InteropServices.ComTypes.IEnumVARIANT
	{
		public _EnumVariantTraderList(System.Collections.IEnumerator enumerator) : base(enumerator) {}
	#region Next
		public int Next(int celt, object[] rgvar, System.IntPtr pceltFetched)
		{
			return Fetch(celt, rgvar, pceltFetched, item => new TELTEREN.Trader((TORLAFEN.API.Trader)item));
		}
	#endregion
	}
	
}
