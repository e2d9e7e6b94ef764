using System;
using TORLAFEN.API;
using System.Runtime.InteropServices;
using TORLAFEN.Data;

namespace TELTEREN
{
    /// <summary>
    /// This is the order object that is passed around when traders wish to modify existing orders. This mode is
    /// different than the new order draft mode; here the raw data is already filled out, and the order itself has to 
    /// be unlocked first. In order for this object to work, the order passed in must be unlocked before calling 
    /// Client.Orders.ModifyOrder<c>(IModifyOrderDraft)
    /// </summary>
    [ComVisible(true)]
    public interface IModifyOrderDraft:IOrderDraft
    {
        /// <summary>
        /// The trading account for a new order.
        /// </summary>
        new IAccount Account { get; set; }
        /// <summary>
        /// The side of the market that this order should work on.
        /// </summary>
        new OrderSide Side { get; set; }

        /// <summary>
        /// The contract on which to place this order.
        /// </summary>
        new IContract Contract { get; set; }
        
        /// <summary>
        /// Some data to attach to the order (is not transferred to the network).
        /// </summary>
        new string Comments { get; set; }
        
        /// <summary>
        /// The number of contracts being ordered. Please note that in the case of spread contracts, it
        /// only refers to the quantity of the spread.
        /// </summary>
        new int Quantity  { get; set; }
        
        /// <summary>
        /// The type of order requested (Market, Limit, StopMarket, StopLimit, etc.)
        /// </summary>
        new OrderType Type { get; set; }

        /// <summary>
        /// The price (if any) of the order.
        /// </summary>
        new double Price  { get; set; }
        
        /// <summary>
        /// GetPriceCount reports whether the current order type uses only Price or Price2 as well,
        /// so set Price2 only when it returns 2.
        /// </summary>
        double Price2 { get; set; }

        /// <summary>
        /// Any special flags (if any) to be sent with the order.
        /// </summary>
        new OrderFlags Flags { get; set; }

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
		new IExtendedData ExtData  { get; set; }

		/// <summary>
		/// Gets or sets the allocation block to which this order belongs.
		/// </summary>
		new IAllocationBlock AllocationBlock  { get; set; }

		/// <summary>
		/// In the case of this order being an OSM/LOSM child, this is the root
		/// order of the chain.
		/// </summary>
		/// <value></value>
		new IOrder OsmRoot { get; }
		
        /// <summary>
        /// Members inherited from IOrderDraft are redeclared with new because COM does not carry
        /// interface inheritance. A member left out here cannot be reached by COM clients holding
        /// this interface.
        /// </summary>
        new IRoute Route { get; set; }

        /// <summary>
        /// Built with IOECClient.CreateCustomCompound and checked with ICustomCompound.Verify.
        /// </summary>
        new ICustomCompound CustomCompound { get; set; }

		new ExecInst ExecInst { get; set; }
        
		new TradingSession TradingSession { get; set; }

        new string PIN { get; set; }

        /// <summary>
        /// A utility function to determine the number of Price(s) this order type uses.
        /// </summary>
        /// <returns>1 or 2</returns>
        new int GetPriceCount();

        /// <summary>
        /// The helper methods are redeclared as well, so COM clients of this interface can call
        /// them without a cast to IOrderDraft.
        /// </summary>
        new string ToString();
        new void ClearExtData();
        new void SetTSData(double Reference, double Delta); 
        new void SetVBSData(int Volume);
        new void SetIcebergData(int volume);
        new OrderParts GetInvalidParts();
        new void SetEquityTSData( double Amount, bool IsPercentAmount, TriggerType TriggerType);		
    }
}
