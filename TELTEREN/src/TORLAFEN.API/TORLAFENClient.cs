/*
 * Handles connection, logon and event delivery for the client. Connect runs Open on the thread
 * pool. The server's challenge is answered on the reader thread with an RSA-wrapped AES key, and
 * the final logon response builds the model through BuildModel and Merge. Every other server
 * message, and every event, goes through Post into a queue that Drain runs in batches under the
 * sync lock, bracketed by OnBeginEvents and OnEndEvents. The attempt counter and the connection
 * field make late callbacks of a replaced or closed connection do nothing, and a dropped logged-on
 * link is retried every five seconds when auto-reconnect is on.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using TORLAFEN.CommLib;
using TORLAFEN.Data;
using TORLAFEN.HashTools;
using TORLAFEN.Protocol;

namespace TORLAFEN.API
{
    /// <summary>
    /// The client of the trading server: it connects and logs on, keeps the model the server sends (accounts,
    /// contracts, orders, prices ...), sends requests, and raises the events. Every answer arrives as an event;
    /// the events of one batch of server messages come between OnBeginEvents and OnEndEvents, one batch at a time.
    /// </summary>
    public partial class TORLAFENClient : IDisposable
    {
        #region Events
        public delegate void SimpleEvent();
        public delegate void ErrorEvent(Exception ex);
        public delegate void LoginFailedEvent(FailReason Reason);
        public delegate void DisconnectedEvent(bool Unexpected);
        public delegate void OrderConfirmedEvent(Order Order, int OldOrderID);
        public delegate void OrderStateChangedEvent(Order Order, OrderState OldOrderState);
        public delegate void OrderFilledEvent(Order Order, Fill Fill);
        public delegate void CommandUpdatedEvent(Order Order, Command Command);
        public delegate void PositionChangedEvent(Account Account, Position ContractPosition);
        public delegate void AccountCurrencyEvent(Account Account, Currency Currency);
        public delegate void AccountEvent(Account account);
        public delegate void PriceChangedEvent(Contract Contract, Price Price);
        public delegate void CurrencyPriceChangedEvent(Currency Currency, Price Price);
        public delegate void ContractEvent(Contract Contract);
        public delegate void UserStatusChangedEvent(User Status);
        public delegate void UserMessageEvent(User User, string Message);
        public delegate void NewsMessageEvent(string Channel, string Message);
        public delegate void TicksReceivedEvent(Subscription Subscription, Ticks Ticks);
        public delegate void BarsReceivedEvent(Subscription Subscription, Bar[] Bars);
        public delegate void HistogramReceivedEvent(Subscription Subscription, Histogram Hist);
        public delegate void ContractsChangedEvent(BaseContract bc);
        public delegate void OsmAlgoListLoadedEvent(OSM.Info.IAlgoList algoList);
        public delegate void SymbolLookupEvent(SymbolLookupCriteria SymbolLookup, ContractList Contracts);
        public delegate void CompoundPositionGroupChangedEvent(CompoundPositionGroup CompoundPositionGroup, CompoundLegPosition CompoundLegPosition);
        public delegate void ContractCreatedEvent(int RequestID, Contract Contract);
        public delegate void DealQuoteUpdatedEvent(DealQuote dealQuote);
        public delegate void AllocationBlocksChangedEvent(AllocationBlockList allocationBlocks);
        public delegate void MarginCalculationCompletedEvent(MarginCalculator.MarginCalculatorResponse response);

        /// <summary>
        /// Raised by Drain around each batch, under the sync lock, with every event of that batch
        /// between them.
        /// </summary>
        public event SimpleEvent OnBeginEvents;
        public event SimpleEvent OnEndEvents;
        public event ErrorEvent OnError;
        public event SimpleEvent OnLoginComplete;
        public event LoginFailedEvent OnLoginFailed;
        public event DisconnectedEvent OnDisconnected;
        public event OrderConfirmedEvent OnOrderConfirmed;
        public event OrderStateChangedEvent OnOrderStateChanged;
        public event OrderFilledEvent OnOrderFilled;
        public event CommandUpdatedEvent OnCommandUpdated;
        public event PositionChangedEvent OnAvgPositionChanged;
        public event PositionChangedEvent OnDetailedPositionChanged;
        public event AccountCurrencyEvent OnAccountSummaryChanged;
        public event AccountCurrencyEvent OnBalanceChanged;
        public event PriceChangedEvent OnPriceChanged;
        public event PriceChangedEvent OnPriceTick;
        public event CurrencyPriceChangedEvent OnCurrencyPriceChanged;
        public event ContractEvent OnDOMChanged;
        public event UserStatusChangedEvent OnUserStatusChanged;
        public event UserMessageEvent OnUserMessage;
        public event NewsMessageEvent OnNewsMessage;
        public event TicksReceivedEvent OnTicksReceived;
        public event BarsReceivedEvent OnHistoryReceived;
        public event BarsReceivedEvent OnBarsReceived;
        public event HistogramReceivedEvent OnHistogramReceived;
        public event SimpleEvent OnRelationsChanged;
        public event SimpleEvent OnPitGroupsChanged;
        public event SimpleEvent OnTradersChanged;
        public event ContractsChangedEvent OnContractsChanged;
        public event SimpleEvent OnOsmAlgoListUpdated;
        public event OsmAlgoListLoadedEvent OnOsmAlgoListLoaded;
        public event SymbolLookupEvent OnSymbolLookupReceived;
        public event ContractEvent OnQuoteDetailsChanged;
        public event ContractEvent OnIndexComponentsReceived;
        public event CompoundPositionGroupChangedEvent OnCompoundPositionGroupChanged;
        public event ContractEvent OnContractChanged;
        public event ContractCreatedEvent OnContractCreated;
        public event DealQuoteUpdatedEvent OnDealQuoteUpdated;
        public event AllocationBlocksChangedEvent OnAllocationBlocksChanged;
        public event MarginCalculationCompletedEvent OnMarginCalculationCompleted;
        public event AccountEvent OnPortfolioMarginChanged;
        #endregion

        /// <summary>
        /// Seconds between keep-alives; a link silent for Timeout is closed.
        /// </summary>
        const int KeepAliveSeconds = 30;
        /// <summary>
        /// A logon with no final answer within this many seconds fails with ServerError through
        /// LogonTimedOut.
        /// </summary>
        const int LogonTimeoutSeconds = 30;
        /// <summary>
        /// Delay before each automatic reconnect try.
        /// </summary>
        const int ReconnectSeconds = 5;

        /// <summary>
        /// Guards the connection state: connection, timers, attempt and the logon flags. Drain also
        /// holds it while running a batch, so state changes never interleave with event handlers.
        /// </summary>
        readonly object sync = new object();
        /// <summary>
        /// Actions waiting for the next batch. It is guarded by its own lock, not sync, so Post
        /// never waits for a running batch.
        /// </summary>
        readonly Queue<Action> pending = new Queue<Action>();
        /// <summary>
        /// True while a Drain is queued or running, which keeps the number of running Drains to at
        /// most one.
        /// </summary>
        bool draining;
        ProtoClient<ClientResponse, ClientRequest> connection;
        Timer keepAlive, logonTimer, reconnectTimer;
        string host, userName, password;
        int port;
        int attempt;    // counts Connect and Disconnect: an Open started before the last of them is dropped
        /// <summary>
        /// logonEnded is set once the current connection's logon has succeeded or failed; after
        /// that, the logon timer and OnClosed stop treating the connection as logging on.
        /// </summary>
        bool autoReconnect, loggedOn, logonEnded, inAutoReconnect, disposed;
        /// <summary>
        /// These counters are static, so IDs are unique across every client in the process: local
        /// IDs count down from -1 and request IDs count up from 1, both through Interlocked.
        /// </summary>
        static int lastLocalID, lastRequestID;

        readonly AccountList accounts = new AccountList();
        readonly OrderList orders = new OrderList();
        readonly ContractGroupList contractGroups = new ContractGroupList();
        readonly ContractList contracts = new ContractList();
        readonly BaseContractList baseContracts = new BaseContractList();
        readonly ExchangeList exchanges = new ExchangeList();
        readonly CurrencyList currencies = new CurrencyList();
        readonly UserList users = new UserList();
        readonly ChannelList channels = new ChannelList();
        readonly TraderList traders = new TraderList();
        readonly CategoryList categories = new CategoryList();
        readonly PitGroupList pitGroups = new PitGroupList();
        readonly ClearingHouseList clearingHouses = new ClearingHouseList();
        readonly RouteList routes = new RouteList();
        /// <summary>
        /// Not readonly, because BuildModel replaces it on each logon; the same holds for
        /// allocationBlocks.
        /// </summary>
        PropertyList properties = new PropertyList();
        readonly NewsMessages news = new NewsMessages();
        readonly ChatMessages chat = new ChatMessages();
        readonly SubscriptionList subscriptions = new SubscriptionList();
        AllocationBlockList allocationBlocks = new AllocationBlockList();
        /// <summary>
        /// Replaced on each logon with the server's commission records, or with an empty list when
        /// none are sent.
        /// </summary>
        internal List<CommissionRecord> CommissionRecords = new List<CommissionRecord>();
        internal readonly OrderLinks Links = new OrderLinks();

        public TORLAFENClient()
        {
            UUID = TORLAFEN.Data.UUID.TORLAFEN;
            // With 0, each Drain runs at once instead of waiting to gather more messages.
            EventBatchInterval = 0;
        }

        /// <summary>
        /// A new client; the flag chose where the native library was loaded from and has no meaning here.
        /// </summary>
        public static TORLAFENClient CreateInstance(bool searchRemoteAtFirst)
        {
            return new TORLAFENClient();
        }

        #region Properties
        /// <summary>
        /// Milliseconds to gather server messages into one batch of events; 0 makes each message a batch.
        /// </summary>
        public int EventBatchInterval { get; set; }

        /// <summary>
        /// The application's identity, sent with the logon.
        /// </summary>
        public string UUID { get; set; }

        /// <summary>
        /// Host of the price server; prices travel on the one connection to the trading server, so it is only kept.
        /// </summary>
        public string PriceHost { get; set; }

        /// <summary>
        /// Whether other applications may use this client's connection; kept, the client does not host them.
        /// </summary>
        public bool RemoteHostingEnabled { get; set; }

        /// <summary>
        /// True between a successful logon and the next Close.
        /// </summary>
        public bool CompleteConnected { get { return loggedOn; } }
        public bool InAutoReconnect { get { return inAutoReconnect; } }

        public bool ConnectionClosed
        {
            // The field is read once into a local, because Close may clear it on another thread.
            get { ProtoClient<ClientResponse, ClientRequest> conn = connection; return conn == null || conn.Closed; }
        }

        /// <summary>
        /// The ID of the user logged on.
        /// </summary>
        internal int UserID { get; private set; }

        public AccountList Accounts { get { return accounts; } }
        public OrderList Orders { get { return orders; } }
        public ContractGroupList ContractGroups { get { return contractGroups; } }
        public ContractList Contracts { get { return contracts; } }
        public BaseContractList BaseContracts { get { return baseContracts; } }
        public ExchangeList Exchanges { get { return exchanges; } }
        public CurrencyList Currencies { get { return currencies; } }
        public UserList Users { get { return users; } }
        public ChannelList Channels { get { return channels; } }
        public TraderList Traders { get { return traders; } }
        public CategoryList TraderCategories { get { return categories; } }
        public PitGroupList PitGroups { get { return pitGroups; } }
        public ClearingHouseList ClearingHouses { get { return clearingHouses; } }
        public RouteList Routes { get { return routes; } }
        public PropertyList Properties { get { return properties; } }
        public NewsMessages News { get { return news; } }
        public ChatMessages Chat { get { return chat; } }
        public SubscriptionList Subscriptions { get { return subscriptions; } }
        public AllocationBlockList AllocationBlocks { get { return allocationBlocks; } }

        /// <summary>
        /// The accounts of type Wash.
        /// </summary>
        public AccountList WashAccounts
        {
            // The list is built afresh on each read, so changes to it don't touch Accounts.
            get
            {
                AccountList list = new AccountList();
                foreach (Account account in accounts.Values)
                    if (account.Type == AccountType.Wash)
                        list.Add(account);
                return list;
            }
        }
        #endregion

        #region Connection
        /// <summary>
        /// Connects and logs on in the background: OnLoginComplete or OnLoginFailed (and OnError for a host that
        /// cannot be reached) tell how it ended.
        /// </summary>
        public void Connect(string Host, int Port, string UserName, string Password, bool AutoReconnect)
        {
            int thisAttempt;
            lock (sync)
            {
                // Any previous connection is dropped silently, with no OnDisconnected.
                Close();
                host = Host;
                port = Port;
                userName = UserName;
                password = Password;
                autoReconnect = AutoReconnect;
                inAutoReconnect = false;
                // The new attempt number voids any Open or reconnect timer still pending from
                // before.
                thisAttempt = ++attempt;
            }
            // The blocking TCP connect runs on the pool, so Connect returns at once.
            ThreadPool.QueueUserWorkItem(delegate { Open(thisAttempt); });
        }

        public void Reconnect()
        {
            // Disconnect raises OnDisconnected(false) if a connection existed, and Connect then
            // reuses the stored settings.
            Disconnect();
            Connect(host, port, userName, password, autoReconnect);
        }

        public void Disconnect()
        {
            bool wasConnected;
            lock (sync)
            {
                wasConnected = connection != null;
                inAutoReconnect = false;
                // Bumping attempt makes a pending Open drop its socket, and with inAutoReconnect
                // cleared no reconnect follows.
                attempt++;
                Close();
            }
            if (wasConnected)
                Post(delegate { Raise(OnDisconnected, false); });
        }

        public void Dispose()
        {
            Disconnect();
            // From here on, Open and ScheduleReconnect do nothing.
            disposed = true;
        }

        /// <summary>
        /// Drops the connection and its timers without a word.
        /// </summary>
        void Close()
        {
            ProtoClient<ClientResponse, ClientRequest> conn = connection;
            // The field is cleared before Stop, so any OnClosed or OnMessage for this connection
            // finds it stale and returns.
            connection = null;
            loggedOn = false;
            // All three timers are disposed, so no keep-alive, logon timeout or reconnect fires
            // for the dropped link.
            foreach (Timer timer in new[] { keepAlive, logonTimer, reconnectTimer })
                if (timer != null)
                    timer.Dispose();
            keepAlive = logonTimer = reconnectTimer = null;
            if (conn != null)
                conn.Stop();
        }

        void Open(int thisAttempt)
        {
            ProtoClient<ClientResponse, ClientRequest> conn;
            try
            {
                // The connect happens outside the lock because it blocks until the host answers or
                // fails.
                TcpClient tcp = new TcpClient(host, port);
                conn = new ProtoClient<ClientResponse, ClientRequest>(tcp.Client);
                conn.TraceLevel = LoggingConfiguration.AppliedTraceLevel;
            }
            catch (Exception ex)
            {
                Log.WriteLine(Severity.Err, "Connect {0}:{1} failed: {2}", host, port, ex.Message);
                // While auto-reconnecting, a failed connect only schedules the next try. Otherwise
                // the caller gets OnError followed by OnLoginFailed(ServerError).
                if (inAutoReconnect)
                    ScheduleReconnect();
                else
                    Post(delegate { Raise(OnError, ex); Raise(OnLoginFailed, FailReason.ServerError); });
                return;
            }
            lock (sync)
            {
                // If the client is disposed, a newer Connect or Disconnect has happened, or a live
                // connection is already in place, this socket is dropped.
                if (disposed || thisAttempt != attempt || (connection != null && !connection.Closed))
                {
                    conn.Stop();
                    return;
                }
                connection = conn;
                // A fresh logon begins: the timeout fires once after 30 s and the keep-alive every
                // 30 s. Both are bound to this conn, so they never act on a later connection.
                logonEnded = false;
                logonTimer = new Timer(delegate { LogonTimedOut(conn); }, null, LogonTimeoutSeconds * 1000, Timeout.Infinite);
                keepAlive = new Timer(delegate { KeepAlive(conn); }, null, KeepAliveSeconds * 1000, KeepAliveSeconds * 1000);
            }
            // Handlers are attached only after connection is set, so the first message passes the
            // conn == connection check.
            conn.OnNewMessage += OnMessage;
            conn.OnDisconnected += OnClosed;
            conn.StartSync("TORLAFEN " + host);
        }

        void KeepAlive(ProtoClient<ClientResponse, ClientRequest> conn)
        {
            // Each tick writes a keep-alive, then closes the link with reason "timeout" when
            // CheckTimeout reports one.
            conn.WriteKeepAliveSync();
            if (conn.CheckTimeout())
                conn.Close("timeout");
        }

        void LogonTimedOut(ProtoClient<ClientResponse, ClientRequest> conn)
        {
            // A stale connection or an already ended logon means nothing to do; EndLogon checks
            // again under the lock, since the lock is released in between.
            lock (sync)
                if (conn != connection || logonEnded)
                    return;
            EndLogon(conn, FailReason.ServerError);
        }

        /// <summary>
        /// The logon failed: OnLoginFailed, and the connection closes without OnDisconnected. While reconnecting,
        /// a server that cannot be reached is tried again instead.
        /// </summary>
        void EndLogon(ProtoClient<ClientResponse, ClientRequest> conn, FailReason reason)
        {
            bool retry;
            lock (sync)
            {
                // Runs at most once per connection, because logonEnded and the connection check
                // turn later calls into no-ops.
                if (conn != connection || logonEnded)
                    return;
                logonEnded = true;
                // Only an unreachable-server failure during auto-reconnect is retried; a refused
                // logon ends reconnecting and is reported.
                retry = inAutoReconnect && reason == FailReason.ServerError;
                // Close clears connection, so any OnClosed for this conn finds it stale and raises
                // no OnDisconnected.
                Close();
                if (retry)
                    ScheduleReconnect();
                else
                    inAutoReconnect = false;
            }
            if (!retry)
                Post(delegate { Raise(OnLoginFailed, reason); });
        }

        void OnClosed(ProtoClient<ClientResponse, ClientRequest> conn, Exception reason)
        {
            bool wasLoggedOn, inLogon;
            lock (sync)
            {
                // Ignored for a connection that has already been replaced or closed by Close.
                if (conn != connection)
                    return;
                // A link closed before the logon ended is handled as a failed logon, through a
                // posted EndLogon that also does the Close, rather than as a disconnect.
                inLogon = !logonEnded;
                wasLoggedOn = loggedOn;
                if (!inLogon)
                {
                    Close();
                    // Auto-reconnect starts only for a link that had logged on.
                    if (wasLoggedOn && autoReconnect)
                    {
                        inAutoReconnect = true;
                        ScheduleReconnect();
                    }
                }
            }
            Log.WriteLine("{0} disconnected: {1}", conn, reason != null ? reason.Message : "");
            // The caller sees OnDisconnected(true) only when the lost link was logged on.
            if (inLogon)
                Post(delegate { EndLogon(conn, FailReason.ServerError); });
            else if (wasLoggedOn)
                Post(delegate { Raise(OnDisconnected, true); });
        }

        void ScheduleReconnect()
        {
            lock (sync)
            {
                // Does nothing once reconnecting was cancelled or the client disposed.
                if (!inAutoReconnect || disposed)
                    return;
                if (reconnectTimer != null)
                    reconnectTimer.Dispose();
                // The timer's Open carries the current attempt, so any Connect or Disconnect in
                // the meantime voids it. The timer also checks inAutoReconnect when it fires, and
                // a new timer replaces any earlier one.
                int thisAttempt = attempt;
                reconnectTimer = new Timer(delegate { if (inAutoReconnect) Open(thisAttempt); }, null, ReconnectSeconds * 1000, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Answers the server's challenge on the reader thread: the AES session key goes RSA-encrypted with the
        /// logon request, and encryption starts before the next read.
        /// </summary>
        void Answer(ProtoClient<ClientResponse, ClientRequest> conn, AuthChallenge challenge)
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            // The server supplies the RSA public key as modulus and exponent.
            rsa.ImportParameters(new RSAParameters { Modulus = challenge.PublicKeyM, Exponent = challenge.PublicKeyE });
            // Aes.Create generates the session's key and IV.
            Aes aes = Aes.Create();
            // GetEntryAssembly can return null, for example under an unmanaged host, and the
            // client's own assembly is used then.
            Assembly app = Assembly.GetEntryAssembly() ?? typeof(TORLAFENClient).Assembly;
            LogonRequest logon = new LogonRequest
            {
                UserName = userName,
                Password = password,
                ClientVersion = new Certificate(app.FullName).StrongName,
                APIVersion = typeof(TORLAFENClient).Assembly.GetName().Version.ToString(),
                FrameworkVersion = Environment.Version.ToString(),
                OSVersion = Environment.OSVersion.ToString(),
                UUID = UUID
            };
            // The request goes through WriteSync directly, not Send, since Send refuses while not
            // logged on. The AES key is RSA-encrypted with PKCS#1 v1.5 padding because OAEP is
            // off, and the serialized logon request is passed to Tools.RSAChunkEncrypt.
            conn.WriteSync(new ClientRequest
            {
                UUID = UUID,
                AuthResponse = new AuthResponse
                {
                    EncryptedKey = rsa.Encrypt(aes.Key, false),
                    IV = aes.IV,
                    EncryptedChunks = new List<byte[]>(Tools.RSAChunkEncrypt(rsa, Serializer.Serialize(logon)))
                }
            });
            // Set after the write, so this response goes out before encryption starts and all
            // later traffic uses the AES key.
            conn.SetCryptoProvider(aes);
        }

        void OnMessage(ProtoClient<ClientResponse, ClientRequest> conn, ClientResponse response)
        {
            // Runs on the connection's reader thread, and messages of a replaced connection are
            // dropped.
            if (conn != connection)
                return;
            if (response.Challenge != null)
            {
                // The challenge is answered inline, not posted, so the crypto provider is in place
                // before the next message is read.
                Answer(conn, response.Challenge);
                return;
            }
            // All other messages are applied in arrival order through the event queue, under the
            // sync lock.
            Post(delegate { Process(conn, response); });
        }

        /// <summary>
        /// Sends a request on the open connection; false when there is none.
        /// </summary>
        internal bool Send(ClientRequest request)
        {
            ProtoClient<ClientResponse, ClientRequest> conn = connection;
            // Send also refuses during logon: until LoggedOn sets loggedOn, each request raises
            // OnError "Not connected" and returns false.
            if (conn == null || !loggedOn)
            {
                Post(delegate { Raise(OnError, new TORLAFENError("Not connected")); });
                return false;
            }
            conn.WriteSync(request);
            return true;
        }

        internal int NextLocalID()
        {
            return Interlocked.Decrement(ref lastLocalID);
        }

        internal int NextRequestID()
        {
            return Interlocked.Increment(ref lastRequestID);
        }
        #endregion

        #region Events batching
        /// <summary>
        /// Runs the action with the next batch of events, after those already waiting.
        /// </summary>
        internal void Post(Action action)
        {
            // Only the Post that finds no drain running schedules one; later posts join its queue.
            lock (pending)
            {
                pending.Enqueue(action);
                if (draining)
                    return;
                draining = true;
            }
            ThreadPool.QueueUserWorkItem(delegate { Drain(); });
        }

        void Drain()
        {
            // The wait happens once per Drain, so messages arriving meanwhile join the first
            // batch. With a value of 50, everything posted in those 50 ms is raised between one
            // OnBeginEvents and OnEndEvents.
            if (EventBatchInterval > 0)
                Thread.Sleep(EventBatchInterval);
            while (true)
            {
                List<Action> batch;
                lock (pending)
                {
                    // draining is cleared under the same lock as Enqueue. A Post therefore either
                    // sees it set and is picked up by this loop, or sees it cleared and starts a
                    // new Drain.
                    if (pending.Count == 0)
                    {
                        draining = false;
                        return;
                    }
                    // The whole queue is taken at once, and actions posted while this batch runs
                    // form the next batch.
                    batch = new List<Action>(pending);
                    pending.Clear();
                }
                // The batch runs under sync, so connection changes wait for it and handlers see a
                // consistent state.
                lock (sync)
                {
                    Raise(OnBeginEvents);
                    foreach (Action action in batch)
                        try
                        {
                            // A failing action is logged and reported through OnError, and the
                            // rest of the batch still runs.
                            action();
                        }
                        catch (Exception ex)
                        {
                            Log.WriteLine(Severity.Err, "Event failed: {0}", ex);
                            Raise(OnError, ex);
                        }
                    Raise(OnEndEvents);
                }
            }
        }

        /// <summary>
        /// Raises an event; an exception of a handler reaches OnError, not the caller.
        /// </summary>
        internal void Raise(Delegate handler, params object[] args)
        {
            if (handler == null)
                return;
            try
            {
                // DynamicInvoke wraps a handler's exception in TargetInvocationException, so the
                // inner exception is what gets logged and reported.
                handler.DynamicInvoke(args);
            }
            catch (Exception ex)
            {
                Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                Log.WriteLine(Severity.Err, "Event handler failed: {0}", inner);
                // A failure in an OnError handler is only logged, not fed back into OnError, and
                // any exception that OnError throws here is swallowed.
                if (OnError != null && handler != (Delegate)OnError)
                    try { OnError(inner); } catch { }
            }
        }
        #endregion

        #region Server messages
        /// <summary>
        /// Applies one server message, its fields in ascending tag order.
        /// </summary>
        void Process(ProtoClient<ClientResponse, ClientRequest> conn, ClientResponse response)
        {
            // The connection is checked again when the posted message runs, since it may have
            // changed after the message was queued.
            if (conn != connection)
                return;
            // Errors are reported even before logon.
            if (response.Error != null)
                Raise(OnError, new TORLAFENError(this, response.Error.Message, response.Error.UserID));
            if (response.InitializationResponse != null)
                LoggedOn(conn, response.InitializationResponse);
            // Before a successful logon, everything except errors and the logon response is
            // ignored.
            if (!loggedOn)
                return;
            if (response.Order != null)
                ProcessOrder(response.Order);
            if (response.Price != null)
                ProcessPrice(response.Price);
            if (response.Account != null)
                ProcessAccount(response.Account);
            if (response.Message != null)
                ProcessMessage(response.Message);
            if (response.Contracts != null)
                ProcessContracts(response.Contracts);
            if (response.OsmAlgoList != null)
                ProcessOsmAlgoList(response.OsmAlgoList);
            if (response.Traders != null)
            {
                // Traders, pit groups and relations merge into the existing lists, where entries
                // keep their objects and none is removed.
                Merge(traders, response.Traders, e => e.ID, e => new Trader(e), (o, e) => o.Entity = e);
                Raise(OnTradersChanged);
            }
            if (response.PitGroups != null)
            {
                Merge(pitGroups, response.PitGroups, e => e.ID, e => new PitGroup(e), (o, e) => o.Entity = e);
                Raise(OnPitGroupsChanged);
            }
            if (response.Relations != null)
            {
                Merge(users, response.Relations, e => e.UserID, e => new User(e), (o, e) => o.Status = e);
                Raise(OnRelationsChanged);
            }
            if (response.UserStatus != null)
            {
                // An unknown user is added from the status alone.
                User user = users[response.UserStatus.UserID];
                if (user != null)
                    user.Status = response.UserStatus;
                else
                    users.Add(user = new User(response.UserStatus));
                Raise(OnUserStatusChanged, user);
            }
            if (response.Routes != null)
                Merge(routes, response.Routes, e => e.ID, e => new Route(e), (o, e) => o.Entity = e);
            if (response.AllocationBlocks != null)
                ProcessAllocationBlocks(response.AllocationBlocks);
            // The first logged client entry gives the user ID.
            if (response.LoggedUserClients != null && response.LoggedUserClients.Count > 0)
                UserID = response.LoggedUserClients[0].UserId;
        }

        /// <summary>
        /// The final logon response: the model is built from it (objects of a former logon whose IDs match are kept).
        /// </summary>
        void LoggedOn(ProtoClient<ClientResponse, ClientRequest> conn, APIData data)
        {
            // A failed status ends the logon with that reason; EndLogon reports it, or retries a
            // ServerError while reconnecting.
            if (data.LoginStatus != FailReason.None)
            {
                EndLogon(conn, data.LoginStatus);
                return;
            }
            lock (sync)
            {
                if (conn != connection)
                    return;
                // From here on, the logon timer and OnClosed no longer treat this connection as
                // logging on.
                logonEnded = true;
                if (logonTimer != null)
                    logonTimer.Dispose();
                logonTimer = null;
            }
            if (data.LoggedUserClients != null && data.LoggedUserClients.Count > 0)
                UserID = data.LoggedUserClients[0].UserId;
            // The model is built while loggedOn is still false, so any request through Send is
            // refused until it is complete.
            BuildModel(data);
            // Captured before it is cleared, so only a logon that ends auto-reconnecting replays
            // the subscriptions.
            bool reconnected = inAutoReconnect;
            // loggedOn must be set before Resubscribe, whose requests Send would refuse otherwise.
            loggedOn = true;
            inAutoReconnect = false;
            if (reconnected)
                Resubscribe();
            Raise(OnLoginComplete);
        }

        void BuildModel(APIData data)
        {
            // Order matters: base contracts must exist before margins are attached to them, and
            // accounts before positions, balances and groups are assigned by account ID.
            Merge(exchanges, data.Exchanges, e => e.ID, e => new Exchange(e), (o, e) => o.Entity = e);
            Merge(currencies, data.Currencies, e => e.ID, e => new Currency(e), (o, e) => o.Entity = e);
            Merge(contractGroups, data.ContractGroups, e => e.ID, e => new ContractGroup(this, e), (o, e) => o.Entity = e);
            Merge(baseContracts, data.BaseContracts, e => e.ID, e => new BaseContract(this, e), (o, e) => o.Entity = e);
            if (data.Contracts != null)
                foreach (Data.Contract entity in data.Contracts)
                    AddContract(entity);
            CommissionRecords = data.Commissions ?? new List<CommissionRecord>();
            Merge(clearingHouses, data.ClearingHouses, e => e.ID, e => new ClearingHouse(e), (o, e) => o.Entity = e);
            Merge(traders, data.Traders, e => e.ID, e => new Trader(e), (o, e) => o.Entity = e);
            Merge(users, data.Relations, e => e.UserID, e => new User(e), (o, e) => o.Status = e);
            Merge(pitGroups, data.PitGroups, e => e.ID, e => new PitGroup(e), (o, e) => o.Entity = e);
            Merge(categories, data.UserCategories, e => e.ID, e => new TraderCategory(e), (o, e) => o.Entity = e);
            Merge(routes, data.Routes, e => e.ID, e => new Route(e), (o, e) => o.Entity = e);
            List<Data.Channel> all = new List<Data.Channel>();
            all.AddRange(data.ReadChannels ?? new List<Data.Channel>());
            // Read and write channels go through one Merge, so a channel in both lists is merged
            // twice into the same object.
            all.AddRange(data.WriteChannels ?? new List<Data.Channel>());
            Merge(channels, all, e => e.ID, e => new Channel(e), (o, e) => o.Entity = e);
            // Writable is recomputed for every channel held, including channels kept from a former
            // logon that are no longer sent.
            foreach (Channel channel in channels.Values)
                channel.Writable = data.WriteChannels != null && data.WriteChannels.Exists(e => e.ID == channel.ID);
            PropertyList props = new PropertyList();
            if (data.UserProperties != null)
                foreach (UserProperty property in data.UserProperties)
                    props.Set(property.Name, property.Value);
            // A new list replaces the old one, so references to the former Properties keep the old
            // values.
            properties = props;
            if (data.Margins != null)
                foreach (Margin margin in data.Margins)
                {
                    // Margins for unknown base contracts are skipped.
                    BaseContract bc = baseContracts[margin.BaseContractID];
                    if (bc != null)
                        bc.Margin = margin;
                }
            if (data.CurrencyRates != null)
                data.CurrencyRates.ForEach(ApplyRate);
            Merge(accounts, data.Accounts, e => e.ID, e => new Account(this, e), (o, e) => o.Entity = e);
            // Per-account data is cleared before it is reassigned, so nothing from a former logon
            // survives, even for accounts that Merge kept.
            foreach (Account account in accounts.Values)
            {
                account.CurrentPositions.Clear();
                account.PrevPositions.Clear();
                account.BalanceEntities.Clear();
                account.Groups.Clear();
                account.RiskLimits = RiskLimitsType.None;
            }
            ForAccounts(data.Positions, p => p.AccountID, (a, p) => a.CurrentPositions[p.ContractID] = p);
            ForAccounts(data.PrevPositions, p => p.AccountID, (a, p) => a.PrevPositions[p.ContractID] = p);
            ForAccounts(data.CashHistory, b => b.AccountID, (a, b) => a.BalanceEntities[b.CurrencyID] = b);
            ForAccounts(data.SpanMargins, m => m.AccountID, (a, m) => a.SpanMargin = m);
            // Risk limits are matched to an account by the limit's own ID.
            ForAccounts(data.AccountRiskLimits, l => l.ID, (a, l) => a.RiskLimits = l.LimitType);
            ForAccounts(data.CompoundPositionGroups, g => g.AccountID, (a, g) => a.Groups.Add(new CompoundPositionGroup(a, g)));
            // Orders load after positions, and RefreshAll then runs on every account with both in
            // place.
            LoadOrders(data);
            foreach (Account account in accounts.Values)
                account.RefreshAll();
            // News and chat are rebuilt from the logon data alone.
            news.Clear();
            chat.Clear();
            if (data.NewsMessages != null)
                foreach (Data.NewsMessage message in data.NewsMessages)
                    news.Add(new NewsMessage(this, message));
            if (data.ChatMessages != null)
                foreach (Data.ChatMessage message in data.ChatMessages)
                    chat.Add(new ChatMessage(this, message));
            // Allocation blocks are replaced only when the logon carries them.
            if (data.AllocationBlocks != null)
                allocationBlocks = BuildAllocationBlocks(data.AllocationBlocks);
        }

        void ForAccounts<T>(IEnumerable<T> items, Func<T, int> accountID, Action<Account, T> apply)
        {
            if (items != null)
                foreach (T item in items)
                {
                    // Items for an account not in the list are skipped.
                    Account account = accounts[accountID(item)];
                    if (account != null)
                        apply(account, item);
                }
        }

        /// <summary>
        /// Puts the entities into the list: a known ID keeps its object with the new entity.
        /// </summary>
        static void Merge<T, TEntity>(Bases.KeyedList<int, T> list, IEnumerable<TEntity> entities, Func<TEntity, int> id, Func<TEntity, T> create, Action<T, TEntity> update)
            where T : class
        {
            // Merge never removes anything: entries absent from entities stay, and a null list
            // changes nothing.
            if (entities == null)
                return;
            foreach (TEntity entity in entities)
            {
                T known = list[id(entity)];
                if (known != null)
                {
                    // A known ID keeps its object, which is taken out, updated and put back, so
                    // references held elsewhere stay valid. A duplicate ID in entities updates the
                    // same object again, and the last entity wins.
                    list.Remove(known);
                    update(known, entity);
                    list.Add(known);
                }
                else
                    list.Add(create(entity));
            }
        }

        /// <summary>
        /// Adds a contract or gives a known one its new entity; true when it is new.
        /// </summary>
        internal bool AddContract(Data.Contract entity)
        {
            Contract known = contracts.GetContract(entity.ID);
            if (known != null)
            {
                // A known contract's new entity is marked valid before it is given to the kept
                // object.
                entity.IsValid = true;
                contracts.Remove(known);
                known.Entity = entity;
                contracts.Add(known);
                return false;
            }
            contracts.Add(new Contract(this, entity));
            return true;
        }

        internal User UserOf(int id)
        {
            // The system sender gets a new User on each call, named System and online, and it is
            // not stored in Users.
            if (id == Data.ChatMessage.SystemID)
                return new User(new UserStatus { UserID = id, Name = "System", Online = true });
            // An unknown ID gets a new User that is not stored, named after a trader with the same
            // ID or else after the number itself.
            return users[id] ?? new User(new UserStatus { UserID = id, Name = traders[id] != null ? traders[id].Name : id.ToString() });
        }
        #endregion

        public void SetLoggingConfig(LoggingConfiguration config)
        {
            // The configuration is applied globally first, then the live connection's trace level
            // is updated; connections opened later pick it up in Open.
            config.Apply();
            ProtoClient<ClientResponse, ClientRequest> conn = connection;
            if (conn != null)
                conn.TraceLevel = LoggingConfiguration.AppliedTraceLevel;
        }

        public override string ToString()
        {
            return string.Format("TORLAFENClient {0}@{1}:{2}{3}", userName, host, port, loggedOn ? " logged on" : "");
        }
    }
}
