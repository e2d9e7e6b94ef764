/*
 * Exposes one leg of a native compound position to COM clients as ICompoundLegPosition. The native
 * leg goes to the Position base constructor and is also kept in a field typed for the leg, so
 * leg-specific members read it without a cast. Numbers, text and flags are returned as the native
 * object gives them. Related objects (group, account, contracts, volume and price figures, fills)
 * are wrapped through Converter.Intf with delegates cached in static fields. DateTime values are
 * converted to OLE Automation doubles so COM clients can take them as dates.
 */
namespace TELTEREN
{
	using System;
	using System.Runtime.InteropServices;
	
	//
	// REQUIRED COM INTERFACES
	//
	/// <summary>Summary description for CompoundLegPosition.</summary>    
	[ClassInterface(ClassInterfaceType.None)]    
	[Guid("1037F1D5-1E68-3D4F-B823-2007460BABE9")]
	[ComVisible(true)]
	public class CompoundLegPosition : Position, ICompoundLegPosition
	{
		/// <summary>
		/// Same object the base class receives, but typed as the leg so members such as LegNo,
		/// Ratio and Group read it directly.
		/// </summary>
		internal TORLAFEN.API.CompoundLegPosition _native;
		
		/// <summary>
		/// Leaves _native unset, so a subclass using it must assign _native before any leg member
		/// is read.
		/// </summary>
		protected CompoundLegPosition()
		{
		}
		public CompoundLegPosition(TORLAFEN.API.CompoundLegPosition init): base(init)
		{
			_native = init;
		}
		/// <summary>
		/// One static delegate per property, shared by all instances and created on the first read
		/// of that property.
		/// </summary>
		private static Converter.ConvertDelegate<ICompoundPositionGroup, TORLAFEN.API.CompoundPositionGroup> groupConverter;
		public ICompoundPositionGroup Group
		{
			get
			{
				return Converter.Intf(
					_native.Group,
					groupConverter ?? (groupConverter = (TORLAFEN.API.CompoundPositionGroup CompoundPositionGroup) =>
					{
						return new CompoundPositionGroup(
							CompoundPositionGroup);
					}));
			}
		}
		public int LegNo
		{
			get
			{
				return _native.LegNo;
			}
		}
		public int Ratio
		{
			get
			{
				return _native.Ratio;
			}
		}
		public bool Detailed
		{
			get
			{
				return _native.Detailed;
			}
		}
		private static Converter.ConvertDelegate<IAccount, TORLAFEN.API.Account> accountConverter;
		public IAccount Account
		{
			get
			{
				return Converter.Intf(
					_native.Account,
					accountConverter ?? (accountConverter = (TORLAFEN.API.Account Account) =>
					{
						return new Account(
							Account);
					}));
			}
		}
		private static Converter.ConvertDelegate<IContract, TORLAFEN.API.Contract> contractConverter;
		public IContract Contract
		{
			get
			{
				return Converter.Intf(
					_native.Contract,
					contractConverter ?? (contractConverter = (TORLAFEN.API.Contract Contract) =>
					{
						return new Contract(
							Contract);
					}));
			}
		}
		public double ContractSize
		{
			get
			{
				return _native.ContractSize;
			}
		}
		/// <summary>
		/// Long, Short, Net and Prev each keep a separate cached converter, although all four wrap
		/// a native VolPrice the same way.
		/// </summary>
		private static Converter.ConvertDelegate<IVolPrice, TORLAFEN.API.VolPrice> longConverter;
		public IVolPrice Long
		{
			get
			{
				return Converter.Intf(
					_native.Long,
					longConverter ?? (longConverter = (TORLAFEN.API.VolPrice VolPrice) =>
					{
						return new VolPrice(
							VolPrice);
					}));
			}
		}
		private static Converter.ConvertDelegate<IVolPrice, TORLAFEN.API.VolPrice> shortConverter;
		public IVolPrice Short
		{
			get
			{
				return Converter.Intf(
					_native.Short,
					shortConverter ?? (shortConverter = (TORLAFEN.API.VolPrice VolPrice) =>
					{
						return new VolPrice(
							VolPrice);
					}));
			}
		}
		private static Converter.ConvertDelegate<IVolPrice, TORLAFEN.API.VolPrice> netConverter;
		public IVolPrice Net
		{
			get
			{
				return Converter.Intf(
					_native.Net,
					netConverter ?? (netConverter = (TORLAFEN.API.VolPrice VolPrice) =>
					{
						return new VolPrice(
							VolPrice);
					}));
			}
		}
		private static Converter.ConvertDelegate<IVolPrice, TORLAFEN.API.VolPrice> prevConverter;
		public IVolPrice Prev
		{
			get
			{
				return Converter.Intf(
					_native.Prev,
					prevConverter ?? (prevConverter = (TORLAFEN.API.VolPrice VolPrice) =>
					{
						return new VolPrice(
							VolPrice);
					}));
			}
		}
		public double CurrencyNetGain
		{
			get
			{
				return _native.CurrencyNetGain;
			}
		}
		public double NetGain
		{
			get
			{
				return _native.NetGain;
			}
		}
		public double CurrencyOTE
		{
			get
			{
				return _native.CurrencyOTE;
			}
		}
		public double OTE
		{
			get
			{
				return _native.OTE;
			}
		}
		public double CurrencyGain
		{
			get
			{
				return _native.CurrencyGain;
			}
		}
		public double Gain
		{
			get
			{
				return _native.Gain;
			}
		}
		public double CurrencySettlePnL
		{
			get
			{
				return _native.CurrencySettlePnL;
			}
		}
		public double SettlePnL
		{
			get
			{
				return _native.SettlePnL;
			}
		}
		private static Converter.ConvertDelegate<IPositionFillList, TORLAFEN.API.PositionFillList> fillsConverter;
		public IPositionFillList Fills
		{
			get
			{
				return Converter.Intf(
					_native.Fills,
					fillsConverter ?? (fillsConverter = (TORLAFEN.API.PositionFillList PositionFillList) =>
					{
						return new PositionFillList(
							PositionFillList);
					}));
			}
		}
		public double Date
		{
			get
			{
				// ToOADate gives whole days plus the time of day as a fraction. For example, a
				// moment at 6 a.m. has fractional part 0.25.
				return _native.Date.ToOADate();
			}
		}
		public double RealizedCommissions
		{
			get
			{
				return _native.RealizedCommissions;
			}
		}
		public double OpenCommissions
		{
			get
			{
				return _native.OpenCommissions;
			}
		}
		public double CurrencyMaintenanceMargin
		{
			get
			{
				return _native.CurrencyMaintenanceMargin;
			}
		}
		public double MaintenanceMargin
		{
			get
			{
				return _native.MaintenanceMargin;
			}
		}
		public double CurrencyInitialMargin
		{
			get
			{
				return _native.CurrencyInitialMargin;
			}
		}
		public double InitialMargin
		{
			get
			{
				return _native.InitialMargin;
			}
		}
		public string DisplayContractSymbol
		{
			get
			{
				return _native.DisplayContractSymbol;
			}
		}
		private static Converter.ConvertDelegate<IContract, TORLAFEN.API.Contract> positionContractConverter;
		public IContract PositionContract
		{
			get
			{
				return Converter.Intf(
					_native.PositionContract,
					positionContractConverter ?? (positionContractConverter = (TORLAFEN.API.Contract Contract) =>
					{
						return new Contract(
							Contract);
					}));
			}
		}
		private static Converter.ConvertDelegate<IContract, TORLAFEN.API.Contract> idConverter;
		/// <summary>
		/// ID is wrapped as a Contract, with its own converter separate from those of Contract and
		/// PositionContract.
		/// </summary>
		public IContract ID
		{
			get
			{
				return Converter.Intf(
					_native.ID,
					idConverter ?? (idConverter = (TORLAFEN.API.Contract Contract) =>
					{
						return new Contract(
							Contract);
					}));
			}
		}
		public double CutOff
		{
			get
			{
				// Converted to an OLE Automation double the same way as Date.
				return _native.CutOff.ToOADate();
			}
			set
			{
			}
		}
		public override string ToString()
		{
			// Overrides the inherited text with the native leg's own text.
			return _native.ToString();
		}
	}
}
