/*
 * Exposes a native TORLAFEN.API position to COM clients through properties. Numbers and strings
 * pass straight through from _native, and DateTime values become OLE Automation date doubles.
 * Nested native objects such as the account, contracts, volume/price pairs and fills are wrapped
 * in this assembly's classes through the converter delegates on each read. Every property reads
 * the interface field _native, so a wrapper built by either public constructor answers them all.
 * The concrete field _nativePos is what the list classes' IndexOf methods match on.
 */
using System;
using System.Runtime.InteropServices;
using TORLAFEN.API;

namespace TELTEREN
{
	/// <summary>
	/// .NET COM interop class for position.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[GuidAttribute("1037F1D5-1E68-3D4F-B823-2007FD95CA52")]
	[ComVisible(true)]
	public class Position : IPosition
	{
		/// <summary>
		/// Only the TORLAFEN.API.Position constructor sets this field; it stays null when the
		/// wrapper is built from the interface or through the protected constructor.
		/// </summary>
		internal	TORLAFEN.API.Position				_nativePos;
		/// <summary>
		/// Every property below reads this field; after the protected constructor it is null, and
		/// any property read then throws NullReferenceException.
		/// </summary>
		internal	TORLAFEN.API.IPosition				_native;

		/// <summary>
		/// Each delegate wraps one native object type in its COM-visible class and is passed to
		/// Converter.Intf by the property of the matching name.
		/// </summary>
		Converter.ConvertDelegate<IAccount, TORLAFEN.API.Account> accountConverter = delegate(TORLAFEN.API.Account Account) { return new Account(Account); };
		Converter.ConvertDelegate<IContract, TORLAFEN.API.Contract> contractConverter = delegate(TORLAFEN.API.Contract Contract) { return new Contract(Contract); };
		Converter.ConvertDelegate<IVolPrice, TORLAFEN.API.VolPrice> longConverter = delegate(TORLAFEN.API.VolPrice VolPrice) { return new VolPrice(VolPrice); };
		Converter.ConvertDelegate<IVolPrice, TORLAFEN.API.VolPrice> shortConverter = delegate(TORLAFEN.API.VolPrice VolPrice) { return new VolPrice(VolPrice); };
		Converter.ConvertDelegate<IVolPrice, TORLAFEN.API.VolPrice> netConverter = delegate(TORLAFEN.API.VolPrice VolPrice) { return new VolPrice(VolPrice); };
		Converter.ConvertDelegate<IVolPrice, TORLAFEN.API.VolPrice> prevConverter = delegate(TORLAFEN.API.VolPrice VolPrice) { return new VolPrice(VolPrice); };
		Converter.ConvertDelegate<IPositionFillList, TORLAFEN.API.PositionFillList> fillsConverter = delegate(TORLAFEN.API.PositionFillList PositionFillList) { return new PositionFillList(PositionFillList); };
		Converter.ConvertDelegate<IContract, TORLAFEN.API.Contract> positionContractConverter = delegate(TORLAFEN.API.Contract Contract) { return new Contract(Contract); };
		Converter.ConvertDelegate<IContract, TORLAFEN.API.Contract> idConverter = delegate(TORLAFEN.API.Contract Contract) { return new Contract(Contract); };

		/// <summary>
		/// Leaves both fields null and can be reached only from derived classes.
		/// </summary>
		protected Position()
		{
		}

		/// <summary>
		/// Fills both fields with the same object, so this wrapper serves property reads and the
		/// list classes' IndexOf matching.
		/// </summary>
		public Position(TORLAFEN.API.Position init)
		{
			_nativePos = init;
			_native = init; 
		}

		/// <summary>
		/// Leaves _nativePos null, so IndexOf on PositionIDList or AvgPositionList receives null
		/// for this wrapper.
		/// </summary>
		public Position(TORLAFEN.API.IPosition init)
		{
			_native = init;
		}


		public bool Detailed
		{
			get
			{
				return _native.Detailed;
			}
		}

		public IAccount Account
		{
			get
			{
				return Converter.Intf<IAccount, TORLAFEN.API.Account>(_native.Account, accountConverter); 
			}
		}

		public IContract Contract
		{
			get
			{
				return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.Contract, contractConverter); 
			}
		}

		public double ContractSize
		{
			get
			{
				return _native.ContractSize;
			}
		}

		public IVolPrice Long
		{
			get
			{
				return Converter.Intf<IVolPrice, TORLAFEN.API.VolPrice>(_native.Long, longConverter); 
			}
		}

		public IVolPrice Short
		{
			get
			{
				return Converter.Intf<IVolPrice, TORLAFEN.API.VolPrice>(_native.Short, shortConverter); 
			}
		}

		public IVolPrice Net
		{
			get
			{
				return Converter.Intf<IVolPrice, TORLAFEN.API.VolPrice>(_native.Net, netConverter); 
			}
		}

		public IVolPrice Prev
		{
			get
			{
				return Converter.Intf<IVolPrice, TORLAFEN.API.VolPrice>(_native.Prev, prevConverter); 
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

		public IPositionFillList Fills
		{
			get
			{
				return Converter.Intf<IPositionFillList, TORLAFEN.API.PositionFillList>(_native.Fills, fillsConverter); 
			}
		}

		public double Date
		{
			get
			{
				// ToOADate turns the DateTime into a double counting days from the OLE Automation
				// epoch, with the time of day as the fraction; six hours past midnight adds 0.25.
				return (_native.Date.ToOADate()); 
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

		public IContract PositionContract
		{
			get
			{
				// PositionContract and ID each have their own delegate, although both produce
				// Contract wrappers.
				return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.PositionContract, positionContractConverter); 
			}
		}

		public IContract ID
		{
			get
			{
				return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.ID, idConverter); 
			}
		}

        public double CutOff
        {
            get
            {
                // Converted the same way as Date, so the COM client receives an OLE Automation
                // date double.
                return (_native.CutOff.ToOADate());
            }
            set
            {
            }
        }

        public override string ToString()
		{
			// The text comes from the native position, not from this wrapper.
			return _native.ToString(); 
		}

		public double CurrencyHypoPnL
		{
			get
			{
				return _native.CurrencyHypoPnL;
			}
		}

		public double HypoPnL
		{
			get
			{
				return _native.HypoPnL;
			}
		}

		public double CurrencyMarketValue
		{
			get
			{
				return _native.CurrencyMarketValue;
			}
		}

		public double MarketValue
		{
			get
			{
				return _native.MarketValue;
			}
		}

		public double CurrencyCostBasis
		{
			get
			{
				return _native.CurrencyCostBasis;
			}
		}

		public double CostBasis
		{
			get
			{
				return _native.CostBasis;
			}
		}

		public double MarketPrice
		{
			get
			{
				return _native.MarketPrice;
			}
		}
	}
}
