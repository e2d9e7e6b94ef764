/*
 * Exposes native custom compounds and their legs to COM clients. AddLeg on CustomCompound unwraps
 * the contract and hands it to the native object. Legs returns a wrapper over the native leg list,
 * and Verify and ToContract forward to the native object. CustomCompoundLegList wraps the native
 * leg list and CustomCompoundLeg wraps each leg, and static converters build a new wrapper on each
 * access.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using TORLAFEN.API;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;

namespace TELTEREN
{
	#region CustomCompoundLeg
	[
	global::System.Runtime.InteropServices.Guid("1037F1D5-1E68-3D4F-B823-200734847B75"),
	global::System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None),
	global::System.Runtime.InteropServices.ComVisible(true),
	]
	public class CustomCompoundLeg : TELTEREN.Leg, ICustomCompoundLeg
	{
		/// <summary>
		/// Holds the same native object that the base constructor stores in Leg._native; it is
		/// typed as the derived native leg so that Side can be read.
		/// </summary>
		internal TORLAFEN.API.CustomCompoundLeg _native;
		#pragma warning disable 618
		/// <summary>Inheritance Contructor</summary>
		// this constructor is used by custom classes that inherit from the native implementation
		protected CustomCompoundLeg() : base()
		{}
		#pragma warning restore 618
		/// <summary>
		/// Passing init to base(init) fills both fields with one reference, so the Leg members and
		/// the hiding members here read the same native leg.
		/// </summary>
		[CLSCompliantAttribute(false)]
		public CustomCompoundLeg(TORLAFEN.API.CustomCompoundLeg init) : base(init)
		{
			this._native = init;
		}
		public OrderSide Side
		{
			get
			{	
				return _native.Side;
			}
		}

		private static Converter.ConvertDelegate<IContract, TORLAFEN.API.Contract> contractConverter = delegate(TORLAFEN.API.Contract Contract)
		{
			return new Contract(Contract);
		};
		/// <summary>
		/// The new modifier hides Leg.Contract, so which getter runs depends on the static type of
		/// the reference: through Leg it reads the base field, here the derived field, and both
		/// point at the same native object.
		/// </summary>
		new public IContract Contract
		{
			get
			{	
				return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.Contract, contractConverter);
			}
		}

		/// <summary>
		/// Hides Leg.Quantity in the same way as Contract.
		/// </summary>
		new public int Quantity
		{
			get
			{	
				return _native.Quantity;
			}
		}
		#pragma warning disable 108
		public override string ToString()
		{
			return _native.ToString();
		}
		#pragma warning restore 108
	}
	#endregion
	#region CustomCompoundLegList
	[
	global::System.Runtime.InteropServices.Guid("1037F1D5-1E68-3D4F-B823-2007A67448FD"),
	global::System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None),
	global::System.Runtime.InteropServices.ComVisible(true),
	]
	public class CustomCompoundLegList : ICustomCompoundLegList
	{
		/// <summary>
		/// A new native list is created for the parameterless constructor, and the other
		/// constructor overwrites it.
		/// </summary>
		internal TORLAFEN.API.CustomCompoundLegList _native = new TORLAFEN.API.CustomCompoundLegList();
		public CustomCompoundLegList()
		{}
		[CLSCompliantAttribute(false)]
		public CustomCompoundLegList(TORLAFEN.API.CustomCompoundLegList init)
		{
			this._native = init;
		}
		public int Count
		{
			get
			{	
				return _native.Count;
			}
		}
		#pragma warning disable 108
		public override string ToString()
		{
			return _native.ToString();
		}
		#pragma warning restore 108
		private static Converter.ConvertDelegate<ICustomCompoundLeg, TORLAFEN.API.CustomCompoundLeg> legConverter = delegate(TORLAFEN.API.CustomCompoundLeg CustomCompoundLeg)
		{
			return new CustomCompoundLeg(CustomCompoundLeg);
		};
		public ICustomCompoundLeg Item(int index)
		{	
			// The index goes to the native indexer unchecked; this list offers only Count and
			// Item, with no enumerator.
			return Converter.Intf<ICustomCompoundLeg, TORLAFEN.API.CustomCompoundLeg>(_native[index], legConverter);
		}
	}
	#endregion
	#region CustomCompound
	[
	global::System.Runtime.InteropServices.Guid("1037F1D5-1E68-3D4F-B823-2007E01349EB"),
	global::System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None),
	global::System.Runtime.InteropServices.ComVisible(true),
	]
	public class CustomCompound : ICustomCompound
	{
		internal TORLAFEN.API.CustomCompound _native;
		#pragma warning disable 618
		/// <summary>Inheritance Contructor</summary>
		// this constructor is used by custom classes that inherit from the native implementation
		protected CustomCompound()
		{}
		#pragma warning restore 618
		[CLSCompliantAttribute(false)]
		public CustomCompound(TORLAFEN.API.CustomCompound init)
		{
			this._native = init;
		}
		public int ID
		{
			get
			{	
				return _native.ID;
			}
		}

		public CompoundType CompoundType
		{
			get
			{	
				return _native.CompoundType;
			}
		}

		private static Converter.ConvertDelegate<ICustomCompoundLegList, TORLAFEN.API.CustomCompoundLegList> legListConverter = delegate(TORLAFEN.API.CustomCompoundLegList CustomCompoundLegList)
		{
			return new CustomCompoundLegList(CustomCompoundLegList);
		};
		public ICustomCompoundLegList Legs
		{
			get
			{	
				return Converter.Intf<ICustomCompoundLegList, TORLAFEN.API.CustomCompoundLegList>(_native.Legs, legListConverter);
			}
		}

		public void AddLeg(IContract Contract, OrderSide Side, int Qty)
		{
			// The contract argument is cast to the Contract wrapper to reach its native contract,
			// so null or another IContract implementation throws before the native AddLeg is
			// called.
			_native.AddLeg(((Contract)Contract)._native, Side, Qty);
		}

		/// <summary>
		/// The native CustomCompoundOrderType appears directly in the signature, and the native
		/// result is returned unchanged.
		/// </summary>
		public CustomCompoundError Verify(TORLAFEN.API.CustomCompoundOrderType orderType)
		{
			return _native.Verify(orderType);
		}

		private static Converter.ConvertDelegate<IContract, TORLAFEN.API.Contract> contractConverter = delegate(TORLAFEN.API.Contract Contract)
		{
			return new Contract(Contract);
		};
		public IContract ToContract()
		{
			// Wraps whatever the native ToContract returns as an IContract through Converter.Intf.
			return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.ToContract(), contractConverter);
		}
		#pragma warning disable 108
		public override string ToString()
		{
			return _native.ToString();
		}
		#pragma warning restore 108
	}
	#endregion
}
