/*
 * Exposes a native TORLAFEN order to COM clients as a read-only IOrder. Each property reads the
 * wrapped native order at the moment it is called. Scalars and enums pass straight through, and
 * the timestamp becomes a COM date double. Related objects (account, contract, trader, group,
 * parent and linked orders, fills, states, versions, commands) go through Converter.Intf with a
 * delegate that wraps the native object in this library's matching class. The wrapper holds no
 * state besides the native reference and adds no logic of its own.
 */
using System;
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    /// <summary>
    /// ClassInterfaceType.None means COM clients reach this object only through IOrder, and the
    /// fixed Guid keeps its class ID the same across registrations.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1037F1D5-1E68-3D4F-B823-2007677A4E86")]
    public class Order : IOrder
    {
        /// <summary>
        /// The native order that every property reads. It is internal so that code elsewhere in
        /// this assembly can reach the object behind an Order wrapper.
        /// </summary>
        internal TORLAFEN.API.Order _native;

        /// <summary>
        /// Leaves _native null, and only a subclass can call it. The subclass must assign _native
        /// before any property or ToString runs, because each of them dereferences it.
        /// </summary>
        protected Order()
        {
        }

        /// <summary>
        /// Stores the native order with no check; a null init leaves the wrapper in the same state
        /// as the protected constructor.
        /// </summary>
        public Order(TORLAFEN.API.Order init)
        {
            _native = init;
        }

        /// <summary>
        /// This pattern is shared by every object-valued property below. The native value goes to
        /// Converter.Intf together with a delegate that builds this library's wrapper, here a new
        /// Account. Nothing in this class caches the result.
        /// </summary>
        public IAccount Account
        {
            get
            {
                return Converter.Intf<IAccount, TORLAFEN.API.Account>(_native.Account, delegate (TORLAFEN.API.Account Account)
                {
                    return new Account(Account);
                });
            }
        }

        public OrderSide Side
        {
            get { return _native.Side; }
        }

        public IContract Contract
        {
            get
            {
                return Converter.Intf<IContract, TORLAFEN.API.Contract>(_native.Contract, delegate (TORLAFEN.API.Contract Contract)
                {
                    return new Contract(Contract);
                });
            }
        }

        /// <summary>
        /// DateTime.ToOADate turns the native timestamp into a COM date double: whole days plus a
        /// fraction of a day. A value ending in .25 is 06:00 and one ending in .5 is noon.
        /// </summary>
        public double Timestamp
        {
            get { return _native.Timestamp.ToOADate(); }
        }

        public string Comments
        {
            get { return _native.Comments; }
        }

        public ITrader Trader
        {
            get
            {
                return Converter.Intf<ITrader, TORLAFEN.API.Trader>(_native.Trader, delegate (TORLAFEN.API.Trader Trader)
                {
                    return new Trader(Trader);
                });
            }
        }

        public IPitGroup Group
        {
            get
            {
                return Converter.Intf<IPitGroup, TORLAFEN.API.PitGroup>(_native.Group, delegate (TORLAFEN.API.PitGroup PitGroup)
                {
                    return new PitGroup(PitGroup);
                });
            }
        }

        public IAllocationBlock AllocationBlock
        {
            get
            {
                return Converter.Intf<IAllocationBlock, TORLAFEN.API.AllocationBlock>(_native.AllocationBlock, delegate (TORLAFEN.API.AllocationBlock AllocationBlock)
                {
                    return new AllocationBlock(AllocationBlock);
                });
            }
        }

        public bool ReadOnly
        {
            get { return _native.ReadOnly; }
        }

        public OrderState CurrentState
        {
            get { return _native.CurrentState; }
        }

        /// <summary>
        /// The order-valued links (OsmRoot, Parent, Linked, OCO, ABParent) hand Converter.Intf a
        /// delegate that wraps the target in a new Order. Walking a chain of orders therefore
        /// builds one wrapper per step.
        /// </summary>
        public IOrder OsmRoot
        {
            get
            {
                return Converter.Intf<IOrder, TORLAFEN.API.Order>(_native.OsmRoot, delegate (TORLAFEN.API.Order Order)
                {
                    return new Order(Order);
                });
            }
        }

        public IExtendedData ExtData
        {
            get
            {
                return Converter.Intf<IExtendedData, TORLAFEN.API.ExtendedData>(_native.ExtData, delegate (TORLAFEN.API.ExtendedData ExtendedData)
                {
                    return new ExtendedData(ExtendedData);
                });
            }
        }

        public bool IsOsmRoot
        {
            get { return _native.IsOsmRoot; }
        }

        public bool IsOsmChild
        {
            get { return _native.IsOsmChild; }
        }

        public bool IsIceberg
        {
            get { return _native.IsIceberg; }
        }

        public bool IsTrailingStop
        {
            get { return _native.IsTrailingStop; }
        }

        public bool IsVolumeBasedStop
        {
            get { return _native.IsVolumeBasedStop; }
        }

        public int TicketNumber
        {
            get { return _native.TicketNumber; }
        }

        public int Quantity
        {
            get { return _native.Quantity; }
        }

        public OrderType Type
        {
            get { return _native.Type; }
        }

        public double Price
        {
            get { return _native.Price; }
        }

        public double Price2
        {
            get { return _native.Price2; }
        }

        public OrderFlags Flags
        {
            get { return _native.Flags; }
        }

        public string TypePriceString
        {
            get { return _native.TypePriceString; }
        }

        /// <summary>
        /// Fills, States, Versions, Commands and ABChildren come back as list wrappers around the
        /// native lists. COM clients index and enumerate them through their own interfaces rather
        /// than receiving arrays.
        /// </summary>
        public IFillList Fills
        {
            get
            {
                return Converter.Intf<IFillList, TORLAFEN.API.FillList>(_native.Fills, delegate (TORLAFEN.API.FillList FillList)
                {
                    return new FillList(FillList);
                });
            }
        }

        public IStateList States
        {
            get
            {
                return Converter.Intf<IStateList, TORLAFEN.API.StateList>(_native.States, delegate (TORLAFEN.API.StateList StateList)
                {
                    return new StateList(StateList);
                });
            }
        }

        public IVersionList Versions
        {
            get
            {
                return Converter.Intf<IVersionList, TORLAFEN.API.VersionList>(_native.Versions, delegate (TORLAFEN.API.VersionList VersionList)
                {
                    return new VersionList(VersionList);
                });
            }
        }

        public ICommandList Commands
        {
            get
            {
                return Converter.Intf<ICommandList, TORLAFEN.API.CommandList>(_native.Commands, delegate (TORLAFEN.API.CommandList CommandList)
                {
                    return new CommandList(CommandList);
                });
            }
        }

        public bool IsMarketOrder
        {
            get { return _native.IsMarketOrder; }
        }

        /// <summary>
        /// IsFinalState, IsFilled and IsMarketOrder are worked out by the native order; this
        /// wrapper only relays the answer.
        /// </summary>
        public bool IsFinalState
        {
            get { return _native.IsFinalState; }
        }

        public bool IsFilled
        {
            get { return _native.IsFilled; }
        }

        public int ID
        {
            get { return _native.ID; }
        }

        public IRoute Route
        {
            get
            {
                return Converter.Intf<IRoute, TORLAFEN.API.Route>(_native.Route, delegate (TORLAFEN.API.Route Route)
                {
                    return new Route(Route);
                });
            }
        }

        public ICustomCompound CustomCompound
        {
            get
            {
                return Converter.Intf<ICustomCompound, TORLAFEN.API.CustomCompound>(_native.CustomCompound, delegate (TORLAFEN.API.CustomCompound CustomCompound)
                {
                    return new CustomCompound(CustomCompound);
                });
            }
        }

        public TradingSession TradingSession
        {
            get { return _native.TradingSession; }
        }

        public bool IsBuySide
        {
            get { return _native.IsBuySide; }
        }

        public IOrder Parent
        {
            get
            {
                return Converter.Intf<IOrder, TORLAFEN.API.Order>(_native.Parent, delegate (TORLAFEN.API.Order Order)
                {
                    return new Order(Order);
                });
            }
        }

        public IOrder Linked
        {
            get
            {
                return Converter.Intf<IOrder, TORLAFEN.API.Order>(_native.Linked, delegate (TORLAFEN.API.Order Order)
                {
                    return new Order(Order);
                });
            }
        }

        public IOrder OCO
        {
            get
            {
                return Converter.Intf<IOrder, TORLAFEN.API.Order>(_native.OCO, delegate (TORLAFEN.API.Order Order)
                {
                    return new Order(Order);
                });
            }
        }

        /// <summary>
        /// ABChildren returns a list of orders, while ABParent, below, returns a single order. Both
        /// are read from the native order on each access.
        /// </summary>
        public IOrderList ABChildren
        {
            get
            {
                return Converter.Intf<IOrderList, TORLAFEN.API.OrderList>(_native.ABChildren, delegate (TORLAFEN.API.OrderList OrderList)
                {
                    return new OrderList(OrderList);
                });
            }
        }

        public IOrder ABParent
        {
            get
            {
                return Converter.Intf<IOrder, TORLAFEN.API.Order>(_native.ABParent, delegate (TORLAFEN.API.Order Order)
                {
                    return new Order(Order);
                });
            }
        }

        /// <summary>
        /// Meets IOrder's ToString by returning the native order's text unchanged.
        /// </summary>
        public override string ToString()
        {
            return _native.ToString();
        }
    }
}
