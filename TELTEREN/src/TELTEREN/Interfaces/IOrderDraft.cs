using System;
using TORLAFEN.API;
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{

    /// <summary>
    /// A common interface for OrderDrafts.
    /// </summary>
    [ComVisible(true)]
    public interface IOrderDraft:INewOrderDraft
    {
        #region Properties

        /// <summary>
        /// The trading account for a new order.
        /// </summary>
        new IAccount Account { get; set; }

        /// <summary>
        /// The side of the market that this order should be worked on.
        /// </summary>
        new OrderSide Side { get; set; }

        /// <summary>
        /// The contract on which to place this order.
        /// </summary>
        new IContract Contract { get; set; }

        /// <summary>
        /// The number of contracts being ordered. Please note that in the case of spread contracts, it only refers to the quantity 
        /// of the spread proper. In other words, to order 10 of a butterfly and only one of the child contracts, the quantity
        /// of the order would be 10, not 30.
        /// </summary>
        new Int32 Quantity { get; set; }

        /// <summary>
        /// The type of order desired (Market, Limit, Stop Limit, etc.)
        /// </summary>
        new OrderType Type { get; set; }

        /// <summary>
        /// The price (if any) of the order. See the price wizard in the order entry window for specifics,
        /// as some orders require this to be set differently.
        /// </summary>
        new double Price { get; set; }

        /// <summary>
        /// Like every member here, this is redeclared with new so that COM clients bound to
        /// IOrderDraft see it directly and not only through INewOrderDraft. GetPriceCount tells
        /// whether the current Type uses this second price.
        /// </summary>
        new double Price2 { get; set; }
		
        /// <summary>
        /// Any special TORLAFEN flags to be sent with the order.
        /// </summary>
        new OrderFlags Flags { get; set; }
		
        /// <summary>
        /// Some data to attach to the order (does not transfer to the network)
        /// </summary>
        new string Comments { get; set; }
		
        /// <summary>
        /// The local start-time of the order. This field only applies when a
		/// trailing stop order type has been set.
        /// </summary>
        new double Start { get; set; }
		
        /// <summary>
        /// The local end-time of the order. This field only applies when a
		/// trailing stop order type has been set.
        /// </summary>
        new double End { get; set; }

		/// <summary>
		/// Extended data associated with this order object.
		/// </summary>

		new IExtendedData ExtData { get; set; }

		/// <summary>
		/// Gets or sets the allocation block to which this order belongs.
		/// </summary>
		new IAllocationBlock AllocationBlock { get; set; }

		/// <summary>
		/// In the case of this order being an OSM/LOSM child, this is the root
		/// order of the chain.
		/// </summary>

		new IOrder OsmRoot { get; }

        new ICustomCompound CustomCompound { get; set; }
			
		new ExecInst ExecInst { get; set; }
        
		/// <summary>
		/// APIHelper.GetTradingSessionStrValue or IStrings.FormatTradingSession turn this value
		/// into text.
		/// </summary>
		new TradingSession TradingSession { get; set; }

        /// <summary>
        /// IRouteList lists the routes to choose from and can search them by name or by ID.
        /// </summary>
        new IRoute Route { get; set; }

        new string PIN { get; set;}

		#endregion Properties

		#region Public Methods

		/// <summary>
        /// A utility function to determine the number of Price(s) this order type uses.
        /// </summary>
        /// <returns>1 or 2</returns>
        new Int32 GetPriceCount();

        new string ToString();
       
		/// <summary>
        /// A utility function that clears out the extdata by making it null;
        /// </summary>
        new void ClearExtData();
       
		/// <summary>
		/// A utility method that allows you to set Trailing Stop info without playing around
		/// with the extended data object.
		/// </summary>
		/// <param name="Reference">The Trigger Price on an Order that has a Trigger.</param>
		/// <param name="Delta">A value that will be added or subtracted to the existing Stop value.</param>
		new void SetTSData(double Reference, double Delta);
        
		/// <summary>
		/// A utility method that allows you to set VBS info without playing around
		/// with the extended data object.
		/// </summary>
		/// <param name="Volume"></param>
		new void SetVBSData(Int32 Volume);
        /// <summary>
        /// A utiliy method to set Iceberg Order data without using the Extended Data Object.
        /// </summary>
        /// <param name="volume">The size of the iceberg portion.</param>
        new void SetIcebergData(Int32 volume);

        /// <summary>
        /// Returns an OrderParts value. APIHelper.GetOrderPartsStrValue turns it into text for
        /// display.
        /// </summary>
        new OrderParts GetInvalidParts();

		/// <summary>
		/// Sets the equity trailing stop (retail) parameters.
		/// </summary>
		/// <param name="Amount">Amount of the trigger.</param>
		/// <param name="IsPercentAmount">True if the amount is specfied in percent, False if in currency.</param>
		/// <param name="TriggerType">The trigger type (BID, ASK, LAST).</param>
		new void SetEquityTSData( double Amount, bool IsPercentAmount, TriggerType TriggerType);
			
        #endregion Public Methods
    }
}
