using System;
using TORLAFEN.API;
using System.Runtime.InteropServices;
using TORLAFEN.Data;
namespace TELTEREN
{
    /// <summary>
    /// Represents an order within the TORLAFEN trading environment. Each side of an order
    /// is traded alone, so if you send a order through for 10 contracts at 1750X, and later
    /// another person sends in an order for 20 contracts at 1750X, you would have two order objects.
    /// Please note that orders become two orders when there is a split-fill; in other words if somebody
    /// sends in an order that is for 20 contracts and your order is for 10, both sides become fully filled.
    /// </summary>
    [ComVisible(true)]
    public interface IOrder
	{
        /// <summary>
        /// Returns the account that this order was traded through.
        /// </summary>
        IAccount Account { get; }

        /// <summary>
        /// The side of the market that this order represents.
        /// </summary>
        OrderSide Side { get; }
        
        /// <summary>
        /// The contract that this order was traded on.
        /// </summary>
        IContract Contract { get; }
        
        /// <summary>
        /// The timestamp on which this order was placed.
        /// </summary>
        double Timestamp { get; }
        
        /// <summary>
        /// Some user-data (this value does not transmit to the network). This is used to store a client-side object.
        /// </summary>
        string Comments { get; }
        
        /// <summary>
        /// Returns the trader who originally placed this order.
        /// </summary>
        ITrader Trader { get; }
        IPitGroup Group { get; }

        IAllocationBlock AllocationBlock { get; }
        bool ReadOnly{get;}

        /// <summary>
        /// Holds only the latest state. The full sequence of state changes is in States, and
        /// OnOrderStateChanged reports the state the order left.
        /// </summary>
        OrderState CurrentState { get; }

		/// <summary>
		/// This read-only property will return "this" in the case of this order being
		/// the root order of a derivative order set, or will return the root of the chain
		/// in the case "this" order is an osm/losm child.
		/// </summary>

		IOrder OsmRoot { get; }

		/// <summary>
		/// This property always returns the Extended Data object associated with this order, if
		/// any.
		/// </summary>
		IExtendedData ExtData { get; }

		/// <summary>
		/// Immediately returns TRUE if this order object is an osm root (ticket is assigned & cover is owner).
		/// </summary>

		bool IsOsmRoot  { get; }

		/// <summary>
		/// Immediately returns TRUE if this order object is an osm child (ticket is not assigned & cover is not owner).
		/// </summary>
		bool IsOsmChild  { get; }

		bool IsIceberg  { get; }

		bool IsTrailingStop { get; }

		bool IsVolumeBasedStop { get; }
		/// <summary>
		/// The original draft order ticket number.
		/// </summary>
		Int32 TicketNumber { get; }
		
		Int32 Quantity { get; }
        
		OrderType Type { get; }
        
		/// <summary>
		/// Price2 matters only to order types that take two prices. IOrderDraft.GetPriceCount
		/// returns 1 or 2 for the type.
		/// </summary>
		double Price { get; }
        
		double Price2 { get; }
		
        OrderFlags Flags { get; }
        
		string TypePriceString { get; }
        
		IFillList Fills { get; }
       
		IStateList States { get; }

        /// <summary>
        /// Each IVersion keeps its own quantity, type, prices, flags and exchange order ID, so
        /// older entries can differ from this order's current values.
        /// </summary>
        IVersionList Versions { get; }
        
		ICommandList Commands { get; }
        
		bool IsMarketOrder { get; }
        
		bool IsFinalState { get; }

		bool IsFilled { get; }
        
		Int32 ID { get; }

        IRoute Route { get; }

        ICustomCompound CustomCompound { get; }

		TradingSession TradingSession { get; }
        bool IsBuySide { get; }

		/// <summary>
		/// Declared here because COM clients see only the interface's own members, so this is how
		/// they reach ToString.
		/// </summary>
		string ToString();

        IOrder Parent { get; }

        IOrder Linked  { get; }

        IOrder OCO { get; }

        IOrderList ABChildren { get; }

        IOrder ABParent { get; }
	}
}
