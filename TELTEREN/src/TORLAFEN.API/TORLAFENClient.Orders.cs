/*
 * Builds orders from drafts, sends them, and applies the server's order messages to the local
 * order records. A new order is stored in orders at once, and its order, version and command all
 * get temporary IDs from NextLocalID. When the server's order arrives with ReplaceLocalID,
 * ApplyOrder moves that same Order object, and every link that names it, to the server ID. Methods
 * that create local records run under the sync lock. The OrderLinks class keeps the ID-to-ID maps
 * for linked, OCO, OSM and allocation-block orders. FillsOf and SignedQuantity read fills back out
 * of these records.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.Data;
using TORLAFEN.Protocol;

namespace TORLAFEN.API
{
    public partial class TORLAFENClient
    {
        #region Drafts
        public NewOrderDraft CreateDraft()
        {
            // Comments starts as an empty string rather than null.
            return new NewOrderDraft(this) { Comments = string.Empty };
        }

        /// <summary>
        /// A draft filled from a template, the string form of a draft (see NewOrderDraft's string conversion).
        /// </summary>
        public NewOrderDraft CreateDraft(string Template)
        {
            NewOrderDraft draft = CreateDraft();
            draft.Apply(Template);
            return draft;
        }

        public ModifyOrderDraft CreateDraft(Order order)
        {
            return new ModifyOrderDraft(this, order);
        }

        /// <summary>
        /// The draft of a child of an OSM root order: same account, contract and side, and extended data naming the root.
        /// </summary>
        public NewOrderDraft CreateOsmChildDraft(Order osmRoot)
        {
            // Only account, contract, side and extended data are copied; price, quantity and the
            // other version fields stay as a fresh draft leaves them.
            NewOrderDraft draft = CreateDraft();
            draft.Account = osmRoot.Account;
            draft.Contract = osmRoot.Contract;
            draft.Side = osmRoot.Side;
            draft.ExtData = new ExtendedData(new OsmChildOrder { OsmRootID = osmRoot.ID });
            return draft;
        }
        #endregion

        #region Orders
        public Order SendOrder(OrderDraft draft)
        {
            return SendOrder(draft, false);
        }

        /// <summary>
        /// Sends a new order and returns it at once, with a temporary (negative) ID until OnOrderConfirmed.
        /// A draft with invalid parts is refused with a TORLAFENError naming them.
        /// </summary>
        public Order SendOrder(OrderDraft draft, bool pit)
        {
            lock (sync)
            {
                // NewOrderRequest has already added the order to orders by the time it returns, so
                // the lookup returns the object that confirmation and later updates will modify.
                OrderRequest request = NewOrderRequest(draft, pit);
                Send(new ClientRequest { Order = request });
                return orders[request.Order.ID];
            }
        }

        public Order[] SendOCOOrders(OrderDraft[] drafts)
        {
            lock (sync)
            {
                OrderRequest group = new OrderRequest { ExtOrderType = ExtOrderType.OCO, OrderRequests = new List<OrderRequest>() };
                // Every draft is checked before any local order is built, so one invalid draft
                // throws without leaving partial local orders behind.
                Array.ForEach(drafts, Check);
                foreach (OrderDraft draft in drafts)
                    group.OrderRequests.Add(NewOrderRequest(draft, false));
                for (int i = 0; i < group.OrderRequests.Count; i++)
                {
                    // Each order is linked to the next and the last back to the first, forming a
                    // ring. For example, orders -3, -4 and -5 give links -3→-4, -4→-5 and -5→-3. A
                    // single draft links to itself.
                    OCOOrderLink link = new OCOOrderLink { OrderID = group.OrderRequests[i].Order.ID, OCOOrderID = group.OrderRequests[(i + 1) % group.OrderRequests.Count].Order.ID };
                    group.OrderRequests[i].OCOOrderLink = link;
                    Links.Add(link);
                }
                Send(new ClientRequest { Order = group });
                // The orders are returned in the same order as the drafts.
                return group.OrderRequests.ConvertAll(r => orders[r.Order.ID]).ToArray();
            }
        }

        /// <summary>
        /// Sends a main order and orders that wait (Held) until the main order is filled.
        /// </summary>
        public Order[] SendLinkedOrders(OrderDraft main, OrderDraft[] linked)
        {
            lock (sync)
            {
                OrderRequest group = new OrderRequest { ExtOrderType = ExtOrderType.OSO, OrderRequests = new List<OrderRequest>() };
                // The linked drafts are checked here, and the main draft inside NewOrderRequest
                // before it creates anything, so any invalid draft throws before local orders
                // exist.
                Array.ForEach(linked, Check);
                OrderRequest first = NewOrderRequest(main, false);
                group.OrderRequests.Add(first);
                foreach (OrderDraft draft in linked)
                {
                    OrderRequest request = NewOrderRequest(draft, false);
                    // Each linked order is sent Held, with a link to the main order's temporary
                    // ID. Links.Add records the main order as each one's parent.
                    request.Held = true;
                    request.OrderLink = new OrderLink { OrderID = first.Order.ID, LinkedOrderID = request.Order.ID };
                    Links.Add(request.OrderLink);
                    group.OrderRequests.Add(request);
                }
                Send(new ClientRequest { Order = group });
                return group.OrderRequests.ConvertAll(r => orders[r.Order.ID]).ToArray();
            }
        }

        /// <summary>
        /// Sends the draft's version as the new version of its order; the order keeps its version until the server applies it.
        /// </summary>
        public Order ModifyOrder(OrderDraft draft)
        {
            ModifyOrderDraft modify = draft as ModifyOrderDraft;
            // Only a ModifyOrderDraft, which holds the order to modify, is accepted. The check
            // runs outside the lock.
            if (modify == null)
                throw new TORLAFENError("ModifyOrder takes a draft made by CreateDraft(order)");
            Check(draft);
            lock (sync)
            {
                Order order = modify.Order;
                OrderVersion version = draft.VersionEntity.Clone();
                // The new version gets its own temporary ID and the order's current ID, whether
                // that is still temporary or already the server's.
                version.ID = NextLocalID();
                version.OrderID = order.ID;
                version.Comments = draft.Comments ?? string.Empty;
                Command command = AddLocalCommand(order, CommandType.Modify);
                command.VersionItem = new Version(order, version);
                // The version is added to VersionItems but does not become CurrentVersion.
                // ApplyVersion later removes local versions when the server's version arrives.
                order.VersionItems.Add(command.VersionItem);
                OrderRequest request = new OrderRequest { Command = command.Entity, Version = version };
                if (draft.ExtData != null)
                    request.OrderExtData = draft.ExtData.ToEntity(order.ID);
                Send(new ClientRequest { Order = request });
                return order;
            }
        }

        public void CancelOrder(Order order)
        {
            lock (sync)
            {
                // The Cancel command carries no version. The server's command replaces it in
                // ApplyCommand, which matches on type among commands with ID <= 0.
                Command command = AddLocalCommand(order, CommandType.Cancel);
                Send(new ClientRequest { Order = new OrderRequest { Command = command.Entity } });
            }
        }
        #endregion

        #region Broker handling of pit orders
        public void AcceptOrder(Order order)
        {
            SendState(order, OrderState.Accepted, null);
        }

        public void RejectOrder(Order order, string comments)
        {
            SendState(order, OrderState.Rejected, comments);
        }

        public void CompleteOrder(Order order, string comments)
        {
            SendState(order, OrderState.Completed, comments);
        }

        public void AddFill(Order order, int quantity, double price, string comments)
        {
            // Nothing local changes here: the fill has no ID, and it appears on the order only
            // when the server sends it back through ProcessOrder.
            Send(new ClientRequest
            {
                Order = new OrderRequest
                {
                    Fill = new Data.Fill { OrderID = order.ID, ContractID = order.Entity.ContractID, Quantity = quantity, Price = price, Comments = comments, Timestamp = DateTime.UtcNow, Active = true }
                }
            });
        }

        public void CancelFill(Fill fill)
        {
            // A fill is cancelled by resending its ID with Active false. Once the server returns
            // it, FillsOf leaves it out.
            Send(new ClientRequest { Order = new OrderRequest { Fill = new Data.Fill { ID = fill.ID, OrderID = fill.Order.ID, ContractID = fill.Entity.ContractID, Active = false } } });
        }

        public void AcceptCommand(Command command)
        {
            SendCommandResult(command, CommandState.Executed, null);
        }

        public void RejectCommand(Command command, string comments)
        {
            SendCommandResult(command, CommandState.Failed, comments);
        }

        void SendState(Order order, OrderState state, string comments)
        {
            // Only a request is sent. The order's state and StateItems change when the server
            // returns a State record to ApplyState.
            Send(new ClientRequest { Order = new OrderRequest { State = new Data.State { OrderID = order.ID, NewState = state, Comments = comments, Timestamp = DateTime.UtcNow } } });
        }

        void SendCommandResult(Command command, CommandState state, string comments)
        {
            Send(new ClientRequest
            {
                Order = new OrderRequest
                {
                    Command = new OrderCommand { ID = command.ID, OrderID = command.Order.ID, Type = command.Type, State = state, ResultComments = comments, ResultTimestamp = DateTime.UtcNow }
                }
            });
        }
        #endregion

        #region Local records
        static void Check(OrderDraft draft)
        {
            // GetInvalidParts returns flags. When any are set, the error text lists them as the
            // enum formats them.
            OrderParts invalid = draft.GetInvalidParts();
            if (invalid != OrderParts.None)
                throw new TORLAFENError("The order draft is invalid: " + invalid);
        }

        /// <summary>
        /// Makes the local order, version and Create command of a draft (temporary IDs) and the request that sends them.
        /// </summary>
        OrderRequest NewOrderRequest(OrderDraft draft, bool pit)
        {
            Check(draft);
            // Without an account, the first account of the allocation block is used; with neither,
            // AccountID is 0. The contract likewise falls back to the custom compound's contract,
            // and then to 0.
            Account account = draft.Account ?? (draft.AllocationBlock != null ? Tools.First(draft.AllocationBlock.Accounts) : null);
            Contract contract = draft.Contract ?? (draft.CustomCompound != null ? draft.CustomCompound.ToContract() : null);
            Data.Order entity = new Data.Order
            {
                ID = NextLocalID(),
                AccountID = account != null ? account.ID : 0,
                UserID = UserID,
                Side = draft.Side,
                ContractID = contract != null ? contract.ID : 0,
                Pit = pit,
                Comments = draft.Comments ?? string.Empty,
                Timestamp = DateTime.UtcNow,
                CurrentState = OrderState.Sent,
                RouteID = draft.Route != null ? draft.Route.ID : 0,
                PIN = draft.PIN,
                CustomCompound = draft.CustomCompound != null ? draft.CustomCompound.Entity : null
            };
            Order order = new Order(this, entity);
            OrderVersion version = draft.VersionEntity.Clone();
            version.ID = NextLocalID();
            version.OrderID = entity.ID;
            // The version carries the same comments as the order.
            version.Comments = entity.Comments;
            order.CurrentVersion = new Version(order, version);
            order.VersionItems.Add(order.CurrentVersion);
            Command command = AddLocalCommand(order, CommandType.Create);
            // The Create command points at the initial version, which is both CurrentVersion and
            // the first entry of VersionItems.
            command.VersionItem = order.CurrentVersion;
            OrderRequest request = new OrderRequest { Order = entity, Version = version, Command = command.Entity };
            if (draft.ExtData != null)
            {
                order.Extended = draft.ExtData;
                request.OrderExtData = draft.ExtData.ToEntity(entity.ID);
            }
            if (draft.AllocationBlock != null)
            {
                order.Block = draft.AllocationBlock;
                request.AllocBlock = draft.AllocationBlock.ToOrderEntity(entity.ID);
            }
            // The order is added only after its version, command, extended data and block are
            // attached, so a lookup by the temporary ID always finds it complete.
            orders.Add(order);
            return request;
        }

        Command AddLocalCommand(Order order, CommandType type)
        {
            // Commands start in state Sent with a temporary ID. ApplyCommand swaps this local
            // command for the server's once it arrives.
            Command command = new Command(order, new OrderCommand { ID = NextLocalID(), OrderID = order.ID, Type = type, State = CommandState.Sent, Timestamp = DateTime.UtcNow });
            order.CommandItems.Add(command);
            return command;
        }

        /// <summary>
        /// The active fills of an account, in the order they happened; of one contract when one is given.
        /// An allocation-block root's fills count through its children only.
        /// </summary>
        internal List<Fill> FillsOf(Account account, Contract contract)
        {
            List<Fill> result = new List<Fill>();
            foreach (Order order in orders.Values)
                if (order.Entity.AccountID == account.ID && order.Block == null)
                    foreach (Fill fill in order.FillItems.Values)
                        if (fill.Active && (contract == null || FillContractID(fill) == contract.ID))
                            result.Add(fill);
            // Fills are sorted by timestamp, with ties broken by fill ID, so fills with equal
            // timestamps always come out in the same order.
            result.Sort((a, b) => a.Timestamp != b.Timestamp ? a.Timestamp.CompareTo(b.Timestamp) : a.ID.CompareTo(b.ID));
            return result;
        }

        static int FillContractID(Fill fill)
        {
            // A fill with ContractID 0 counts against its order's contract. A fill that names a
            // contract, such as a compound leg, counts against that contract.
            return fill.Entity.ContractID != 0 ? fill.Entity.ContractID : fill.Order.Entity.ContractID;
        }

        /// <summary>
        /// The fill's quantity, negative when it sells: the order's side, turned by the side of the compound leg it fills.
        /// </summary>
        internal int SignedQuantity(Fill fill)
        {
            Data.Order order = fill.Order.Entity;
            bool buy = Tools.IsBuySide(order.Side);
            if (order.CustomCompound != null && order.CustomCompound.Legs != null)
            {
                // The leg is found by the fill's contract. For example, a buy order for a compound
                // whose leg sells gives a fill of 5 on that leg a signed quantity of -5. When no
                // leg matches, the order's side alone decides.
                CompoundLeg leg = order.CustomCompound.Legs.Find(l => l.ContractID == fill.Entity.ContractID);
                if (leg != null && !Tools.IsBuySide(leg.Side))
                    buy = !buy;
            }
            return buy ? fill.Quantity : -fill.Quantity;
        }
        #endregion

        #region Server order messages
        /// <summary>
        /// Applies an order message: Order, Version, OrderExtData, Command, Fill, State, links, allocation, then the
        /// nested requests and OrderData. The server's order confirms the local one named by ReplaceLocalID.
        /// </summary>
        void ProcessOrder(OrderRequest request)
        {
            // Events are collected and raised only after every part of this request is applied, so
            // handlers see the order, version, command, fill and state already updated together.
            List<Action> events = new List<Action>();
            if (request.Order != null)
            {
                bool confirmed;
                // A confirmation raises OnOrderConfirmed with the temporary ID. A new order from
                // elsewhere raises OnOrderStateChanged with None as the old state. An update of a
                // held order returns null and raises nothing.
                Order order = ApplyOrder(request.Order, request.ReplaceLocalID, out confirmed);
                if (confirmed)
                    events.Add(delegate { Raise(OnOrderConfirmed, order, request.ReplaceLocalID); });
                else if (order != null)
                    events.Add(delegate { Raise(OnOrderStateChanged, order, OrderState.None); });
            }
            // The version is applied before the command so that ApplyCommand can attach it to the
            // command.
            Version version = request.Version != null ? ApplyVersion(request.Version, request.Command) : null;
            if (request.OrderExtData != null && orders[request.OrderExtData.OrderID] != null)
                orders[request.OrderExtData.OrderID].Extended = ExtendedData.From(request.OrderExtData);
            if (request.Command != null)
            {
                Command command = ApplyCommand(request.Command, version);
                if (command != null)
                    events.Add(delegate { Raise(OnCommandUpdated, command.Order, command); });
            }
            if (request.Fill != null)
            {
                Fill fill = ApplyFill(request.Fill);
                if (fill != null)
                    events.Add(delegate { Raise(OnOrderFilled, fill.Order, fill); });
            }
            if (request.FillExtData != null)
                ApplyFillExtData(request.FillExtData);
            if (request.State != null)
            {
                Order order = orders[request.State.OrderID];
                if (order != null)
                {
                    OrderState old = ApplyState(order, request.State);
                    events.Add(delegate { Raise(OnOrderStateChanged, order, old); });
                }
            }
            if (request.OrderLink != null)
                Links.Add(request.OrderLink);
            if (request.OCOOrderLink != null)
                Links.Add(request.OCOOrderLink);
            if (request.OsmOrderLink != null)
                Links.Add(request.OsmOrderLink);
            if (request.AllocBlock != null && orders[request.AllocBlock.OrderID] != null)
                orders[request.AllocBlock.OrderID].Block = AllocationBlock.FromOrderEntity(request.AllocBlock, accounts);
            if (request.ChildABOrder != null)
                Links.Add(request.ChildABOrder);
            // This level's events are raised before the nested requests are processed, so for a
            // group the outer events come first.
            foreach (Action raise in events)
                raise();
            if (request.OrderRequests != null)
                foreach (OrderRequest inner in request.OrderRequests)
                    ProcessOrder(inner);
            if (request.OrderData != null)
                LoadOrders(request.OrderData.Orders, request.OrderData.Versions, request.OrderData.Commands, request.OrderData.Fills, request.OrderData.States,
                    request.OrderData.OrderExtData, request.OrderData.FillExtData, request.OrderData.OrderLinks, request.OrderData.OCOOrderLinks, null, request.OrderData.ChildABs);
        }

        /// <summary>
        /// The server's order: it confirms the local order named by ReplaceLocalID (same account, contract and side),
        /// updates a known order, or is new (another session's). Its state changes only by State records.
        /// </summary>
        Order ApplyOrder(Data.Order entity, int replaceLocalID, out bool confirmed)
        {
            confirmed = false;
            // Only a negative ReplaceLocalID names a local order. That order must also match
            // account, contract and side, or the server order is handled as a held or new order
            // instead.
            Order order = replaceLocalID < 0 ? orders[replaceLocalID] : null;
            if (order != null && order.Entity.AccountID == entity.AccountID && order.Entity.ContractID == entity.ContractID && order.Entity.Side == entity.Side)
            {
                // The order is removed and added again so that orders holds it under the server
                // ID. Callers keep the same object, and its links, versions and commands are
                // switched to the new ID.
                orders.Remove(order);
                Links.Rekey(replaceLocalID, entity.ID);
                // The local state is kept, because state changes only through State records.
                entity.CurrentState = order.Entity.CurrentState;
                order.Entity = entity;
                foreach (Version version in order.VersionItems.Values)
                    version.Entity.OrderID = entity.ID;
                foreach (Command command in order.CommandItems.Values)
                    command.Entity.OrderID = entity.ID;
                orders.Add(order);
                confirmed = true;
                return order;
            }
            order = orders[entity.ID];
            if (order != null)
            {
                entity.CurrentState = order.Entity.CurrentState;
                order.Entity = entity;
                // Null here means the order was updated and no event is raised.
                return null;
            }
            orders.Add(order = new Order(this, entity));
            return order;
        }

        /// <summary>
        /// A server version replaces the local ones; it becomes current unless its command failed.
        /// </summary>
        Version ApplyVersion(OrderVersion entity, OrderCommand command)
        {
            Order order = orders[entity.OrderID];
            if (order == null)
                return null;
            // Local versions (ID <= 0) are discarded whenever any server version for the order
            // arrives.
            RemoveLocal(order.VersionItems);
            Version version = new Version(order, entity);
            // A version whose command failed is returned to the caller but neither added nor made
            // current.
            if (command != null && command.State == CommandState.Failed)
                return version;
            order.VersionItems.Add(version);
            // The version becomes current when there is none, when the current one is local, or
            // when its ID is higher. For example, with current 12, version 15 becomes current,
            // while a late version 10 is only added to the list.
            if (order.CurrentVersion == null || order.CurrentVersion.ID <= 0 || entity.ID > order.CurrentVersion.ID)
                order.CurrentVersion = version;
            return version;
        }

        Command ApplyCommand(OrderCommand entity, Version version)
        {
            Order order = orders[entity.OrderID];
            if (order == null)
                return null;
            Command command = order.CommandItems[entity.ID];
            if (command != null)
            {
                command.Entity = entity;
                if (version != null)
                    command.VersionItem = version;
                return command;
            }
            // A server command the order does not hold replaces the first local command of the
            // same type. Local versions are dropped at the same time.
            Command local = order.CommandItems.Values.Find(c => c.ID <= 0 && c.Type == entity.Type);
            if (local != null)
                order.CommandItems.Remove(local);
            RemoveLocal(order.VersionItems);
            command = new Command(order, entity);
            // A Create command without a version falls back to the order's first version. Other
            // types get none.
            command.VersionItem = version ?? (entity.Type == CommandType.Create ? order.VersionItems.First : null);
            order.CommandItems.Add(command);
            return command;
        }

        static void RemoveLocal(VersionList versions)
        {
            foreach (Version version in versions.Values)
                if (version.ID <= 0)
                    versions.Remove(version);
        }

        Fill ApplyFill(Data.Fill entity)
        {
            Order order = orders[entity.OrderID];
            if (order == null)
                return null;
            // A known fill ID updates the fill in place, for example a cancelled fill coming back
            // with Active false.
            Fill fill = order.FillItems[entity.ID];
            if (fill != null)
                fill.Entity = entity;
            else
                order.FillItems.Add(fill = new Fill(order, entity));
            return fill;
        }

        void ApplyFillExtData(Data.FillExtendedData entity)
        {
            Order order = orders[entity.OrderID];
            // Extended data for an unknown order or fill is dropped.
            Fill fill = order != null ? order.FillItems[entity.FillID] : null;
            if (fill != null)
                fill.Extended = new FillExtendedData(this, entity);
        }

        static OrderState ApplyState(Order order, Data.State entity)
        {
            // The state before the change is returned so that OnOrderStateChanged can report it.
            // The record is appended, and the entity's CurrentState takes the new state.
            OrderState old = order.CurrentState;
            order.StateItems.Add(new State(order, entity));
            order.Entity.CurrentState = entity.NewState;
            return old;
        }

        /// <summary>
        /// Orders of the day as the server holds them, with their records; no events.
        /// </summary>
        void LoadOrders(List<Data.Order> list, List<OrderVersion> versions, List<OrderCommand> commands, List<Data.Fill> fills, List<Data.State> states,
            List<OrderExtendedData> extData, List<Data.FillExtendedData> fillExtData, List<OrderLink> links, List<OCOOrderLink> ocoLinks,
            List<Data.AllocationBlock> blocks, List<ChildABOrder> children)
        {
            if (list != null)
                foreach (Data.Order entity in list)
                {
                    // A held order keeps its object but has all its records cleared and rebuilt
                    // from the lists. CurrentVersion is reset so that ApplyVersion picks it again
                    // from the loaded versions.
                    Order order = orders[entity.ID];
                    if (order == null)
                        orders.Add(order = new Order(this, entity));
                    order.Entity = entity;
                    order.VersionItems.Clear();
                    order.CommandItems.Clear();
                    order.FillItems.Clear();
                    order.StateItems.Clear();
                    order.CurrentVersion = null;
                }
            if (versions != null)
                foreach (OrderVersion entity in versions)
                    ApplyVersion(entity, null);
            if (commands != null)
                foreach (OrderCommand entity in commands)
                    ApplyCommand(entity, null);
            if (fills != null)
                foreach (Data.Fill entity in fills)
                    ApplyFill(entity);
            if (states != null)
                foreach (Data.State entity in states)
                {
                    // Unlike ApplyState, loaded states are only appended; the order's CurrentState
                    // stays as the server's order entity gives it.
                    Order order = orders[entity.OrderID];
                    if (order != null)
                        order.StateItems.Add(new State(order, entity));
                }
            if (extData != null)
                foreach (OrderExtendedData entity in extData)
                    if (orders[entity.OrderID] != null)
                        orders[entity.OrderID].Extended = ExtendedData.From(entity);
            if (fillExtData != null)
                foreach (Data.FillExtendedData entity in fillExtData)
                    ApplyFillExtData(entity);
            if (links != null)
                links.ForEach(Links.Add);
            if (ocoLinks != null)
                ocoLinks.ForEach(Links.Add);
            if (blocks != null)
                foreach (Data.AllocationBlock block in blocks)
                    if (orders[block.OrderID] != null)
                        orders[block.OrderID].Block = AllocationBlock.FromOrderEntity(block, accounts);
            if (children != null)
                children.ForEach(Links.Add);
        }

        void LoadOrders(APIData data)
        {
            // This overload passes allocation blocks but no allocation-block children.
            LoadOrders(data.Orders, data.Versions, data.Commands, data.Fills, data.States, data.OrderExtData, data.FillExtData, data.OrderLinks, data.OCOOrderLinks, data.AllocBlocks, null);
        }
        #endregion
    }

    /// <summary>
    /// How orders are linked: linked (one starts when another fills), one-cancels-other rings, OSM roots and
    /// children, allocation-block roots and children.
    /// </summary>
    internal class OrderLinks
    {
        /// <summary>
        /// Each map goes from one order ID to another. parent maps a linked order to its main
        /// order, linked maps a main order to its first linked order, oco maps an order to the next
        /// in its ring, osmRoot maps a child to its root, and abParent maps a child to its
        /// allocation-block root.
        /// </summary>
        readonly Dictionary<int, int> parent = new Dictionary<int, int>();
        readonly Dictionary<int, int> linked = new Dictionary<int, int>();
        readonly Dictionary<int, int> oco = new Dictionary<int, int>();
        readonly Dictionary<int, int> osmRoot = new Dictionary<int, int>();
        readonly Dictionary<int, int> abParent = new Dictionary<int, int>();

        public void Add(OrderLink link)
        {
            lock (this)
            {
                parent[link.LinkedOrderID] = link.OrderID;
                // Only the first linked order of a main order is kept in linked. Later ones appear
                // only in parent.
                if (!linked.ContainsKey(link.OrderID))
                    linked[link.OrderID] = link.LinkedOrderID;
            }
        }

        public void Add(OCOOrderLink link)
        {
            lock (this) oco[link.OrderID] = link.OCOOrderID;
        }

        public void Add(OsmOrderLink link)
        {
            lock (this) osmRoot[link.ChildOrderID] = link.RootOrderID;
        }

        public void Add(ChildABOrder link)
        {
            lock (this) abParent[link.ID] = link.RootABOrderID;
        }

        public int ParentOf(int id) { return Get(parent, id); }
        public int LinkedOf(int id) { return Get(linked, id); }
        public int OCOOf(int id) { return Get(oco, id); }
        public int OsmRootOf(int id) { return Get(osmRoot, id); }
        public int ABParentOf(int id) { return Get(abParent, id); }

        public List<int> ABChildrenOf(int id)
        {
            List<int> children = new List<int>();
            lock (this)
                foreach (KeyValuePair<int, int> pair in abParent)
                    if (pair.Value == id)
                        children.Add(pair.Key);
            // Children come back sorted by ascending ID.
            children.Sort();
            return children;
        }

        int Get(Dictionary<int, int> map, int id)
        {
            int value;
            // A missing entry returns 0, which callers read as no link.
            lock (this) return map.TryGetValue(id, out value) ? value : 0;
        }

        /// <summary>
        /// A confirmed order's temporary ID becomes its server ID in every link.
        /// </summary>
        public void Rekey(int oldID, int newID)
        {
            // Both keys and values are rekeyed in every map. For example, an OCO ring {-3→-4,
            // -4→-3} becomes {101→-4, -4→101} when -3 is confirmed as 101.
            lock (this)
                foreach (Dictionary<int, int> map in new[] { parent, linked, oco, osmRoot, abParent })
                {
                    int value;
                    if (map.TryGetValue(oldID, out value))
                    {
                        map.Remove(oldID);
                        map[newID] = value;
                    }
                    // The keys are copied first so the map can be changed while they are walked.
                    foreach (int key in new List<int>(map.Keys))
                        if (map[key] == oldID)
                            map[key] = newID;
                }
        }
    }
}
