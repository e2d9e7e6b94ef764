/*
 * Puts a COM-visible face on a TORLAFEN.API.TORLAFENClient held in _native and passes every call
 * and property straight through to it. Outgoing calls unwrap each interface argument by casting it
 * to the local wrapper class and reading that wrapper's _native field. They turn OLE Automation
 * date doubles into DateTime values and hand native results to Converter together with a factory
 * that wraps them in new local objects. Incoming events go the other way: both constructors run
 * InitEvents, which attaches one HandleAndFire method per public event to the native client. Each
 * of those methods wraps the native arguments, raises the matching public event, and swallows two
 * specific COM error codes thrown by subscribers.
 */
#region

using System;
using System.Runtime.InteropServices;
using TORLAFEN.API;
using TORLAFEN.Data;

#endregion

namespace TELTEREN
{
    /// <summary>
    /// ClassInterfaceType.None keeps COM from generating a class interface, so COM clients reach
    /// this object only through IOECClient and through the event source interface.
    /// ComSourceInterfaces lets COM sinks connect to the public events by matching event names to
    /// methods of _DOECClientEventInterface. The Guid fixes the class identifier under which the
    /// type is registered, so changing it breaks existing COM registrations.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true), Guid("A841F676-4531-4a5c-B04E-6AAB68A29633")]
    [ComSourceInterfaces(typeof (_DOECClientEventInterface))]
    public class TORLAFENClient : IOECClient
    {
        /// <summary>
        /// The wrapped client that every member delegates to. It is assigned only in the
        /// constructors, and InitEvents attaches handlers to that instance. If another object were
        /// assigned here later, this wrapper would go on receiving events from the first one. It is
        /// internal so that code elsewhere in this assembly can reach the native object behind a
        /// wrapper.
        /// </summary>
        internal TORLAFEN.API.TORLAFENClient _native;

        #region Events
        /// <summary>
        /// The delegate types are all marked ComVisible(false), which keeps them out of the
        /// exported type library. COM sinks connect through the source interface instead, and .NET
        /// callers use these delegates directly.
        /// </summary>
        [ComVisibleAttribute(false)]
        public delegate void OnContractCreatedEvent(int RequestID, IContract Contract);

        /// <summary>
        /// This one parameterless delegate type serves both OnBeginEvents and OnEndEvents.
        /// </summary>
        [ComVisibleAttribute(false)]
        public delegate void OnBeginEndEventsEvent();

        /// <summary>
        /// Subscribers never see a TORLAFENError itself. HandleAndFireOnError replaces that exact
        /// type with a plain Exception that carries only its message.
        /// </summary>
        [ComVisibleAttribute(false)]
        public delegate void OnErrorEvent(Exception ex);

        [ComVisibleAttribute(false)]
        public delegate void OnLoginCompleteEvent();

        /// <summary>
        /// The reason value reaches subscribers exactly as the native event supplied it, with no
        /// wrapper object.
        /// </summary>
        [ComVisibleAttribute(false)]
        public delegate void OnLoginFailedEvent(FailReason Reason);

        /// <summary>
        /// The Unexpected flag is forwarded unchanged from the native disconnect event.
        /// </summary>
        [ComVisibleAttribute(false)]
        public delegate void OnDisconnectedEvent(bool Unexpected);

        /// <summary>
        /// OldOrderID is forwarded untouched next to a freshly built Order wrapper.
        /// </summary>
        [ComVisibleAttribute(false)]
        public delegate void OnOrderConfirmedEvent(IOrder Order, int OldOrderID);

        /// <summary>
        /// The previous state is passed as the raw OrderState value, while the order itself arrives
        /// wrapped.
        /// </summary>
        [ComVisibleAttribute(false)]
        public delegate void OnOrderStateChangedEvent(IOrder Order, OrderState OldOrderState);

        [ComVisibleAttribute(false)]
        public delegate void OnOrderFilledEvent(IOrder Order, IFill Fill);

        [ComVisibleAttribute(false)]
        public delegate void OnCommandUpdatedEvent(IOrder Order, ICommand Command);

        /// <summary>
        /// OnAvgPositionChanged and OnDetailedPositionChanged both use this delegate type, so one
        /// handler signature fits both events.
        /// </summary>
        [ComVisibleAttribute(false)]
        public delegate void OnPositionChangedEvent(IAccount Account, IPosition ContractPosition);

        [ComVisibleAttribute(false)]
        public delegate void OnAccountSummaryChangedEvent(IAccount Account, ICurrency Currency);

        /// <summary>
        /// OnPriceChanged and OnPriceTick share this shape but are fed by two separate native
        /// events.
        /// </summary>
        [ComVisibleAttribute(false)]
        public delegate void OnPriceChangedEvent(IContract Contract, IPrice Price);

        [ComVisibleAttribute(false)]
        public delegate void OnCurrencyPriceChangedEvent(ICurrency Currency, IPrice Price);

        [ComVisibleAttribute(false)]
        public delegate void OnDOMChangedEvent(IContract Contract);

        [ComVisibleAttribute(false)]
        public delegate void OnBalanceChangedEvent(IAccount Account, ICurrency Currency);

        [ComVisibleAttribute(false)]
        public delegate void OnUserStatusChangedEvent(IUser Status);

        [ComVisibleAttribute(false)]
        public delegate void OnUserMessageEvent(IUser User, string Message);

        [ComVisibleAttribute(false)]
        public delegate void OnNewsMessageEvent(string Channel, string Message);

        [ComVisibleAttribute(false)]
        public delegate void OnTicksReceivedEvent(ISubscription Subscription, ITicks Ticks);

        /// <summary>
        /// History and bar deliveries carry arrays that Converter.Array builds element by element
        /// from the native Bar array.
        /// </summary>
        [ComVisibleAttribute(false)]
        public delegate void OnHistoryReceivedEvent(ISubscription Subscription, IBar[] Bars);

        [ComVisibleAttribute(false)]
        public delegate void OnBarsReceivedEvent(ISubscription Subscription, IBar[] Bars);

        [ComVisibleAttribute(false)]
        public delegate void OnHistogramReceivedEvent(ISubscription Subscription, IHistogram Hist);

        /// <summary>
        /// One parameterless delegate type serves three events: OnRelationsChanged,
        /// OnPitGroupsChanged and OnTradersChanged.
        /// </summary>
        [ComVisibleAttribute(false)]
        public delegate void OnConfigChangedEvent();

        [ComVisibleAttribute(false)]
        public delegate void OnContractsChangedEvent(IBaseContract bc);

        [ComVisibleAttribute(false)]
        public delegate void OnOsmAlgoListUpdatedEvent();

        /// <summary>
        /// The argument is the local wrapper that HandleAndFireOnOsmAlgoListLoaded builds from the
        /// native algo list.
        /// </summary>
        [ComVisibleAttribute(false)]
        public delegate void OnOsmAlgoListLoadedEvent(IIAlgoList algoList);

        [ComVisibleAttribute(false)]
        public delegate void OnSymbolLookupEvent(ISymbolLookupCriteria SymbolLookup, IContractList Contracts);

        [ComVisibleAttribute(false)]
        public delegate void OnQuoteDetailsChangedEvent(IContract Contract);

        [ComVisibleAttribute(false)]
        public delegate void OnIndexComponentsReceivedEvent(IContract Contract);

        /// <summary>
        /// CompoundLegPosition is null whenever the native event supplied no leg, so subscribers
        /// must check it before use.
        /// </summary>
        [ComVisibleAttribute(false)]
        public delegate void OnCompoundPositionGroupChangedEvent(ICompoundPositionGroup CompoundPositionGroup,
                                                                 ICompoundLegPosition CompoundLegPosition);

        [ComVisibleAttribute(false)]
        public delegate void OnContractChangedEvent(IContract contract);

        [ComVisibleAttribute(false)]
        public delegate void OnDealQuoteUpdatedEvent(IDealQuote dealQuote);

        [ComVisibleAttribute(false)]
        public delegate void OnAllocationBlocksChangedEvent(IAllocationBlockList allocationBlocks);

        [ComVisibleAttribute(false)]
        public delegate void OnMarginCalculationCompletedEvent(IMarginCalculatorResponse response);

        [ComVisibleAttribute(false)]
        public delegate void OnPortfolioMarginChangedEvent(IAccount account);

        /// <summary>
        /// Adding an event takes four steps: declare it here, write a matching HandleAndFire
        /// method, attach that method in InitEvents, and, for COM sinks, give the source interface
        /// a method of the same name. When an event has no subscribers, its handler skips all
        /// wrapping work.
        /// </summary>
        public event OnContractCreatedEvent OnContractCreated;
        public event OnBeginEndEventsEvent OnBeginEvents;
        public event OnBeginEndEventsEvent OnEndEvents;
        public event OnErrorEvent OnError;
        public event OnLoginCompleteEvent OnLoginComplete;
        public event OnLoginFailedEvent OnLoginFailed;
        public event OnDisconnectedEvent OnDisconnected;
        public event OnOrderConfirmedEvent OnOrderConfirmed;
        public event OnOrderStateChangedEvent OnOrderStateChanged;
        public event OnOrderFilledEvent OnOrderFilled;
        public event OnCommandUpdatedEvent OnCommandUpdated;
        /// <summary>
        /// Average and detailed position changes are separate events with identical arguments, and
        /// each has its own native source.
        /// </summary>
        public event OnPositionChangedEvent OnAvgPositionChanged;
        public event OnPositionChangedEvent OnDetailedPositionChanged;
        public event OnAccountSummaryChangedEvent OnAccountSummaryChanged;
        public event OnPriceChangedEvent OnPriceChanged;
        /// <summary>
        /// OnPriceTick receives the same wrapped Contract and Price pair as OnPriceChanged, but
        /// from the native OnPriceTick event.
        /// </summary>
        public event OnPriceChangedEvent OnPriceTick;
        public event OnCurrencyPriceChangedEvent OnCurrencyPriceChanged;
        public event OnDOMChangedEvent OnDOMChanged;

        public event OnBalanceChangedEvent OnBalanceChanged;
        public event OnUserStatusChangedEvent OnUserStatusChanged;
        public event OnUserMessageEvent OnUserMessage;
        public event OnNewsMessageEvent OnNewsMessage;

        public event OnTicksReceivedEvent OnTicksReceived;
        public event OnHistoryReceivedEvent OnHistoryReceived;
        public event OnBarsReceivedEvent OnBarsReceived;
        public event OnHistogramReceivedEvent OnHistogramReceived;

        /// <summary>
        /// These three configuration events carry no data, so subscribers must re-read Relations,
        /// PitGroups or Traders as needed.
        /// </summary>
        public event OnConfigChangedEvent OnRelationsChanged;
        public event OnConfigChangedEvent OnPitGroupsChanged;
        public event OnConfigChangedEvent OnTradersChanged;

        public event OnContractsChangedEvent OnContractsChanged;
        public event OnOsmAlgoListUpdatedEvent OnOsmAlgoListUpdated;
        public event OnOsmAlgoListLoadedEvent OnOsmAlgoListLoaded;
        public event OnSymbolLookupEvent OnSymbolLookupReceived;
        public event OnQuoteDetailsChangedEvent OnQuoteDetailsChanged;
        public event OnIndexComponentsReceivedEvent OnIndexComponentsReceived;
        public event OnCompoundPositionGroupChangedEvent OnCompoundPositionGroupChanged;
        public event OnContractChangedEvent OnContractChanged;
        public event OnDealQuoteUpdatedEvent OnDealQuoteUpdated;

        public event OnAllocationBlocksChangedEvent OnAllocationBlocksChanged;

        public event OnMarginCalculationCompletedEvent OnMarginCalculationCompleted;

        public event OnPortfolioMarginChangedEvent OnPortfolioMarginChanged;
        #endregion

        /// <summary>
        /// Creates a new native client, then hooks its events. This order matters: InitEvents
        /// dereferences _native, so calling it first would throw NullReferenceException.
        /// </summary>
        public TORLAFENClient()
        {
            _native = new TORLAFEN.API.TORLAFENClient();
            InitEvents();
        }

        /// <summary>
        /// Wraps an existing native client instead of creating one. A null init throws
        /// NullReferenceException at the first += in InitEvents. Wrapping the same native client
        /// twice yields two wrappers that both receive every event.
        /// </summary>
        public TORLAFENClient(TORLAFEN.API.TORLAFENClient init)
        {
            _native = init;
            InitEvents();
        }

        /// <summary>
        /// Reads and writes go directly to the native client, with no range check at this layer.
        /// </summary>
        public int EventBatchInterval
        {
            get { return _native.EventBatchInterval; }
            set { _native.EventBatchInterval = value; }
        }

        /// <summary>
        /// These connection flags are read live from the native client on every access and are not
        /// cached here.
        /// </summary>
        public bool ConnectionClosed { get { return _native.ConnectionClosed; } }
        public bool CompleteConnected { get { return _native.CompleteConnected; } }

        public bool InAutoReconnect { get { return _native.InAutoReconnect; } }

        /// <summary>
        /// The native collection is fetched on every access and passed to Converter.Intf with a
        /// factory that wraps it in a new AccountList. The same pattern backs each list property
        /// below.
        /// </summary>
        public IAccountList Accounts
        {
            get { return Converter.Intf<IAccountList, TORLAFEN.API.AccountList>(_native.Accounts, (x => new AccountList(x))); }
        }

        public IOrderList Orders
        {
            get { return Converter.Intf<IOrderList, TORLAFEN.API.OrderList>(_native.Orders, (x => new OrderList(x))); }
        }

        public IContractGroupList ContractGroups
        {
            get
            {
                return Converter.Intf<IContractGroupList, TORLAFEN.API.ContractGroupList>(_native.ContractGroups,
                                                                             (x => new ContractGroupList(x)));
            }
        }

        /// <summary>
        /// Contracts gives the flat contract list, while BaseContracts below gives the base
        /// contract list. RequestContracts takes an entry from the latter.
        /// </summary>
        public IContractList Contracts
        {
            get { return Converter.Intf<IContractList, TORLAFEN.API.ContractList>(_native.Contracts, (x => new ContractList(x))); }
        }

        public IBaseContractList BaseContracts
        {
            get
            {
                return Converter.Intf<IBaseContractList, TORLAFEN.API.BaseContractList>(_native.BaseContracts,
                                                                           (x => new BaseContractList(x)));
            }
        }

        public IExchangeList Exchanges
        {
            get { return Converter.Intf<IExchangeList, TORLAFEN.API.ExchangeList>(_native.Exchanges, (x => new ExchangeList(x))); }
        }

        public ICurrencyList Currencies
        {
            get { return Converter.Intf<ICurrencyList, TORLAFEN.API.CurrencyList>(_native.Currencies, (x => new CurrencyList(x))); }
        }

        public IUserList Users
        {
            get { return Converter.Intf<IUserList, TORLAFEN.API.UserList>(_native.Users, (x => new UserList(x))); }
        }

        public IChannelList Channels
        {
            get { return Converter.Intf<IChannelList, TORLAFEN.API.ChannelList>(_native.Channels, (x => new ChannelList(x))); }
        }

        public ITraderList Traders
        {
            get { return Converter.Intf<ITraderList, TORLAFEN.API.TraderList>(_native.Traders, (x => new TraderList(x))); }
        }

        /// <summary>
        /// Trader categories come back as an ICategoryList, wrapped by CategoryList.
        /// </summary>
        public ICategoryList TraderCategories
        {
            get
            {
                return Converter.Intf<ICategoryList, TORLAFEN.API.CategoryList>(_native.TraderCategories,
                                                                   (x => new CategoryList(x)));
            }
        }

        public IPitGroupList PitGroups
        {
            get { return Converter.Intf<IPitGroupList, TORLAFEN.API.PitGroupList>(_native.PitGroups, (x => new PitGroupList(x))); }
        }

        public IClearingHouseList ClearingHouses
        {
            get
            {
                return Converter.Intf<IClearingHouseList, TORLAFEN.API.ClearingHouseList>(_native.ClearingHouses,
                                                                             (x => new ClearingHouseList(x)));
            }
        }

        public IPropertyList Properties
        {
            get { return Converter.Intf<IPropertyList, TORLAFEN.API.PropertyList>(_native.Properties, (x => new PropertyList(x))); }
        }

        public INewsMessages News
        {
            get { return Converter.Intf<INewsMessages, TORLAFEN.API.NewsMessages>(_native.News, (x => new NewsMessages(x))); }
        }

        /// <summary>
        /// Chat and News are message collections read from the native client like the lists above.
        /// </summary>
        public IChatMessages Chat
        {
            get { return Converter.Intf<IChatMessages, TORLAFEN.API.ChatMessages>(_native.Chat, (x => new ChatMessages(x))); }
        }

        public ISubscriptionList Subscriptions
        {
            get
            {
                return Converter.Intf<ISubscriptionList, TORLAFEN.API.SubscriptionList>(_native.Subscriptions,
                                                                           (x => new SubscriptionList(x)));
            }
        }

        /// <summary>
        /// Writes pass through Converter.CheckNull before they reach the native client. Reads
        /// return the native value without that step.
        /// </summary>
        public string PriceHost
        {
            get { return _native.PriceHost; }
            set { _native.PriceHost = Converter.CheckNull(value); }
        }

        /// <summary>
        /// Uses the same AccountList wrapper type as Accounts, but reads the native WashAccounts
        /// collection.
        /// </summary>
        public IAccountList WashAccounts
        {
            get { return Converter.Intf<IAccountList, TORLAFEN.API.AccountList>(_native.WashAccounts, (x => new AccountList(x))); }
        }

        public bool RemoteHostingEnabled
        {
            get { return _native.RemoteHostingEnabled; }
            set { _native.RemoteHostingEnabled = value; }
        }

        public IRouteList Routes
        {
            get { return Converter.Intf<IRouteList, TORLAFEN.API.RouteList>(_native.Routes, (x => new RouteList(x))); }
        }

        /// <summary>
        /// Handled the same way as PriceHost: the setter goes through Converter.CheckNull and the
        /// getter returns the native value directly.
        /// </summary>
        public string UUID
        {
            get { return _native.UUID; }
            set { _native.UUID = Converter.CheckNull(value); }
        }

        /// <summary>
        /// The argument must be this assembly's AllocationBlockList, because any other
        /// IAllocationBlockList implementation fails the cast with InvalidCastException. A null
        /// list passes the cast but throws NullReferenceException at ._native.
        /// </summary>
        public void SubmitAllocationBlocks(IAllocationBlockList allocationBlocks)
        {
            _native.SubmitAllocationBlocks(((AllocationBlockList)allocationBlocks)._native);
        }

        /// <summary>
        /// Unwraps the list exactly as SubmitAllocationBlocks does, then hands it to the native
        /// validation call. Nothing is returned to the caller.
        /// </summary>
        public void ValidateAllocationBlock(IAllocationBlockList allocationBlocks)
        {
            _native.ValidateAllocationBlock(((AllocationBlockList)allocationBlocks)._native);
        }

        /// <summary>
        /// OnAllocationBlocksChanged delivers its own newly wrapped list rather than the object
        /// this property returns.
        /// </summary>
        public IAllocationBlockList AllocationBlocks
        {
            get
            {
                return Converter.Intf<IAllocationBlockList, TORLAFEN.API.AllocationBlockList>(_native.AllocationBlocks,
                                                                                 (x => new AllocationBlockList(x)));
            }
        }

        #region Native Methods
        /// <summary>
        /// StartDate and EndDate are OLE Automation dates: the whole part counts days and the
        /// fraction is the time of day, so a value ending in .75 means 18:00. DateTime.FromOADate
        /// throws ArgumentException for values outside the valid OA range, before the native call
        /// is made. Interval is passed on unchanged.
        /// </summary>
        public ISubscription RequestTickBars(IContract contract, double StartDate, double EndDate, int Interval)
        {
            return
                Converter.Intf(_native.RequestTickBars(((Contract) contract)._native, DateTime.FromOADate(StartDate), DateTime.FromOADate(EndDate), Interval),
                               (Subscription => new Subscription(Subscription)));
        }

        /// <summary>
        /// Converts dates just like RequestTickBars. Volume goes to the native request unchanged.
        /// </summary>
        public ISubscription RequestVolumeBars(IContract contract, double StartDate, double EndDate, int Volume)
        {
            return
                Converter.Intf(_native.RequestVolumeBars(((Contract) contract)._native, DateTime.FromOADate(StartDate), DateTime.FromOADate(EndDate), Volume),
                               (Subscription => new Subscription(Subscription)));
        }
        
        /// <summary>
        /// Same date conversion as the other bar requests. Range is forwarded without any checking.
        /// </summary>
        public ISubscription RequestRangeBars(IContract contract, double StartDate, double EndDate, int Range)
        {
            return
                Converter.Intf(_native.RequestRangeBars(((Contract)contract)._native, DateTime.FromOADate(StartDate), DateTime.FromOADate(EndDate), Range),
                               (Subscription => new Subscription(Subscription)));
        }
        
        /// <summary>
        /// Of the three SubscribeBars overloads, only this one takes the bar length as days in a
        /// double, which TimeSpan.FromDays converts. For example, 1.0/24 gives one hour and
        /// 5.0/1440 gives five minutes. No end date is given, so the subscription runs forward from
        /// StartDate.
        /// </summary>
        public ISubscription SubscribeBars(IContract contract, double StartDate, double Interval)
        {
            return
                Converter.Intf(_native.SubscribeBars(((Contract)contract)._native, DateTime.FromOADate(StartDate), TimeSpan.FromDays(Interval)),
                               (Subscription => new Subscription(Subscription)));
        }

        /// <summary>
        /// Needs only the contract, with no dates or interval.
        /// </summary>
        public ISubscription SubscribeHistogram(IContract contract)
        {
            return
                Converter.Intf(_native.SubscribeHistogram(((Contract)contract)._native),
                               (Subscription => new Subscription(Subscription)));
        }

        /// <summary>
        /// sub must be a Subscription wrapper from this assembly, such as one returned by the
        /// Request or Subscribe methods here. Otherwise the cast throws.
        /// </summary>
        public void CancelSubscription(ISubscription sub)
        {
            _native.CancelSubscription(((Subscription)sub)._native);
        }

        /// <summary>
        /// Unwraps a BaseContract, for example an entry taken from BaseContracts, and asks the
        /// native client for its contracts. Nothing is returned.
        /// </summary>
        public void RequestContracts(IBaseContract bc)
        {
            _native.RequestContracts(((BaseContract)bc)._native);
        }

        public void RequestCashAdjustment(IAccount account, ICurrency currency, double amount)
        {
        }

        /// <summary>
        /// Returns nothing. The only algo list this class ever hands out is the one delivered
        /// through OnOsmAlgoListLoaded.
        /// </summary>
        public void LoadOsmAlgoList()
        {
            _native.LoadOsmAlgoList();
        }

        /// <summary>
        /// osmRoot must be an Order wrapper. The native child draft comes back wrapped as a
        /// NewOrderDraft.
        /// </summary>
        public INewOrderDraft CreateOsmChildDraft(IOrder osmRoot)
        {
            return Converter.Intf(_native.CreateOsmChildDraft(((Order)osmRoot)._native),
	                              (NewOrderDraft => new NewOrderDraft(NewOrderDraft)));
        }

        /// <summary>
        /// Disposes only the native client. The handlers attached in InitEvents remain attached.
        /// </summary>
        public void Dispose()
        {
            _native.Dispose();
        }

        /// <summary>
        /// Only StartDate is converted here. Type and the integer Interval reach the native client
        /// exactly as given.
        /// </summary>
        public ISubscription SubscribeBars(IContract contract, double StartDate, SubscriptionType Type, int Interval)
        {
            return Converter.Intf(_native.SubscribeBars(((Contract)contract)._native,
                                                        DateTime.FromOADate(StartDate), Type, Interval),
                                  (Subscription => new Subscription(Subscription)));
        }

        /// <summary>
        /// The ranged form of the SubscriptionType overload: both dates pass through FromOADate,
        /// while Type and Interval stay unchanged.
        /// </summary>
        public ISubscription RequestBars(IContract contract, double StartDate, double EndDate, SubscriptionType Type,
                                         int Interval)
        {
            return
                Converter.Intf(_native.RequestBars(((Contract) contract)._native, DateTime.FromOADate(StartDate),
                                                   DateTime.FromOADate(EndDate), Type, Interval),
                               (Subscription => new Subscription(Subscription)));
        }

        public override string ToString()
        {
            return _native.ToString();
        }

        /// <summary>
        /// Wraps the single linked draft in a one-element native array. Converter.Array then turns
        /// the returned native orders into Order wrappers, one per element.
        /// </summary>
        public IOrder[] SendLinkedOrders(IOrderDraft main, IOrderDraft linked1)
        {
            var ret = _native.SendLinkedOrders(((OrderDraft) main)._native, new[] {((OrderDraft) linked1)._native});
            return
                Converter.Array(ret,
                                (Order => new Order(Order)));
        }

        /// <summary>
        /// Copies each linked draft's native object into an array of the same length, keeping the
        /// caller's order. An empty array sends a zero-length list, and a null array throws
        /// NullReferenceException at linked.Length. A draft of the wrong class throws
        /// InvalidCastException partway through the loop, before anything reaches the native
        /// client.
        /// </summary>
        public IOrder[] SendLinkedOrders(IOrderDraft main, IOrderDraft[] linked)
        {
            var list = new TORLAFEN.API.OrderDraft[linked.Length];
            for (var i = 0; i < linked.Length; i++) list[i] = ((OrderDraft)linked[i])._native;
            return Converter.Array(_native.SendLinkedOrders(((OrderDraft)main)._native, list),
                                   (Order => new Order(Order)));
        }

        /// <summary>
        /// Builds a two-element native array in the order linked1, linked2 and sends it with main.
        /// </summary>
        public IOrder[] SendLinkedOrders(IOrderDraft main, IOrderDraft linked1, IOrderDraft linked2)
        {
            var ret = _native.SendLinkedOrders(((OrderDraft) main)._native,
                                               new[] {((OrderDraft) linked1)._native, ((OrderDraft) linked2)._native});
            return
                Converter.Array(ret,
                                (Order => new Order(Order)));
        }

        /// <summary>
        /// The pit flag is forwarded as given. The overload below omits it and leaves the choice to
        /// the native client.
        /// </summary>
        public IOrder SendOrder(IOrderDraft draft, bool pit)
        {
            return Converter.Intf(_native.SendOrder(((OrderDraft)draft)._native, pit),
	                              (Order => new Order(Order)));
        }

        public IOrder SendOrder(IOrderDraft draft)
        {
            return Converter.Intf(_native.SendOrder(((OrderDraft)draft)._native),
	                              (Order => new Order(Order)));
        }

        /// <summary>
        /// Casts to OrderDraft, so the draft passed in must be that class or derive from it. The
        /// native result is wrapped as a new Order.
        /// </summary>
        public IOrder ModifyOrder(IOrderDraft draft)
        {
            return Converter.Intf(_native.ModifyOrder(((OrderDraft)draft)._native),
	                              (Order => new Order(Order)));
        }

        /// <summary>
        /// Nothing is returned. The order is only unwrapped and handed to the native cancel call.
        /// </summary>
        public void CancelOrder(IOrder order)
        {
            _native.CancelOrder(((Order)order)._native);
        }

        public void AcceptOrder(IOrder order)
        {
            _native.AcceptOrder(((Order)order)._native);
        }

        /// <summary>
        /// Comments passes through Converter.CheckNull before the native call. CompleteOrder,
        /// RejectCommand and AddFill treat their comment strings the same way.
        /// </summary>
        public void RejectOrder(IOrder order, string comments)
        {
            _native.RejectOrder(((Order)order)._native, Converter.CheckNull(comments));
        }

        public void CompleteOrder(IOrder order, string comments)
        {
            _native.CompleteOrder(((Order)order)._native, Converter.CheckNull(comments));
        }

        /// <summary>
        /// Command actions mirror the order actions above, but take a Command wrapper.
        /// </summary>
        public void AcceptCommand(ICommand command)
        {
            _native.AcceptCommand(((Command)command)._native);
        }

        public void RejectCommand(ICommand command, string comments)
        {
            _native.RejectCommand(((Command)command)._native, Converter.CheckNull(comments));
        }

        /// <summary>
        /// Quantity and price go to the native call unchanged, with no sign or range check at this
        /// layer.
        /// </summary>
        public void AddFill(IOrder order, int quantity, double price, string comments)
        {
            _native.AddFill(((Order)order)._native, quantity, price, Converter.CheckNull(comments));
        }

        /// <summary>
        /// fill must be a Fill wrapper, such as the one handed to OnOrderFilled subscribers.
        /// </summary>
        public void CancelFill(IFill fill)
        {
            _native.CancelFill(((Fill)fill)._native);
        }

        /// <summary>
        /// Creates a blank draft and returns it wrapped as a NewOrderDraft.
        /// </summary>
        public INewOrderDraft CreateDraft()
        {
            return Converter.Intf(_native.CreateDraft(),
	                              (NewOrderDraft => new NewOrderDraft(NewOrderDraft)));
        }

        /// <summary>
        /// A CreateDraft(null) call with a bare null literal would not compile, because the string
        /// and IOrder overloads are equally specific. Callers pass a typed null or a string.
        /// </summary>
        public INewOrderDraft CreateDraft(string Template)
        {
            return Converter.Intf(_native.CreateDraft(Converter.CheckNull(Template)),
	                              (NewOrderDraft => new NewOrderDraft(NewOrderDraft)));
        }

        /// <summary>
        /// Modifying an existing order starts here: the order is unwrapped and the native draft is
        /// returned wrapped as a ModifyOrderDraft.
        /// </summary>
        public IModifyOrderDraft CreateDraft(IOrder order)
        {
            return Converter.Intf(_native.CreateDraft(((Order)order)._native),
	                              (ModifyOrderDraft => new ModifyOrderDraft(ModifyOrderDraft)));
        }

        /// <summary>
        /// No record of subscribed contracts is kept here. Pairing Subscribe with Unsubscribe, or
        /// SubscribeDOM with UnsubscribeDOM, is left to the caller and the native client.
        /// </summary>
        public void Subscribe(IContract contract)
        {
            _native.Subscribe(((Contract)contract)._native);
        }

        public void Unsubscribe(IContract contract)
        {
            _native.Unsubscribe(((Contract)contract)._native);
        }

        public void SubscribeDOM(IContract contract)
        {
            _native.SubscribeDOM(((Contract)contract)._native);
        }

        public void UnsubscribeDOM(IContract contract)
        {
            _native.UnsubscribeDOM(((Contract)contract)._native);
        }

        /// <summary>
        /// Which overload runs depends on the argument's static type, IUser or ITrader, and each
        /// casts to its own wrapper class. The message passes through Converter.CheckNull in both.
        /// </summary>
        public void SendMessage(IUser Target, string Message)
        {
            _native.SendMessage(((User)Target)._native, Converter.CheckNull(Message));
        }

        public void SendMessage(ITrader Target, string Message)
        {
            _native.SendMessage(((Trader)Target)._native, Converter.CheckNull(Message));
        }

        /// <summary>
        /// Sends to an IChannel wrapper. Incoming news, by contrast, names its channel with a plain
        /// string in OnNewsMessage.
        /// </summary>
        public void SendNewsMessage(IChannel Channel, string Message)
        {
            _native.SendNewsMessage(((Channel)Channel)._native, Converter.CheckNull(Message));
        }

        /// <summary>
        /// A bounded tick request with both ends converted from OA dates. SubscribeTicks below
        /// takes only a start date.
        /// </summary>
        public ISubscription RequestTicks(IContract contract, double StartDate, double EndDate)
        {
            return Converter.Intf(_native.RequestTicks(((Contract)contract)._native, DateTime.FromOADate(StartDate),
                                                       DateTime.FromOADate(EndDate)),
	                              (Subscription => new Subscription(Subscription)));
        }

        public ISubscription SubscribeTicks(IContract contract, double StartDate)
        {
            return Converter.Intf(_native.SubscribeTicks(((Contract)contract)._native, DateTime.FromOADate(StartDate)),
	                              (Subscription => new Subscription(Subscription)));
        }

        /// <summary>
        /// The open-ended subscription forms of the tick, volume and range bar requests take no
        /// EndDate. The count, volume or range value is forwarded unchanged.
        /// </summary>
        public ISubscription SubscribeTickBars(IContract contract, double StartDate, int Ticks)
        {
            return
                Converter.Intf(_native.SubscribeTickBars(((Contract)contract)._native, DateTime.FromOADate(StartDate), Ticks),
	                              (Subscription => new Subscription(Subscription)));
        }

        public ISubscription SubscribeVolumeBars(IContract contract, double StartDate, int Volume)
        {
            return
                Converter.Intf(_native.SubscribeVolumeBars(((Contract)contract)._native, DateTime.FromOADate(StartDate),
	                                                       Volume), (Subscription => new Subscription(Subscription)));
        }

        public ISubscription SubscribeRangeBars(IContract contract, double StartDate, int Range)
        {
            return
                Converter.Intf(_native.SubscribeRangeBars(((Contract)contract)._native, DateTime.FromOADate(StartDate),
                                                          Range), (Subscription => new Subscription(Subscription)));
        }

        /// <summary>
        /// RequestHistory covers a closed date range, while SubscribeHistory continues from
        /// StartDate.
        /// </summary>
        public ISubscription RequestHistory(IContract contract, double StartDate, double EndDate)
        {
            return Converter.Intf(_native.RequestHistory(((Contract)contract)._native, DateTime.FromOADate(StartDate),
                                                         DateTime.FromOADate(EndDate)),
	                              (Subscription => new Subscription(Subscription)));
        }

        public ISubscription SubscribeHistory(IContract contract, double StartDate)
        {
            return
                Converter.Intf(_native.SubscribeHistory(((Contract)contract)._native, DateTime.FromOADate(StartDate)),
	                                        (Subscription => new Subscription(Subscription)));
        }

        /// <summary>
        /// Interval is in days and goes through TimeSpan.FromDays, as in the double-interval
        /// SubscribeBars. For example, 0.5 gives twelve hours.
        /// </summary>
        public ISubscription RequestBars(IContract contract, double StartDate, double EndDate, double Interval)
        {
            return
                Converter.Intf(_native.RequestBars(((Contract)contract)._native, DateTime.FromOADate(StartDate), DateTime.FromOADate(EndDate), TimeSpan.FromDays(Interval)),
	                              (Subscription => new Subscription(Subscription)));
        }

        /// <summary>
        /// The three strings pass through Converter.CheckNull. Port and AutoReconnect are forwarded
        /// unchanged, and the reconnect state can be read afterwards from InAutoReconnect.
        /// </summary>
        public void Connect(string Host, int Port, string UserName, string Password, bool AutoReconnect)
        {
            _native.Connect(Converter.CheckNull(Host), Port, Converter.CheckNull(UserName),
                            Converter.CheckNull(Password), AutoReconnect);
        }

        public void Disconnect()
        {
            _native.Disconnect();
        }

        /// <summary>
        /// A single draft is sent as a one-element native list, and the resulting orders come back
        /// wrapped.
        /// </summary>
        public IOrder[] SendOCOOrders(IOrderDraft orders1)
        {
            var ret = _native.SendOCOOrders(new[] { ((OrderDraft)orders1)._native });
            return Converter.Array(ret,
                                   (Order => new Order(Order)));
        }

        /// <summary>
        /// Follows the same copy rules as the array form of SendLinkedOrders. A null array or a
        /// non-OrderDraft element fails before the native call.
        /// </summary>
        public IOrder[] SendOCOOrders(IOrderDraft[] orders)
        {
            var list = new TORLAFEN.API.OrderDraft[orders.Length];
            for (var i = 0; i < orders.Length; i++) list[i] = ((OrderDraft)orders[i])._native;
            return Converter.Array(_native.SendOCOOrders(list), (Order => new Order(Order)));
        }

        /// <summary>
        /// Sends both drafts together, in the order given.
        /// </summary>
        public IOrder[] SendOCOOrders(IOrderDraft orders1, IOrderDraft orders2)
        {
            var ret = _native.SendOCOOrders(new[] {((OrderDraft) orders1)._native, ((OrderDraft) orders2)._native});
            return
                Converter.Array(ret,
                                (Order => new Order(Order)));
        }

        /// <summary>
        /// This overload sends a prepared criteria object. The string overload below builds one
        /// natively and returns it wrapped.
        /// </summary>
        public void SymbolLookup(ISymbolLookupCriteria symbolLookup)
        {
            _native.SymbolLookup(((SymbolLookupCriteria)symbolLookup)._native);
        }

        public ISymbolLookupCriteria SymbolLookup(string Symbol)
        {
            return Converter.Intf(_native.SymbolLookup(Converter.CheckNull(Symbol)),
	                              (SymbolLookupCriteria => new SymbolLookupCriteria(SymbolLookupCriteria)));
        }

        /// <summary>
        /// Takes only the contract. The native client handles the rest.
        /// </summary>
        public void RequestQuoteDetails(IContract Contract)
        {
            _native.RequestQuoteDetails(((Contract)Contract)._native);
        }

        public void RequestIndexComponents(IContract Contract)
        {
            _native.RequestIndexComponents(((Contract)Contract)._native);
        }

        /// <summary>
        /// The compound type value is forwarded unchanged, and the native result is wrapped as a
        /// CustomCompound.
        /// </summary>
        public ICustomCompound CreateCustomCompound(CompoundType CompoundType)
        {
            return Converter.Intf(_native.CreateCustomCompound(CompoundType),
                                  (CustomCompound => new CustomCompound(CustomCompound)));
        }

        /// <summary>
        /// This is the SubscribeBars(Type, Interval) overload plus the IgnoreSessionBoundaries
        /// flag, which passes through unchanged.
        /// </summary>
        public ISubscription SubscribeBars(IContract contract, double StartDate, SubscriptionType Type, int Interval,
                                           bool IgnoreSessionBoundaries)
        {
            return
                Converter.Intf(
                    _native.SubscribeBars(((Contract)contract)._native, DateTime.FromOADate(StartDate), Type, Interval,
                                          IgnoreSessionBoundaries),
	                              (Subscription => new Subscription(Subscription)));
        }

        /// <summary>
        /// This is the ranged RequestBars with the extra IgnoreSessionBoundaries flag.
        /// </summary>
        public ISubscription RequestBars(IContract contract, double StartDate, double EndDate, SubscriptionType Type,
                                         int Interval, bool IgnoreSessionBoundaries)
        {
            return
                Converter.Intf(
                    _native.RequestBars(((Contract)contract)._native, DateTime.FromOADate(StartDate),
                                                   DateTime.FromOADate(EndDate), Type, Interval, IgnoreSessionBoundaries),
	                              (Subscription => new Subscription(Subscription)));
        }

        /// <summary>
        /// Calls the native reconnect with no arguments. Connection details come from the native
        /// client, not from this wrapper.
        /// </summary>
        public void Reconnect()
        {
            _native.Reconnect();
        }

        /// <summary>
        /// config must be this assembly's LoggingConfiguration, or the cast throws.
        /// </summary>
        public void SetLoggingConfig(ILoggingConfiguration config)
        {
            _native.SetLoggingConfig(((LoggingConfiguration) config)._native);
        }

        /// <summary>
        /// The native int result is returned as is, with no wrapping.
        /// </summary>
        public int RequestMarginCalculation(IMarginCalculatorRequest request)
        {
            return _native.RequestMarginCalculation(((MarginCalculatorRequest) request)._native);
        }

        /// <summary>
        /// The pattern shared by every handler: skip all work when the event has no subscribers,
        /// wrap the native arguments, raise the event, and catch COMException only. The comparison
        /// uses unchecked casts because both hex literals exceed int.MaxValue. For example,
        /// 0x80020006 is 2147614726, which wraps to -2147352570. Those two codes are swallowed, any
        /// other COMException is rethrown with throw; to keep its stack, and any other exception
        /// type is not caught at all.
        /// </summary>
        public void HandleAndFireOnMarginCalculationCompleted(TORLAFEN.API.MarginCalculator.MarginCalculatorResponse response)
        {
            if (OnMarginCalculationCompleted !=
                null)
                try
                {
                    // Raising a multicast event stops at the first subscriber that throws. If one
                    // subscriber raises a swallowed COM error, the subscribers after it in the
                    // list are not called for this firing.
                    OnMarginCalculationCompleted(new MarginCalculatorResponse(response));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// The native Account is wrapped in a new Account on each firing.
        /// </summary>
        public void HandleAndFireOnPortfolioMarginChanged(TORLAFEN.API.Account account)
        {
            if (OnPortfolioMarginChanged !=
                null)
                try
                {
                    OnPortfolioMarginChanged(new Account(account));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// A parameterless notification, so no wrappers are built.
        /// </summary>
        public void HandleAndFireOnBeginEvents()
        {
            if (OnBeginEvents != null)
                try
                {
                    OnBeginEvents();
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        public void HandleAndFireOnEndEvents()
        {
            if (OnEndEvents != null)
                try
                {
                    OnEndEvents();
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// The comparison checks the exact type, so subclasses of TORLAFENError reach subscribers
        /// unchanged. The replacement Exception carries only Message and loses the original stack
        /// trace and inner exception. The catch variable is named ex2 because C# forbids reusing
        /// the parameter name ex in a nested scope.
        /// </summary>
        public void HandleAndFireOnError(Exception ex)
        {
            if (OnError != null)
                try
                {
                    if (ex.GetType() == typeof (TORLAFENError))
                    {
                        ex = new Exception(ex.Message);
                    }
                    OnError(ex);
                }
                catch (COMException ex2)
                {
                    if (ex2.ErrorCode != unchecked((int) 0x80020006) && ex2.ErrorCode != unchecked((int) 0x80010007)) throw ;
                }
        }

        /// <summary>
        /// Carries no arguments, so the handler only checks for subscribers and raises the event.
        /// </summary>
        public void HandleAndFireOnLoginComplete()
        {
            if (OnLoginComplete != null)
                try
                {
                    OnLoginComplete();
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Reason already has the TORLAFEN.Data type the delegate expects, so it is forwarded
        /// without conversion.
        /// </summary>
        public void HandleAndFireOnLoginFailed(TORLAFEN.Data.FailReason Reason)
        {
            if (OnLoginFailed != null)
                try
                {
                    OnLoginFailed(Reason);
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Forwards the Unexpected flag as received.
        /// </summary>
        public void HandleAndFireOnDisconnected(bool Unexpected)
        {
            if (OnDisconnected != null)
                try
                {
                    OnDisconnected(Unexpected);
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// A new Order wrapper is created on every firing. OldOrderID is an int and is passed
        /// through unchanged.
        /// </summary>
        public void HandleAndFireOnOrderConfirmed(TORLAFEN.API.Order Order, int OldOrderID)
        {
            if (OnOrderConfirmed != null)
                try
                {
                    OnOrderConfirmed(new Order(Order), OldOrderID);
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Only the order is wrapped. OldOrderState keeps its native enum value.
        /// </summary>
        public void HandleAndFireOnOrderStateChanged(TORLAFEN.API.Order Order, TORLAFEN.Data.OrderState OldOrderState)
        {
            if (OnOrderStateChanged != null)
                try
                {
                    OnOrderStateChanged(new Order(Order), OldOrderState);
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Both the order and the fill get fresh wrappers, and a subscriber can later pass that
        /// fill to CancelFill.
        /// </summary>
        public void HandleAndFireOnOrderFilled(TORLAFEN.API.Order Order, TORLAFEN.API.Fill Fill)
        {
            if (OnOrderFilled != null)
                try
                {
                    OnOrderFilled(new Order(Order), new Fill(Fill));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Wraps the order and the command separately. The command wrapper is the kind
        /// AcceptCommand and RejectCommand expect.
        /// </summary>
        public void HandleAndFireOnCommandUpdated(TORLAFEN.API.Order Order, TORLAFEN.API.Command Command)
        {
            if (OnCommandUpdated != null)
                try
                {
                    OnCommandUpdated(new Order(Order), new Command(Command));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Average position updates wrap both Account and Position. The detailed handler below
        /// builds the same pair but raises its own event.
        /// </summary>
        public void HandleAndFireOnAvgPositionChanged(TORLAFEN.API.Account Account, TORLAFEN.API.Position ContractPosition)
        {
            if (OnAvgPositionChanged != null)
                try
                {
                    OnAvgPositionChanged(new Account(Account), new Position(ContractPosition));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Same wrapping as the average position handler, but hooked to the native
        /// OnDetailedPositionChanged.
        /// </summary>
        public void HandleAndFireOnDetailedPositionChanged(TORLAFEN.API.Account Account, TORLAFEN.API.Position ContractPosition)
        {
            if (OnDetailedPositionChanged != null)
                try
                {
                    OnDetailedPositionChanged(new Account(Account), new Position(ContractPosition));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Builds an Account and Currency pair, the same pair OnBalanceChanged receives from its
        /// own native event.
        /// </summary>
        public void HandleAndFireOnAccountSummaryChanged(TORLAFEN.API.Account Account, TORLAFEN.API.Currency Currency)
        {
            if (OnAccountSummaryChanged != null)
                try
                {
                    OnAccountSummaryChanged(new Account(Account), new Currency(Currency));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Wraps Contract and Price. OnPriceTick below gets the same pair from a separate native
        /// event.
        /// </summary>
        public void HandleAndFireOnPriceChanged(TORLAFEN.API.Contract Contract, TORLAFEN.API.Price Price)
        {
            if (OnPriceChanged != null)
                try
                {
                    OnPriceChanged(new Contract(Contract), new Price(Price));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Built exactly like the OnPriceChanged handler, but raises OnPriceTick.
        /// </summary>
        public void HandleAndFireOnPriceTick(TORLAFEN.API.Contract Contract, TORLAFEN.API.Price Price)
        {
            if (OnPriceTick != null)
                try
                {
                    OnPriceTick(new Contract(Contract), new Price(Price));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// A currency rather than a contract is paired with the new Price wrapper.
        /// </summary>
        public void HandleAndFireOnCurrencyPriceChanged(TORLAFEN.API.Currency Currency, TORLAFEN.API.Price Price)
        {
            if (OnCurrencyPriceChanged != null)
                try
                {
                    OnCurrencyPriceChanged(new Currency(Currency), new Price(Price));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Only the contract is passed. Subscribers read the depth data from the wrapped Contract.
        /// </summary>
        public void HandleAndFireOnDOMChanged(TORLAFEN.API.Contract Contract)
        {
            if (OnDOMChanged != null)
                try
                {
                    OnDOMChanged(new Contract(Contract));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Same argument wrapping as OnAccountSummaryChanged, but a distinct event.
        /// </summary>
        public void HandleAndFireOnBalanceChanged(TORLAFEN.API.Account Account, TORLAFEN.API.Currency Currency)
        {
            if (OnBalanceChanged != null)
                try
                {
                    OnBalanceChanged(new Account(Account), new Currency(Currency));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// The parameter named Status is a User object and is wrapped as one.
        /// </summary>
        public void HandleAndFireOnUserStatusChanged(TORLAFEN.API.User Status)
        {
            if (OnUserStatusChanged != null)
                try
                {
                    OnUserStatusChanged(new User(Status));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Message is forwarded as received. Converter.CheckNull is applied only to strings going
        /// out to the native client.
        /// </summary>
        public void HandleAndFireOnUserMessage(TORLAFEN.API.User User, string Message)
        {
            if (OnUserMessage != null)
                try
                {
                    OnUserMessage(new User(User), Message);
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Both strings are forwarded raw, and no wrapper objects are built for this event.
        /// </summary>
        public void HandleAndFireOnNewsMessage(string Channel, string Message)
        {
            if (OnNewsMessage != null)
                try
                {
                    OnNewsMessage(Channel, Message);
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Builds a new Subscription wrapper on each delivery, so subscribers compare subscriptions
        /// by content rather than by reference, unless the wrapper defines equality.
        /// </summary>
        public void HandleAndFireOnTicksReceived(TORLAFEN.API.Subscription Subscription, TORLAFEN.API.Ticks Ticks)
        {
            if (OnTicksReceived != null)
                try
                {
                    OnTicksReceived(new Subscription(Subscription), new Ticks(Ticks));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Converter.Array maps the native Bar array to local Bar wrappers. The lambda spells out
        /// its parameter type explicitly.
        /// </summary>
        public void HandleAndFireOnHistoryReceived(TORLAFEN.API.Subscription Subscription, TORLAFEN.API.Bar[] Bars)
        {
            if (OnHistoryReceived != null)
                try
                {
                    OnHistoryReceived(new Subscription(Subscription),
                                      Converter.Array(Bars,
                                                      (TORLAFEN.API.Bar Bar) => new Bar(Bar)));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Uses the same array conversion as the history handler, but raises OnBarsReceived.
        /// </summary>
        public void HandleAndFireOnBarsReceived(TORLAFEN.API.Subscription Subscription, TORLAFEN.API.Bar[] Bars)
        {
            if (OnBarsReceived != null)
                try
                {
                    OnBarsReceived(new Subscription(Subscription),
                                   Converter.Array(Bars,
                                                   (TORLAFEN.API.Bar Bar) => new Bar(Bar)));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Wraps the subscription and the histogram, delivered for requests made through
        /// SubscribeHistogram.
        /// </summary>
        public void HandleAndFireOnHistogramReceived(TORLAFEN.API.Subscription Subscription, TORLAFEN.API.Histogram Hist)
        {
            if (OnHistogramReceived != null)
                try
                {
                    OnHistogramReceived(new Subscription(Subscription), new Histogram(Hist));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// A parameterless configuration notice, as are the pit group and trader handlers that
        /// follow.
        /// </summary>
        public void HandleAndFireOnRelationsChanged()
        {
            if (OnRelationsChanged != null)
                try
                {
                    OnRelationsChanged();
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        public void HandleAndFireOnPitGroupsChanged()
        {
            if (OnPitGroupsChanged != null)
                try
                {
                    OnPitGroupsChanged();
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        public void HandleAndFireOnTradersChanged()
        {
            if (OnTradersChanged != null)
                try
                {
                    OnTradersChanged();
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Wraps a BaseContract, the type RequestContracts takes as its argument.
        /// </summary>
        public void HandleAndFireOnContractsChanged(TORLAFEN.API.BaseContract bc)
        {
            if (OnContractsChanged != null)
                try
                {
                    OnContractsChanged(new BaseContract(bc));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// No data is carried, so subscribers must fetch any new list themselves, for example
        /// through LoadOsmAlgoList.
        /// </summary>
        public void HandleAndFireOnOsmAlgoListUpdated()
        {
            if (OnOsmAlgoListUpdated != null)
                try
                {
                    OnOsmAlgoListUpdated();
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// new IAlgoList(...) builds this namespace's wrapper type. The parameter's fully qualified
        /// type is the native interface of the same simple name.
        /// </summary>
        public void HandleAndFireOnOsmAlgoListLoaded(TORLAFEN.API.OSM.Info.IAlgoList algoList)
        {
            if (OnOsmAlgoListLoaded != null)
                try
                {
                    OnOsmAlgoListLoaded(new IAlgoList(algoList));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Both the criteria and the matching contract list are wrapped anew, so the criteria
        /// object differs from the one SymbolLookup(string) returned.
        /// </summary>
        public void HandleAndFireOnSymbolLookupReceived(TORLAFEN.API.SymbolLookupCriteria SymbolLookup,
                                                        TORLAFEN.API.ContractList Contracts)
        {
            if (OnSymbolLookupReceived != null)
                try
                {
                    OnSymbolLookupReceived(new SymbolLookupCriteria(SymbolLookup), new ContractList(Contracts));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Only a contract wrapper is passed, for both quote details and index components.
        /// </summary>
        public void HandleAndFireOnQuoteDetailsChanged(TORLAFEN.API.Contract Contract)
        {
            if (OnQuoteDetailsChanged != null)
                try
                {
                    OnQuoteDetailsChanged(new Contract(Contract));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        public void HandleAndFireOnIndexComponentsReceived(TORLAFEN.API.Contract Contract)
        {
            if (OnIndexComponentsReceived != null)
                try
                {
                    OnIndexComponentsReceived(new Contract(Contract));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// The group is always wrapped, but the leg is wrapped only when it is non-null. A null
        /// native leg reaches subscribers as null.
        /// </summary>
        public void HandleAndFireOnCompoundPositionGroupChanged(TORLAFEN.API.CompoundPositionGroup CompoundPositionGroup,
                                                                TORLAFEN.API.CompoundLegPosition CompoundLegPosition)
        {
            if (OnCompoundPositionGroupChanged != null)
                try
                {
                    OnCompoundPositionGroupChanged(new CompoundPositionGroup(CompoundPositionGroup),
                                                   CompoundLegPosition != null
                                                       ? new CompoundLegPosition(CompoundLegPosition)
                                                       : null);
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// Wraps the single changed contract and raises OnContractChanged.
        /// </summary>
        public void HandleAndFireOnContractChanged(TORLAFEN.API.Contract contract)
        {
            if (OnContractChanged  != null)
                try
                {
                    OnContractChanged (new Contract(contract));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int) 0x80020006) && ex.ErrorCode != unchecked((int) 0x80010007)) throw;
                }
        }

        /// <summary>
        /// The outright form takes a currency, a side and an OA end date, which goes through
        /// FromOADate. Quantity is forwarded unchanged.
        /// </summary>
        public ISubscription SubscribeDealQuote(IContract contract, int quantity, ICurrency currency, OrderSide side, double endDate)
        {
            return
                Converter.Intf(
                    _native.SubscribeDealQuote(((Contract) contract)._native, quantity, ((Currency) currency)._native,
                                               side, DateTime.FromOADate(endDate)),
	                              (Subscription => new Subscription(Subscription)));
        }

        /// <summary>
        /// The swap form takes a second contract and a second quantity but no end date. Both
        /// contracts must be Contract wrappers.
        /// </summary>
        public ISubscription SubscribeDealQuote(IContract contract, IContract swapToContract, int quantity, int quantity2, OrderSide side)
        {
            return
                Converter.Intf(
                    _native.SubscribeDealQuote(((Contract) contract)._native, ((Contract) swapToContract)._native, quantity, quantity2,
                                               side),
	                              (Subscription => new Subscription(Subscription)));
        }

        /// <summary>
        /// settlementDate is an OA date double and goes through FromOADate. The native int result
        /// is returned unwrapped.
        /// </summary>
        public int RequestCreateForward(IBaseContract baseContract, double settlementDate)
        {
            return _native.RequestCreateForward(((BaseContract) baseContract)._native, DateTime.FromOADate(settlementDate));
        }
        #endregion

        #region Private Subs
        /// <summary>
        /// Called once from each constructor. Calling it again would attach every handler a second
        /// time and raise each public event twice per native firing. Handlers are only ever added,
        /// never removed, and the order of the += lines has no effect.
        /// </summary>
        private void InitEvents()
        {
            _native.OnBeginEvents += HandleAndFireOnBeginEvents;
            _native.OnEndEvents += HandleAndFireOnEndEvents;
            _native.OnError += HandleAndFireOnError;
            _native.OnLoginComplete += HandleAndFireOnLoginComplete;
            _native.OnLoginFailed += HandleAndFireOnLoginFailed;
            _native.OnDisconnected += HandleAndFireOnDisconnected;
            _native.OnOrderConfirmed += HandleAndFireOnOrderConfirmed;
            _native.OnOrderStateChanged += HandleAndFireOnOrderStateChanged;
            _native.OnOrderFilled += HandleAndFireOnOrderFilled;
            _native.OnCommandUpdated += HandleAndFireOnCommandUpdated;
            _native.OnAvgPositionChanged += HandleAndFireOnAvgPositionChanged;
            _native.OnDetailedPositionChanged +=HandleAndFireOnDetailedPositionChanged;
            _native.OnAccountSummaryChanged += HandleAndFireOnAccountSummaryChanged;
            _native.OnPriceChanged += HandleAndFireOnPriceChanged;
            _native.OnPriceTick += HandleAndFireOnPriceTick;
            _native.OnCurrencyPriceChanged += HandleAndFireOnCurrencyPriceChanged;
            _native.OnDOMChanged += HandleAndFireOnDOMChanged;
            _native.OnBalanceChanged += HandleAndFireOnBalanceChanged;
            _native.OnUserStatusChanged += HandleAndFireOnUserStatusChanged;
            _native.OnUserMessage += HandleAndFireOnUserMessage;
            _native.OnNewsMessage += HandleAndFireOnNewsMessage;
            _native.OnTicksReceived += HandleAndFireOnTicksReceived;
            _native.OnHistoryReceived += HandleAndFireOnHistoryReceived;
            _native.OnBarsReceived += HandleAndFireOnBarsReceived;
            _native.OnHistogramReceived += HandleAndFireOnHistogramReceived;
            _native.OnRelationsChanged += HandleAndFireOnRelationsChanged;
            _native.OnPitGroupsChanged += HandleAndFireOnPitGroupsChanged;
            _native.OnTradersChanged += HandleAndFireOnTradersChanged;
            _native.OnContractsChanged += HandleAndFireOnContractsChanged;
            _native.OnOsmAlgoListUpdated += HandleAndFireOnOsmAlgoListUpdated;
            _native.OnOsmAlgoListLoaded += HandleAndFireOnOsmAlgoListLoaded;
            _native.OnSymbolLookupReceived += HandleAndFireOnSymbolLookupReceived;
            _native.OnQuoteDetailsChanged += HandleAndFireOnQuoteDetailsChanged;
            _native.OnIndexComponentsReceived += HandleAndFireOnIndexComponentsReceived;
            _native.OnCompoundPositionGroupChanged += HandleAndFireOnCompoundPositionGroupChanged;
            _native.OnContractChanged += HandleAndFireOnContractChanged;
            _native.OnContractCreated += HandleAndFireOnContractCreated;
            _native.OnDealQuoteUpdated += HandleAndFireOnDealQuoteUpdated;
            _native.OnAllocationBlocksChanged += HandleAndFireOnAllocationBlocksChanged;
            _native.OnMarginCalculationCompleted += HandleAndFireOnMarginCalculationCompleted;
            _native.OnPortfolioMarginChanged += HandleAndFireOnPortfolioMarginChanged;


        }

        /// <summary>
        /// Unlike most handlers, this one guards against a null native Contract and passes null to
        /// subscribers in that case, with RequestID unchanged.
        /// </summary>
        public void HandleAndFireOnContractCreated(int RequestID, TORLAFEN.API.Contract Contract)
        {
            if (OnContractCreated != null)
                try
                {
                    OnContractCreated(RequestID, Contract != null ? new Contract(Contract) : null);
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int)0x80020006) && ex.ErrorCode != unchecked((int)0x80010007)) throw;
                }
        }

        /// <summary>
        /// The native DealQuote is wrapped once per update and raised through OnDealQuoteUpdated.
        /// </summary>
        public void HandleAndFireOnDealQuoteUpdated(TORLAFEN.API.DealQuote dealQuote)
        {
            if (OnDealQuoteUpdated != null)
                try
                {
                    OnDealQuoteUpdated(new DealQuote(dealQuote));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int)0x80020006) && ex.ErrorCode != unchecked((int)0x80010007)) throw;
                }
        }

        /// <summary>
        /// Subscribers get a new AllocationBlockList wrapper around the native list, which they can
        /// pass back to SubmitAllocationBlocks or ValidateAllocationBlock.
        /// </summary>
        public void HandleAndFireOnAllocationBlocksChanged(TORLAFEN.API.AllocationBlockList allocationBlocks)
        {
            if (OnAllocationBlocksChanged != null)
                try
                {
                    OnAllocationBlocksChanged(new AllocationBlockList(allocationBlocks));
                }
                catch (COMException ex)
                {
                    if (ex.ErrorCode != unchecked((int)0x80020006) && ex.ErrorCode != unchecked((int)0x80010007)) throw;
                }
        }
        #endregion
    }
}
