using System;
using System.Runtime.InteropServices;
using TORLAFEN.Data;


namespace TELTEREN
{
    /// <summary>
    /// IOECClient is the main interface for OECAPI. It serves as the beginning point in which the trading session
    /// is maintained, and also all subscriptions are held here. All access to the API must be done through TORLAFENClient
    /// as this is the main portal to the TORLAFEN API.
    /// </summary>
    [ComVisible(true)]
    public interface IOECClient
    {
        /// <summary>
        /// Member order fixes the COM vtable and the names that overloads receive on export: the
        /// first keeps its name and later ones become _2, _3 and so on. Add new members at the end
        /// and do not reorder existing ones, or COM clients end up calling different methods.
        /// </summary>
        int EventBatchInterval { get; set; }
        bool ConnectionClosed { get; }

        bool CompleteConnected { get; }
		
        /// <summary>
        /// This property is true when Client.AutoReconnect is true and we are in the middle of a 
        /// reconnection attempt.
        /// </summary>
        bool InAutoReconnect { get; }
		
        IAccountList Accounts { get; }
		
        IOrderList Orders { get; }
		
        IContractGroupList ContractGroups { get; }
		
        IContractList Contracts { get; }
		
        IBaseContractList BaseContracts { get; }
		
        IExchangeList Exchanges { get; }
		
        ICurrencyList Currencies { get; }
		
        IUserList Users { get; }
		
        IChannelList Channels { get; }
		
        ITraderList Traders { get; }
		
        ICategoryList TraderCategories { get; }
		
        IPitGroupList PitGroups { get; }
		
        IClearingHouseList ClearingHouses { get; }

        IPropertyList Properties { get; }

        /// <summary>
        /// News sent from exchanges.
        /// </summary>
        INewsMessages News { get; }

        /// <summary>
        /// Messages sent from other users of the system.
        /// </summary>
        IChatMessages Chat { get; }

        ISubscriptionList Subscriptions { get; }
        string PriceHost { get; set; }

        IAccountList WashAccounts { get; }
        
        bool RemoteHostingEnabled { get; set; }

        IRouteList Routes { get; }

        /// <summary>
        /// These Request variants take an end date. The SubscribeTickBars, SubscribeVolumeBars and
        /// SubscribeRangeBars counterparts take only a start date.
        /// </summary>
        ISubscription RequestTickBars(IContract contract, double StartDate, double EndDate, Int32 Interval);
        ISubscription RequestVolumeBars(IContract contract, double StartDate, double EndDate, Int32 Volume);
        ISubscription RequestRangeBars(IContract contract, double StartDate, double EndDate, Int32 Range);
        /// <summary>
        /// Exported as SubscribeBars. The later overloads become SubscribeBars_2 (SubscriptionType
        /// and Interval) and SubscribeBars_3 (with IgnoreSessionBoundaries).
        /// </summary>
        ISubscription SubscribeBars(IContract contract, double StartDate, double Interval);
        ISubscription SubscribeHistogram(IContract contract);
		/// <summary>
		/// Accepts any ISubscription returned by the Request and Subscribe methods of this
		/// interface.
		/// </summary>
		void CancelSubscription(ISubscription sub);

        void RequestContracts(IBaseContract bc);
        void RequestCashAdjustment(IAccount account, ICurrency currency, double amount);
        void LoadOsmAlgoList();
        INewOrderDraft CreateOsmChildDraft(IOrder osmRoot);
        /// <summary>
        /// IOECClient does not extend IDisposable, so Dispose is declared here to let COM clients
        /// release the client.
        /// </summary>
        void Dispose();
        ISubscription SubscribeBars(IContract contract, double StartDate, SubscriptionType Type, Int32 Interval);
        /// <summary>
        /// Exported as RequestBars. The later overloads become RequestBars_2 (double Interval) and
        /// RequestBars_3 (with IgnoreSessionBoundaries).
        /// </summary>
        ISubscription RequestBars(IContract contract, double StartDate, double EndDate, SubscriptionType Type, Int32 Interval);
        
        new string ToString();
        
        /// <summary>
        /// Routine to send two linked orders to the TORLAFEN back-end. Whether the orders are active, inactive or 
        /// replaces are depended upon the OrderDrafts. The first Order goes to the Primary, the second to the Secondary.
        /// If the Primary order gets canceled or filled, the other will be modified (actives) or activated (inactives) or filled.
        /// The Secondary order can only have an OrderState of inactive or null. In case of null, the order gets sent in "any".
        /// (See the Client.CreateDraft methods)
        /// </summary>
        /// <param name="main"></param>
        /// <param name="linked1">The second order.</param>
        /// <returns>An array if IOrder objects containing the two inbounds orders.</returns>
        IOrder[] SendLinkedOrders (IOrderDraft main, IOrderDraft linked1);
        /// <summary>
        /// Exported as SendLinkedOrders_2 and takes any number of linked drafts. The two-draft form
        /// keeps the plain name, and the three-draft form becomes SendLinkedOrders_3.
        /// </summary>
        IOrder[] SendLinkedOrders(IOrderDraft main, IOrderDraft[] linked);
        /// <summary>
        /// Routine to send two linked orders to the TORLAFEN back-end.
        /// </summary>
        /// <param name="main"></param>
        /// <param name="linked1">The second order.</param>
        /// <param name="linked2">The third order.</param>
        /// <returns>An array if IOrder objects containing the two inbounds orders.</returns>
        IOrder[] SendLinkedOrders(IOrderDraft main, IOrderDraft linked1, IOrderDraft linked2);

        #region Orders
        /// <summary>
        /// The overload with the pit flag keeps the name SendOrder on export, while the draft-only
        /// form becomes SendOrder_2.
        /// </summary>
        IOrder SendOrder(IOrderDraft draft, bool pit);
        IOrder SendOrder(IOrderDraft draft);

        /// <summary>
        /// This function will modify the order from its current state to the state described by the draft argument. 
        /// The draft must have been constructed as a modification order.
        /// </summary>
        /// <param name="draft"></param>
        /// <returns></returns>
        IOrder ModifyOrder(IOrderDraft draft);

        /// <summary>
        /// This function will cancel a pending and working order from the markets.
        /// </summary>
        /// <param name="order"></param>
        void CancelOrder(IOrder order);
        void AcceptOrder(IOrder order);
        void RejectOrder(IOrder order, string comments);
        void CompleteOrder(IOrder order, string comments);
        
        void AcceptCommand(ICommand command);
        void RejectCommand(ICommand command, string comments);

        void AddFill(IOrder order, Int32 quantity, double price, string comments);
        void CancelFill(IFill fill);
        
        /// <summary>
        /// Constructs a new OrderDraft object.
        /// </summary>
        /// <returns>Returns a new INewOrderDraft object.</returns>
        INewOrderDraft CreateDraft();
        
        /// <summary>
        /// Constructs a new OrderDraft object.
        /// </summary>
        /// <returns>Returns a new INewOrderDraft object.</returns>
        INewOrderDraft CreateDraft(string Template);
        
        /// <summary>
        /// Constructs a new OrderDraft object. This is the order object that is passed around when traders wish to modify existing orders.
        /// This mode is different than the new order draft mode; here the raw data is already filled out, and the order itself has to be
        /// unlocked first. In order for this object to work, the order passed in must be unlocked before calling Client.Orders.ModifyOrder.
        /// </summary>
        /// <returns>Returns a new IModifyOrderDraft object.</returns>

        IModifyOrderDraft CreateDraft(IOrder order);

        void Subscribe(IContract contract); // Use this version for futures and options contracts.
        void Unsubscribe(IContract contract);

        void SubscribeDOM(IContract contract);
        void UnsubscribeDOM(IContract contract);

        /// <summary>
        /// The IUser form is exported as SendMessage and the ITrader form as SendMessage_2.
        /// </summary>
        void SendMessage(IUser Target, string Message);
		void SendMessage(ITrader Target, string Message);
        void SendNewsMessage(IChannel Channel, string Message);
        #endregion Orders

        ISubscription RequestTicks(IContract contract, double StartDate, double EndDate);
        ISubscription SubscribeTicks(IContract contract, double StartDate);
        ISubscription SubscribeTickBars(IContract contract, double StartDate, Int32 Ticks);
        ISubscription SubscribeVolumeBars(IContract contract, double StartDate, Int32 Volume);
        ISubscription SubscribeRangeBars(IContract contract, double StartDate, Int32 Range);


        /// <summary>
        /// Request for historial data from the back-end, representing a single request.
        /// </summary>
        /// <param name="contract">The contract to request data for. May be any contract type.</param>
        /// <param name="StartDate">The start of the requested historty, set to 0 to retrieve all the back-history.</param>
        /// <param name="EndDate">The end of the requested history.</param>
        /// <returns>A subscription object.</returns>
        ISubscription RequestHistory(IContract contract, double StartDate, double EndDate);
        ISubscription SubscribeHistory(IContract contract, double StartDate);
        ISubscription RequestBars(IContract contract, double StartDate, double EndDate, double Interval);

        void Connect(string Host, Int32 Port, string UserName, string Password, bool AutoReconnect);
        void Disconnect();

        /// <summary>
        /// Submits two or more orders that, when a fill is sent to one, TORLAFEN will cancel out all other orders in the set.
        /// </summary>
        /// <param name="orders1">The first order to be modified when a fill comes in.</param>
        /// <returns>The orders sent to the back-end</returns>
        IOrder[] SendOCOOrders(IOrderDraft orders1);
        
        /// <summary>
        /// Multiple order Array version of OCO.
        /// </summary>
        /// <param name="orders">The order set to submit.</param>
        /// <returns>The orders sent to the back-end.</returns>
        IOrder[] SendOCOOrders(IOrderDraft[] orders);

        /// <summary>
        /// A single pair version of OCO.
        /// </summary>
        /// <param name="orders1">The first order.</param>
        /// <param name="orders2">The second order.</param>
        /// <returns>The orders sent to the back-end.</returns>
        IOrder[] SendOCOOrders(IOrderDraft orders1, IOrderDraft orders2);
        /// <summary>
        /// This overload starts a lookup from full criteria. The string form, exported as
        /// SymbolLookup_2, returns a criteria object instead.
        /// </summary>
        void SymbolLookup(ISymbolLookupCriteria symbolLookup);
        ISymbolLookupCriteria SymbolLookup(string Symbol);
        void RequestQuoteDetails(IContract Contract);
        void RequestIndexComponents(IContract Contract);

        ICustomCompound CreateCustomCompound(CompoundType CompoundType);

        ISubscription SubscribeBars(IContract contract, double StartDate, SubscriptionType Type, Int32 Interval, bool IgnoreSessionBoundaries);
        ISubscription RequestBars(IContract contract, double StartDate, double EndDate, SubscriptionType Type, Int32 Interval, bool IgnoreSessionBoundaries);
        void Reconnect();

        /// <summary>
        /// This overload takes a currency and an end date, while the second one, exported as
        /// SubscribeDealQuote_2, takes a swap contract and a second quantity. Both feed the
        /// matching IDealQuoteSubscription members.
        /// </summary>
        ISubscription SubscribeDealQuote(IContract contract, Int32 quantity, ICurrency currency, OrderSide side, double endDate);
        ISubscription SubscribeDealQuote(IContract contract, IContract swapToContract, Int32 quantity, Int32 quantity2, OrderSide side);
        Int32 RequestCreateForward(IBaseContract baseContract, double settlementDate);
        
        string UUID { get; set; }
        IAllocationBlockList AllocationBlocks { get; }
        void SubmitAllocationBlocks( IAllocationBlockList allocationBlocks);
        void ValidateAllocationBlock(IAllocationBlockList allocationBlocks);
        void SetLoggingConfig(ILoggingConfiguration config);

        int RequestMarginCalculation(IMarginCalculatorRequest request);
    }
}
