/*
 * Exposes a modify-order draft from TORLAFEN.API to COM clients by forwarding each property and
 * method to a held native object. Reference-typed properties are wrapped on read through
 * Converter.Intf, using a delegate that builds the matching wrapper class. On write, the value is
 * cast back to that wrapper and its _native field is taken, with null passed through as null. Date
 * properties cross the boundary as OLE Automation doubles. The same native instance is handed to
 * the base class, so both layers act on one object.
 */
namespace TELTEREN
{
	using System;
	using System.Runtime.InteropServices;

	using TORLAFEN.API;
	using TORLAFEN.Data;

	/// <summary>
	/// ClassInterfaceType.None means COM clients reach these members only through implemented
	/// interfaces such as IModifyOrderDraft. The fixed Guid gives the COM class a stable identity.
	/// </summary>
	[ClassInterface( ClassInterfaceType.None )]
	[Guid( "1037F1D5-1E68-3D4F-B823-2007D02D8BA5" )]
	[ComVisible( true )]
	public class ModifyOrderDraft : OrderDraft, IModifyOrderDraft
	{
		/// <summary>
		/// This is the same object the public constructor passes to the base class; every member
		/// below reads and writes through it.
		/// </summary>
		internal TORLAFEN.API.ModifyOrderDraft _native;
		/// <summary>
		/// Leaves _native null, so any member access throws NullReferenceException unless a derived
		/// class assigns it first.
		/// </summary>
		protected ModifyOrderDraft()
		{
		}

		public ModifyOrderDraft(TORLAFEN.API.ModifyOrderDraft init) : base(init)
		{
			_native = init;
		}

		#region IModifyOrderDraft Members

		public IAccount Account
		{
			get
			{
				// The delegate is the factory that turns the native account into the COM-facing
				// Account wrapper. Converter.Intf decides when that factory is called.
				return Converter.Intf<IAccount, TORLAFEN.API.Account>(
					_native.Account,
					new Converter.ConvertDelegate<IAccount, TORLAFEN.API.Account>(
						delegate ( TORLAFEN.API.Account Account )
						{
							return new Account(Account);
						}
					)
				);
			}
			set
			{
				if (value != null)
				{
					// The cast requires value to be this library's Account wrapper; any other
					// IAccount implementation throws InvalidCastException here. The other wrapped
					// setters follow the same rule.
					_native.Account = ((Account)value)._native;
				}
				else
				{
					_native.Account = null;
				}
			}
		}

		public OrderSide Side
		{
			get
			{
				return _native.Side;
			}
			set
			{
				_native.Side = value;
			}
		}

		public IContract Contract
		{
			get
			{
				return Converter.Intf<IContract, TORLAFEN.API.Contract>(
					_native.Contract,
					new Converter.ConvertDelegate<IContract, TORLAFEN.API.Contract>(
						delegate ( TORLAFEN.API.Contract Contract )
						{
							return new Contract(Contract);
						}
					)
				);
			}
			set
			{
				if (value != null)
				{
					_native.Contract = ((Contract)value)._native;
				}
				else
				{
					_native.Contract = null;
				}
			}
		}

		public string Comments
		{
			get
			{
				return _native.Comments;
			}
			set
			{
				// The value passes through Converter.CheckNull before it is stored; PIN is handled
				// the same way.
				_native.Comments = Converter.CheckNull(value);
			}
		}

		public int Quantity
		{
			get
			{
				return _native.Quantity;
			}
			set
			{
				_native.Quantity = value;
			}
		}

		public OrderType Type
		{
			get
			{
				return _native.Type;
			}
			set
			{
				_native.Type = value;
			}
		}

		public double Price
		{
			get
			{
				return _native.Price;
			}
			set
			{
				_native.Price = value;
			}
		}

		public double Price2
		{
			get
			{
				return _native.Price2;
			}
			set
			{
				_native.Price2 = value;
			}
		}

		public OrderFlags Flags
		{
			get
			{
				return _native.Flags;
			}
			set
			{
				_native.Flags = value;
			}
		}

		/// <summary>
		/// Exposed as an OLE Automation date, a count of days with the time as a fraction, so
		/// adding 0.5 moves the value forward twelve hours.
		/// </summary>
		public double Start
		{
			get
			{
				return _native.Start.ToOADate();
			}
			set
			{
				// DateTime.FromOADate throws ArgumentException for doubles outside the range it
				// accepts, so out-of-range input from COM fails here.
				_native.Start = DateTime.FromOADate(value);
			}
		}

		public double End
		{
			get
			{
				return _native.End.ToOADate();
			}
			set
			{
				_native.End = DateTime.FromOADate(value);
			}
		}

		public IExtendedData ExtData
		{
			get
			{
				return Converter.Intf<IExtendedData, TORLAFEN.API.ExtendedData>(
					_native.ExtData,
					new Converter.ConvertDelegate<IExtendedData, TORLAFEN.API.ExtendedData>(
						delegate ( TORLAFEN.API.ExtendedData ExtendedData )
						{
							return new ExtendedData(ExtendedData);
						}
					)
				);
			}
			set
			{
				if (value != null)
				{
					_native.ExtData = ((ExtendedData)value)._native;
				}
				else
				{
					_native.ExtData = null;
				}
			}
		}

		public IAllocationBlock AllocationBlock
		{
			get
			{
				return Converter.Intf<IAllocationBlock, TORLAFEN.API.AllocationBlock>(
					_native.AllocationBlock,
					new Converter.ConvertDelegate<IAllocationBlock, TORLAFEN.API.AllocationBlock>(
						delegate ( TORLAFEN.API.AllocationBlock AllocationBlock )
						{
							return new AllocationBlock(AllocationBlock);
						}
					)
				);
			}
			set
			{
				if (value != null)
				{
					_native.AllocationBlock = ((AllocationBlock)value)._native;
				}
				else
				{
					_native.AllocationBlock = null;
				}
			}
		}

		/// <summary>
		/// Unlike the other wrapped references, OsmRoot has no setter, so COM clients can only read
		/// it.
		/// </summary>
		public IOrder OsmRoot
		{
			get
			{
				return Converter.Intf<IOrder, TORLAFEN.API.Order>(
					_native.OsmRoot,
					new Converter.ConvertDelegate<IOrder, TORLAFEN.API.Order>(
						delegate ( TORLAFEN.API.Order Order )
						{
							return new Order(Order);
						}
					)
				);
			}
		}

		public IRoute Route
		{
			get
			{
				return Converter.Intf<IRoute, TORLAFEN.API.Route>(
					_native.Route,
					new Converter.ConvertDelegate<IRoute, TORLAFEN.API.Route>(
						delegate ( TORLAFEN.API.Route Route )
						{
							return new Route(Route);
						}
					)
				);
			}
			set
			{
				if (value != null)
				{
					_native.Route = ((Route)value)._native;
				}
				else
				{
					_native.Route = null;
				}
			}
		}

		public ICustomCompound CustomCompound
		{
			get
			{
				return Converter.Intf<ICustomCompound, TORLAFEN.API.CustomCompound>(
					_native.CustomCompound,
					new Converter.ConvertDelegate<ICustomCompound, TORLAFEN.API.CustomCompound>(
						delegate ( TORLAFEN.API.CustomCompound CustomCompound )
						{
							return new CustomCompound(CustomCompound);
						}
					)
				);
			}
			set
			{
				if (value != null)
				{
					_native.CustomCompound = ((CustomCompound)value)._native;
				}
				else
				{
					_native.CustomCompound = null;
				}
			}
		}

		public ExecInst ExecInst
		{
			get
			{
				return _native.ExecInst;
			}
			set
			{
				_native.ExecInst = value;
			}
		}

		public TradingSession TradingSession
		{
			get
			{
				return _native.TradingSession;
			}
			set
			{
				_native.TradingSession = value;
			}
		}

		public string PIN
		{
			get
			{
				return _native.PIN;
			}
			set
			{
				_native.PIN = Converter.CheckNull(value);
			}
		}

		/// <summary>
		/// Like the methods after it, this forwards straight to the native draft and adds no checks
		/// or conversion.
		/// </summary>
		public int GetPriceCount()
		{
			return _native.GetPriceCount();
		}

		/// <summary>
		/// Delegates to the native draft, so the text COM clients see comes from the API object,
		/// not this wrapper.
		/// </summary>
		public override string ToString()
		{
			return _native.ToString();
		}

		public void ClearExtData()
		{
			_native.ClearExtData();
		}

		public void SetTSData(double Reference, double Delta)
		{
			_native.SetTSData(Reference, Delta);
		}

		public void SetVBSData(int Volume)
		{
			_native.SetVBSData(Volume);
		}

		public void SetIcebergData(int volume)
		{
			_native.SetIcebergData(volume);
		}

		/// <summary>
		/// Returns the native OrderParts value unchanged.
		/// </summary>
		public OrderParts GetInvalidParts()
		{
			return _native.GetInvalidParts();
		}

		/// <summary>
		/// All three arguments reach the native SetEquityTSData unchanged.
		/// </summary>
		public void SetEquityTSData(double Amount, bool IsPercentAmount, TriggerType TriggerType)
		{
			_native.SetEquityTSData(Amount, IsPercentAmount, TriggerType);
		}

		#endregion
	}
}
