using System;
using System.Runtime.InteropServices;
using TORLAFEN.API;
using TORLAFEN.Data;

namespace TELTEREN
{
    /// <summary>
    /// An order object. This is the structure to pass around when you are constructing
    /// new orders. Some fields might not apply when you are dealing with devirative orders
    /// and whatnot, so it is recomended to use the default constructor to access the
    /// object and set values as you need to. This interface contains all information about
    /// an order object.
    /// </summary>
    /// <seealso cref="Client.SendOrder">OECAPI_COM.Client.Orders.Send</seealso>
    [ComVisible(true)]
    public interface INewOrderDraft
    {
		#region Public Properties

        /// <summary>
        /// The trading account for a new order.
        /// </summary>
        IAccount Account { get; set; }

        /// <summary>
        /// The side of the market that this order should be worked on.
        /// </summary>
        OrderSide Side { get; set; }

        /// <summary>
        /// The contract on which to place this order.
        /// </summary>
        IContract Contract { get; set; }
        
        /// <summary>
        /// The number of contracts being ordered. Please note that in the case of spread contracts, it only refers to the quantity 
        /// of the spread proper. In other words, to order 10 of a butterfly and only one of the child contracts, the quantity
        /// of the order would be 10, not 30.
        /// </summary>
        Int32 Quantity { get; set; }

        /// <summary>
        /// The type of order desired (Market, Limit, Stop Limit, etc.)
        /// </summary>
        OrderType Type { get; set; }

        /// <summary>
        /// The price (if any) of the order. See the price wizard in the order entry window for specifics,
        /// as some orders require this to be set differently.
        /// </summary>
        double Price { get; set; }
        
        /// <summary>
        /// GetPriceCount reports whether the chosen order type uses only Price or Price2 as well.
        /// It returns 1 or 2, so Price2 matters only when it returns 2.
        /// </summary>
        double Price2 { get; set; }
        
        /// <summary>
        /// Any special TORLAFEN flags to be sent with the order.
        /// </summary>
        OrderFlags Flags { get; set; }
        
        /// <summary>
        /// Some data to attach to the order (does not transfer to the network)
        /// </summary>
        string Comments { get; set; }
        
        /// <summary>
        /// The local start-time of the order. This field only applies when a
		/// trailing stop order type has been set.
        /// </summary>
        double Start { get; set; }
        
        /// <summary>
        /// The local end-time of the order. This field only applies when a
		/// trailing stop order type has been set.
        /// </summary>
        double End { get; set; }

		/// <summary>
		/// Extended data associated with this order object.
		/// </summary>

		IExtendedData ExtData { get; set; }

		/// <summary>
		/// Gets or sets the allocation block to which this order belongs.
		/// </summary>

		IAllocationBlock AllocationBlock { get; set; }

		/// <summary>
		/// In the case of this order being an OSM/LOSM child, this is the root
		/// order of the chain.
		/// </summary>

		IOrder OsmRoot { get; }

        /// <summary>
        /// Built with IOECClient.CreateCustomCompound. ICustomCompound.Verify checks it against a
        /// given order type, so verify with the type this draft will carry.
        /// </summary>
        ICustomCompound CustomCompound { get; set; }

        ExecInst ExecInst { get; set; }

        TradingSession TradingSession { get; set; }

        IRoute Route { get; set; }
        
        string PIN { get; set; }

		#endregion Public Properties

		#region Public Methods

		/// <summary>
        /// A utility function to determine the number of Price(s) this order type uses.
        /// </summary>
        /// <returns>1 or 2</returns>

        Int32 GetPriceCount();

        /// <summary>
        /// Declared so COM clients can call ToString. Member order sets the COM vtable, so add new
        /// members at the end rather than between existing ones.
        /// </summary>
        string ToString();

		/// <summary>
        /// A utility function that clears out the extdata by making it null;
        /// </summary>

        void ClearExtData();

		/// <summary>
		/// A utility method that allows you to set Trailing Stop info without playing around
		/// with the extended data object.
		/// </summary>
		/// <param name="Reference">The Trigger Price on an Order that has a Trigger.</param>
		/// <param name="Delta">A value that will be added or subtracted to the existing Stop value.</param>
		void SetTSData(double Reference, double Delta);
		/// <summary>
		/// A utility method that allows you to set VBS info without playing around
		/// with the extended data object.
		/// </summary>
		/// <param name="Volume"></param>
		void SetVBSData(Int32 Volume);
		/// <summary>
		/// A utiliy method to set Iceberg Order data without using the Extended Data Object.
		/// </summary>
        /// <param name="volume">The size of the iceberg portion.</param>
        void SetIcebergData(Int32 volume);

        OrderParts GetInvalidParts();

		/// <summary>
		/// Sets the equity trailing stop (retail) parameters.
		/// </summary>
		/// <param name="Amount">Amount of the trigger.</param>
		/// <param name="IsPercentAmount">True if the amount is specfied in percent, False if in currency.</param>
		/// <param name="TriggerType">The trigger type (BID, ASK, LAST).</param>
		void SetEquityTSData( double Amount, bool IsPercentAmount, TriggerType TriggerType);
        #endregion Public Methods
	}
}
