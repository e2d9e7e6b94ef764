/*
 * Wraps native legs, leg lists and a read-only contract-kind list for COM clients. Leg forwards
 * Contract, Quantity and Weight to its native leg and is the base class of CustomCompoundLeg.
 * LegList wraps a BasicList of native legs and gives positional access plus two enumeration paths,
 * both reading from _native.ToArray(): one for .NET and one, through _EnumVariantLegList, for
 * IEnumVARIANT callers. ReadonlyContractKindList offers only Count and Has.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using TORLAFEN.API;
using TORLAFEN.API.Bases;

namespace TELTEREN
{
	#region ReadonlyContractKindList
	[
	global::System.Runtime.InteropServices.Guid("1037F1D5-1E68-3D4F-B823-20070570DECD"),
	global::System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None),
	global::System.Runtime.InteropServices.ComVisible(true),
	]
	public class ReadonlyContractKindList : IReadonlyContractKindList
	{
		/// <summary>
		/// The initializer supplies a new native list for the parameterless constructor, and the
		/// other constructor replaces it with the one given.
		/// </summary>
		internal TORLAFEN.API.ReadonlyContractKindList _native = new TORLAFEN.API.ReadonlyContractKindList();
		public ReadonlyContractKindList()
		{}
		public ReadonlyContractKindList(TORLAFEN.API.ReadonlyContractKindList init)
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

		public bool Has(TORLAFEN.Data.ContractKind ContractKind)
		{
			return _native.Has(ContractKind);
		}
		#pragma warning disable 108
		public override string ToString()
		{
			return _native.ToString();
		}
		#pragma warning restore 108
	}
	#endregion
	#region Leg
	[
	global::System.Runtime.InteropServices.Guid("1037F1D5-1E68-3D4F-B823-2007AA9CAAAB"),
	global::System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None),
	global::System.Runtime.InteropServices.ComVisible(true),
	]
	public class Leg : ILeg
	{
		/// <summary>
		/// The protected constructor, which CustomCompoundLeg chains to from its own protected
		/// constructor, leaves this null, so forwarding members throw until a value is assigned.
		/// </summary>
		internal TORLAFEN.API.Leg _native;
		#pragma warning disable 618
		/// <summary>Inheritance Contructor</summary>
		// this constructor is used by custom classes that inherit from the native implementation
		protected Leg()
		{}
		#pragma warning restore 618
		[CLSCompliantAttribute(false)]
		public Leg(TORLAFEN.API.Leg init)
		{
			this._native = init;
		}
		private static Converter.ConvertDelegate<IContract, TORLAFEN.API.Contract> contractConverter = delegate(TORLAFEN.API.Contract Contract)
		{
			return new Contract(Contract);
		};
		public IContract Contract
		{
			get
			{	
				return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.Contract, contractConverter);
			}
		}

		public int Quantity
		{
			get
			{	
				return _native.Quantity;
			}
		}

		public double Weight
		{
			get
			{	
				return _native.Weight;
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
	#region _EnumVariant
	public class _EnumVariantLegList : _EnumVariant, IEnumVARIANT
	{
		public _EnumVariantLegList(IEnumerator enumerator)
			: base(enumerator)
		{}

		public int Next(int celt, object[] rgvar, IntPtr pceltFetched)
		{
			return Fetch(celt, rgvar, pceltFetched, item => new TELTEREN.Leg((TORLAFEN.API.Leg)item));
		}
	}
	#endregion
	#region LegList
	[
	global::System.Runtime.InteropServices.Guid("17305C97-417E-4749-91EE-0B1FC806D004"),
	global::System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None),
	global::System.Runtime.InteropServices.ComVisible(true),
	]
	public class LegList : ILegList
	{
		/// <summary>
		/// Unlike the other collections here, the native type is the generic BasicList rather than
		/// a dedicated list class, and it is reached by position only.
		/// </summary>
		internal TORLAFEN.API.Bases.BasicList<TORLAFEN.API.Leg> _native = new TORLAFEN.API.Bases.BasicList<TORLAFEN.API.Leg>();
		public LegList()
		{}
		[CLSCompliantAttribute(false)]
		public LegList(TORLAFEN.API.Bases.BasicList<TORLAFEN.API.Leg> init)
		{
			this._native = init;
		}
		#pragma warning disable 618
		/// <summary>COM helper</summary>
		public object _NewEnum
		{
			get
			{
				// Enumerates the array returned by ToArray rather than the list itself, and each
				// leg is wrapped as _EnumVariantLegList fetches it.
				return new _EnumVariantLegList(_native.ToArray().GetEnumerator());
			}
		}
		#pragma warning restore 618
		public IEnumerator GetEnumerator()
		{
			// The iterator calls ToArray only on the first MoveNext, and each yielded element is a
			// new Leg wrapper.
			foreach (TORLAFEN.API.Leg item in _native.ToArray())
				yield return new Leg(item);
		}
		public int Count
		{
			get
			{	
				return _native.Count;
			}
		}

		private static Converter.ConvertDelegate<ILeg, TORLAFEN.API.Leg> legConverter = delegate(TORLAFEN.API.Leg leg)
		{
			return new Leg(leg);
		};
		public ILeg First
		{
			get
			{	
				// First reads position 0 and Last reads Count - 1; with three legs, for example,
				// Last reads position 2.
				return Converter.Intf<ILeg, TORLAFEN.API.Leg>(_native[0], legConverter);
			}
		}

		public ILeg Last
		{
			get
			{	
				return Converter.Intf<ILeg, TORLAFEN.API.Leg>(_native[Count - 1], legConverter);
			}
		}

		private static Converter.ConvertDelegate<ILeg, TORLAFEN.API.Leg> indexedLegConverter = delegate(TORLAFEN.API.Leg leg)
		{
			return new Leg(leg);
		};
		public ILeg GetByIndex(int index)
		{
			// The index goes straight to the BasicList indexer; unlike First and Last, this
			// computes no position itself and uses its own converter.
			return Converter.Intf<ILeg, TORLAFEN.API.Leg>(_native[index], indexedLegConverter);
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
