/*
 * Presents orders and their records (fills, commands, versions, states, extended data) as views
 * over the client's data entities, and lets callers build drafts of new orders or of new versions.
 * An Order reads quantity, type, prices and flags from its current version and resolves account,
 * contract, trader, route and linked orders through the client's tables on each read. Drafts keep
 * version fields in an OrderVersion and order-level choices in plain properties, and
 * GetInvalidParts reports what stops one being sent. A new-order draft converts to a '|'-separated
 * template string that Apply reads back, while a modify draft starts as a copy of the order's
 * current version and order fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
    /// <summary>
    /// An order with its versions, commands, states and fills. Its ID is negative until the server confirms it.
    /// </summary>
    public class Order
    {
        readonly TORLAFENClient client;
        /// <summary>
        /// None of these four fields is set by this class's members; the getters read whatever was
        /// last assigned.
        /// </summary>
        internal Data.Order Entity;
        internal Version CurrentVersion;
        internal ExtendedData Extended;
        internal AllocationBlock Block;
        internal readonly FillList FillItems = new FillList();
        internal readonly StateList StateItems = new StateList();
        internal readonly VersionList VersionItems = new VersionList();
        internal readonly CommandList CommandItems = new CommandList();

        internal Order(TORLAFENClient client, Data.Order entity)
        {
            this.client = client;
            Entity = entity;
        }

        internal TORLAFENClient Client { get { return client; } }
        public int ID { get { return Entity.ID; } }
        /// <summary>
        /// TicketNumber reads the same entity ID as ID.
        /// </summary>
        public int TicketNumber { get { return Entity.ID; } }
        public Account Account { get { return client.Accounts[Entity.AccountID]; } }
        public OrderSide Side { get { return Entity.Side; } }
        /// <summary>
        /// Falls back to a contract built from the order's custom compound when the client knows no
        /// contract by that ID, and to null when there is neither; the fallback builds new objects
        /// on each read.
        /// </summary>
        public Contract Contract { get { return client.Contracts.GetContract(Entity.ContractID) ?? (CustomCompound != null ? CustomCompound.ToContract() : null); } }
        public DateTime Timestamp { get { return Entity.Timestamp; } }
        public string Comments { get { return Entity.Comments; } }
        public Trader Trader { get { return client.Traders[Entity.UserID]; } }
        public PitGroup Group { get { return client.PitGroups[Entity.PitGroupID]; } }
        public Route Route { get { return client.Routes[Entity.RouteID]; } }
        public AllocationBlock AllocationBlock { get { return Block; } }
        /// <summary>
        /// An order whose account the client cannot find counts as read-only.
        /// </summary>
        public bool ReadOnly { get { Account account = Account; return account == null || account.ReadOnly; } }
        public OrderState CurrentState { get { return Entity.CurrentState; } }
        public ExtendedData ExtData { get { return Extended; } }
        public FillList Fills { get { return FillItems; } }
        public StateList States { get { return StateItems; } }
        public VersionList Versions { get { return VersionItems; } }
        public CommandList Commands { get { return CommandItems; } }
        public CustomCompound CustomCompound { get { return Entity.CustomCompound != null ? new CustomCompound(client, Entity.CustomCompound) : null; } }

        /// <summary>
        /// Without a current version the order reads quantity 0, Market, prices 0, no flags and the
        /// default session.
        /// </summary>
        public int Quantity { get { return CurrentVersion != null ? CurrentVersion.Quantity : 0; } }
        public OrderType Type { get { return CurrentVersion != null ? CurrentVersion.Type : OrderType.Market; } }
        public double Price { get { return CurrentVersion != null ? CurrentVersion.Price : 0; } }
        public double Price2 { get { return CurrentVersion != null ? CurrentVersion.Price2 : 0; } }
        public OrderFlags Flags { get { return CurrentVersion != null ? CurrentVersion.Flags : OrderFlags.None; } }
        public TradingSession TradingSession { get { return CurrentVersion != null ? CurrentVersion.TradingSession : default(TradingSession); } }

        public bool IsMarketOrder { get { return Type == OrderType.Market; } }
        public bool IsBuySide { get { return Tools.IsBuySide(Side); } }
        public bool IsFinalState { get { return IsFinal(CurrentState); } }
        /// <summary>
        /// Counts only active fills against the current quantity: quantity 10 with active fills of
        /// 6 and 4 is filled, and cancelling the 4 makes it unfilled again; a quantity of 0 is
        /// never filled.
        /// </summary>
        public bool IsFilled { get { return Quantity > 0 && FillItems.TotalQuantity >= Quantity; } }

        public bool IsOsmRoot { get { return Extended != null && Extended.Entity is OsmRootOrder; } }
        public bool IsOsmChild { get { return Extended != null && Extended.Entity is OsmChildOrder; } }
        public bool IsIceberg { get { return Extended != null && Extended.Entity is IcebergData; } }
        public bool IsTrailingStop { get { return Extended != null && (Extended.Entity is TrailingStopData || Extended.Entity is EquityTrailingStopData); } }
        public bool IsVolumeBasedStop { get { return Extended != null && Extended.Entity is VolumeBasedStopData; } }

        /// <summary>
        /// The OSM root order of an OSM child.
        /// </summary>
        public Order OsmRoot
        {
            get
            {
                OsmChildOrder child = Extended != null ? Extended.Entity as OsmChildOrder : null;
                // Takes the root ID from the child's own extended data first and asks the client's
                // link table only when the order carries none; a root ID of 0 gives null.
                int rootID = child != null ? child.OsmRootID : client.Links.OsmRootOf(ID);
                return rootID != 0 ? client.Orders[rootID] : null;
            }
        }

        /// <summary>
        /// The order whose fill starts this linked order.
        /// </summary>
        public Order Parent { get { return client.Orders[client.Links.ParentOf(ID)]; } }

        /// <summary>
        /// The first order that starts when this one fills.
        /// </summary>
        public Order Linked { get { return client.Orders[client.Links.LinkedOf(ID)]; } }

        /// <summary>
        /// The next order of this order's one-cancels-other ring.
        /// </summary>
        public Order OCO { get { return client.Orders[client.Links.OCOOf(ID)]; } }

        public Order ABParent { get { return client.Orders[client.Links.ABParentOf(ID)]; } }

        public OrderList ABChildren
        {
            get
            {
                // Builds a new list on each read and skips child IDs whose order the client does
                // not hold.
                OrderList list = new OrderList();
                foreach (int id in client.Links.ABChildrenOf(ID))
                {
                    Order child = client.Orders[id];
                    if (child != null)
                        list.Add(child);
                }
                return list;
            }
        }

        /// <summary>
        /// Type and prices, e.g. "LMT 101.25" or "STL 101/100.5".
        /// </summary>
        public string TypePriceString
        {
            get
            {
                Contract contract = Contract;
                // Uses the contract's own price formatting when the contract is known, and the
                // invariant culture otherwise.
                Func<double, string> format = price => contract != null ? contract.PriceToString(price) : price.ToString(CultureInfo.InvariantCulture);
                // Indexes the name table by the enum's numeric value, so its entries line up with
                // the values of OrderType.
                string text = Strings.OrderTypeNames[(int)Type];
                int count = OrderDraft.GetPriceCount(Type);
                // A market order shows only its type name; only a stop limit, having two prices,
                // shows Price/Price2.
                if (Type == OrderType.Market)
                    return text;
                return count == 2 ? text + " " + format(Price) + "/" + format(Price2) : text + " " + format(Price);
            }
        }

        internal static bool IsFinal(OrderState state)
        {
            return state == OrderState.Completed || state == OrderState.Cancelled || state == OrderState.Rejected;
        }

        public override string ToString()
        {
            return string.Format("#{0} {1} {2} {3} {4} {5}", ID, CurrentState, Side, Quantity, Contract, TypePriceString);
        }
    }

    public class OrderList : KeyedList<int, Order>
    {
        public OrderList()
            : base(order => order.ID)
        {
        }
    }

    /// <summary>
    /// A record that belongs to an order: fill, command, state or version.
    /// </summary>
    public abstract class OrderChild
    {
        internal readonly Order Owner;

        protected OrderChild(Order owner)
        {
            Owner = owner;
        }

        public Order Order { get { return Owner; } }
        public abstract int ID { get; }
    }

    public class Fill : OrderChild
    {
        internal Data.Fill Entity;
        internal FillExtendedData Extended;

        internal Fill(Order owner, Data.Fill entity)
            : base(owner)
        {
            Entity = entity;
        }

        public override int ID { get { return Entity.ID; } }
        public int Quantity { get { return Entity.Quantity; } }
        public double Price { get { return Entity.Price; } }
        public string Comments { get { return Entity.Comments; } }
        public DateTime Timestamp { get { return Entity.Timestamp; } }
        public bool Active { get { return Entity.Active; } }
        public double Commission { get { return Entity.Commission; } }
        public FillType Type { get { return Entity.FillType; } }
        /// <summary>
        /// Uses the contract named on the fill when the client knows it, and the order's contract
        /// otherwise.
        /// </summary>
        public Contract Contract { get { return Owner.Client.Contracts.GetContract(Entity.ContractID) ?? Owner.Contract; } }
        public FillExtendedData ExtData { get { return Extended; } }
        public Order OsmChild { get { return Extended != null ? Extended.OsmChild : null; } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Fill #{0} {1}@{2}{3}", ID, Quantity, Price, Active ? "" : " cancelled");
        }
    }

    public class FillList : KeyedList<int, Fill>
    {
        public FillList()
            : base(fill => fill.ID)
        {
        }

        /// <summary>
        /// Quantity of the active fills.
        /// </summary>
        public int TotalQuantity
        {
            get
            {
                int total = 0;
                // Inactive fills drop out: active fills of 5 and 3 with an inactive one of 2 give
                // 8.
                foreach (Fill fill in Values)
                    if (fill.Active)
                        total += fill.Quantity;
                return total;
            }
        }

        /// <summary>
        /// Average price of the active fills, weighed by quantity.
        /// </summary>
        public double AvgPrice
        {
            get
            {
                double sum = 0;
                int total = 0;
                foreach (Fill fill in Values)
                    if (fill.Active)
                    {
                        sum += fill.Price * fill.Quantity;
                        total += fill.Quantity;
                    }
                // Weighs each active fill by quantity: 2 at 100 and 1 at 103 give (200 + 103) / 3
                // = 101; with no active fill it reads 0 instead of dividing by zero.
                return total > 0 ? sum / total : 0;
            }
        }
    }

    public class Command : OrderChild
    {
        internal OrderCommand Entity;
        internal Version VersionItem;

        internal Command(Order owner, OrderCommand entity)
            : base(owner)
        {
            Entity = entity;
        }

        public override int ID { get { return Entity.ID; } }
        public DateTime Timestamp { get { return Entity.Timestamp; } }
        public CommandType Type { get { return Entity.Type; } }
        public CommandState State { get { return Entity.State; } }
        public string ResultComments { get { return Entity.ResultComments; } }
        public DateTime ResultTimestamp { get { return Entity.ResultTimestamp; } }
        public string ExchangeOrderID { get { return Entity.ExchangeOrderID; } }

        /// <summary>
        /// The version that a Create or Modify command sends.
        /// </summary>
        public Version Version { get { return VersionItem; } }

        public string TypeState { get { return Type + " " + State; } }

        public override string ToString()
        {
            return string.Format("Command #{0} {1}", ID, TypeState);
        }
    }

    public class CommandList : KeyedList<int, Command>
    {
        public CommandList()
            : base(command => command.ID)
        {
        }

        public Command CreateCommand
        {
            // Returns the first Create command in the list's order, or null when there is none.
            get { return Values.Find(command => command.Type == CommandType.Create); }
        }

        /// <summary>
        /// The command the server has not answered yet.
        /// </summary>
        public Command Pending
        {
            // Only the first command still in the Sent state is returned; null when every command
            // has an answer.
            get { return Values.Find(command => command.State == CommandState.Sent); }
        }
    }

    public class Version : OrderChild
    {
        internal OrderVersion Entity;

        internal Version(Order owner, OrderVersion entity)
            : base(owner)
        {
            Entity = entity;
        }

        public override int ID { get { return Entity.ID; } }
        public int Quantity { get { return Entity.Quantity; } }
        public OrderType Type { get { return Entity.Type; } }
        public double Price { get { return Entity.Price; } }
        public double Price2 { get { return Entity.Price2; } }
        public OrderFlags Flags { get { return Entity.Flags; } }
        public string Comments { get { return Entity.Comments; } }
        public DateTime Start { get { return Entity.Start; } }
        public DateTime End { get { return Entity.End; } }
        public ExecInst ExecInst { get { return Entity.ExecInst; } }
        public TradingSession TradingSession { get { return Entity.TradingSession; } }
        public string ExchangeOrderID { get { return Entity.ExchangeOrderID; } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Version #{0} {1} {2} {3}/{4}", ID, Quantity, Type, Price, Price2);
        }
    }

    public class VersionList : KeyedList<int, Version>
    {
        public VersionList()
            : base(version => version.ID)
        {
        }
    }

    public class State : OrderChild
    {
        internal Data.State Entity;

        internal State(Order owner, Data.State entity)
            : base(owner)
        {
            Entity = entity;
        }

        public override int ID { get { return Entity.ID; } }
        public OrderState NewState { get { return Entity.NewState; } }
        public string Comments { get { return Entity.Comments; } }
        public DateTime Timestamp { get { return Entity.Timestamp; } }

        public override string ToString()
        {
            return string.Format("State #{0} {1} {2}", ID, NewState, Comments);
        }
    }

    public class StateList : KeyedList<int, State>
    {
        public StateList()
            : base(state => state.ID)
        {
        }
    }

    /// <summary>
    /// The extended data of an order: trailing stop, iceberg, volume stop, equity trailing stop, OSM root or child.
    /// </summary>
    public class ExtendedData
    {
        internal Data.ExtendedData Entity;

        internal ExtendedData(Data.ExtendedData entity)
        {
            Entity = entity;
        }

        public ExtendedData Clone()
        {
            // Wraps the entity's own Clone in a new wrapper, so the copy does not share this
            // wrapper.
            return new ExtendedData(Entity.Clone());
        }

        internal static ExtendedData From(OrderExtendedData data)
        {
            if (data == null)
                return null;
            // Takes the first non-null kind in the order OsmRoot, OsmChild, TrailingStop,
            // EquityTrailingStop, VolumeBasedStop, Iceberg; if more than one is set, the later
            // kinds are dropped, and null input or no kind at all gives null.
            Data.ExtendedData entity = (Data.ExtendedData)data.OsmRoot ?? (Data.ExtendedData)data.OsmChild ?? (Data.ExtendedData)data.TrailingStop
                ?? (Data.ExtendedData)data.EquityTrailingStop ?? (Data.ExtendedData)data.VolumeBasedStop ?? data.Iceberg;
            return entity != null ? new ExtendedData(entity) : null;
        }

        internal OrderExtendedData ToEntity(int orderID)
        {
            // Sets only the member whose type matches the wrapped entity and leaves the others
            // null, so From on the result picks the same kind back; the order's ID serves as both
            // ID and OrderID.
            return new OrderExtendedData
            {
                ID = orderID,
                OrderID = orderID,
                OsmRoot = Entity as OsmRootOrder,
                OsmChild = Entity as OsmChildOrder,
                TrailingStop = Entity as TrailingStopData,
                EquityTrailingStop = Entity as EquityTrailingStopData,
                VolumeBasedStop = Entity as VolumeBasedStopData,
                Iceberg = Entity as IcebergData
            };
        }

        public override string ToString()
        {
            // Shows the runtime type name of the entity, such as the trailing stop or iceberg
            // class.
            return Entity.GetType().Name;
        }
    }

    public class FillExtendedData
    {
        readonly TORLAFENClient client;
        internal Data.FillExtendedData Entity;

        internal FillExtendedData(TORLAFENClient client, Data.FillExtendedData entity)
        {
            this.client = client;
            Entity = entity;
        }

        public Fill Fill
        {
            // Null when the client holds no order with that ID; otherwise the order's fill list is
            // asked for the fill ID.
            get { Order order = client.Orders[Entity.OrderID]; return order != null ? order.Fills[Entity.FillID] : null; }
        }

        public Order OsmChild { get { return client.Orders[Entity.OsmChildID]; } }

        public FillExtendedData Clone()
        {
            return new FillExtendedData(client, Entity.Clone());
        }

        public override string ToString()
        {
            return string.Format("Fill #{0} of OSM child #{1}", Entity.FillID, Entity.OsmChildID);
        }
    }

    /// <summary>
    /// What an order is to be: a new order (NewOrderDraft) or a new version of one (ModifyOrderDraft).
    /// </summary>
    public abstract class OrderDraft
    {
        protected readonly TORLAFENClient client;
        /// <summary>
        /// Holds the version-level fields; Quantity, Type, prices, flags, times, exec instruction
        /// and session below read and write it directly.
        /// </summary>
        internal readonly OrderVersion VersionEntity = new OrderVersion();

        protected OrderDraft(TORLAFENClient client)
        {
            this.client = client;
        }

        public virtual Account Account { get; set; }
        public virtual OrderSide Side { get; set; }
        public virtual Contract Contract { get; set; }
        public virtual string Comments { get; set; }
        public virtual string PIN { get; set; }
        public virtual Route Route { get; set; }
        public virtual CustomCompound CustomCompound { get; set; }
        public virtual AllocationBlock AllocationBlock { get; set; }
        public ExtendedData ExtData { get; set; }
        public int Quantity { get { return VersionEntity.Quantity; } set { VersionEntity.Quantity = value; } }
        public OrderType Type { get { return VersionEntity.Type; } set { VersionEntity.Type = value; } }
        public double Price { get { return VersionEntity.Price; } set { VersionEntity.Price = value; } }
        public double Price2 { get { return VersionEntity.Price2; } set { VersionEntity.Price2 = value; } }
        public OrderFlags Flags { get { return VersionEntity.Flags; } set { VersionEntity.Flags = value; } }
        public DateTime Start { get { return VersionEntity.Start; } set { VersionEntity.Start = value; } }
        public DateTime End { get { return VersionEntity.End; } set { VersionEntity.End = value; } }
        public ExecInst ExecInst { get { return VersionEntity.ExecInst; } set { VersionEntity.ExecInst = value; } }
        public TradingSession TradingSession { get { return VersionEntity.TradingSession; } set { VersionEntity.TradingSession = value; } }

        /// <summary>
        /// The OSM root order of a draft whose extended data makes it an OSM child.
        /// </summary>
        public Order OsmRoot
        {
            get
            {
                // Null for any draft whose extended data is not an OSM child.
                OsmChildOrder child = ExtData != null ? ExtData.Entity as OsmChildOrder : null;
                return child != null ? client.Orders[child.OsmRootID] : null;
            }
        }

        /// <summary>
        /// Number of prices the order type takes: 2 for a stop limit, 1 otherwise.
        /// </summary>
        public static int GetPriceCount(OrderType ordertype)
        {
            // Market also counts 1 here; GetInvalidParts skips its price check separately.
            return ordertype == OrderType.StopLimit ? 2 : 1;
        }

        public int GetPriceCount()
        {
            return GetPriceCount(Type);
        }

        public void ClearExtData()
        {
            ExtData = null;
        }

        public void SetTSData(double Reference, double Delta)
        {
            // Each Set method replaces whatever extended data the draft had, so a draft carries
            // one kind at a time.
            ExtData = new ExtendedData(new TrailingStopData { ReferencePrice = Reference, Delta = Delta });
        }

        public void SetVBSData(int Volume)
        {
            ExtData = new ExtendedData(new VolumeBasedStopData { TriggerVolume = Volume });
        }

        public void SetIcebergData(int volume)
        {
            ExtData = new ExtendedData(new IcebergData { DripQty = volume });
        }

        public void SetEquityTSData(double Amount, bool IsPercentAmount, TriggerType TriggerType)
        {
            ExtData = new ExtendedData(new EquityTrailingStopData { Amount = Amount, IsPercentAmount = IsPercentAmount, TriggerType = TriggerType });
        }

        /// <summary>
        /// The parts that keep the draft from being sent: no account, no contract, no quantity,
        /// a price the order type needs missing, an iceberg or volume without size, an invalid allocation block.
        /// </summary>
        public OrderParts GetInvalidParts()
        {
            OrderParts parts = OrderParts.None;
            // An allocation block stands in for an account, and a custom compound for a contract.
            if (Account == null && AllocationBlock == null)
                parts |= OrderParts.Account;
            if (Contract == null && CustomCompound == null)
                parts |= OrderParts.Contract;
            if (Quantity <= 0)
                parts |= OrderParts.Quantity;
            // Every non-market type, stop limit included, needs a finite non-zero Price, and NaN,
            // infinity or 0 flag it; a limit draft with quantity 0 and price 0 reports Quantity |
            // Price.
            if (Type != OrderType.Market && (double.IsNaN(Price) || double.IsInfinity(Price) || Price == 0))
                parts |= OrderParts.Price;
            // The second price gets the same check, for a stop limit only.
            if (GetPriceCount() == 2 && (double.IsNaN(Price2) || double.IsInfinity(Price2) || Price2 == 0))
                parts |= OrderParts.Price2;
            // Only the iceberg drip size and the volume trigger are checked; other extended data
            // kinds pass.
            if (ExtData != null && (ExtData.Entity is IcebergData && ((IcebergData)ExtData.Entity).DripQty <= 0
                || ExtData.Entity is VolumeBasedStopData && ((VolumeBasedStopData)ExtData.Entity).TriggerVolume <= 0))
                parts |= OrderParts.ExtData;
            if (AllocationBlock != null && !AllocationBlock.Validate(client))
                parts |= OrderParts.AllocationBlock;
            // OrderParts.None means the draft passes all of these checks.
            return parts;
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3} {4}", Account, Side, Quantity, Contract, Type);
        }
    }

    public class NewOrderDraft : OrderDraft
    {
        internal NewOrderDraft(TORLAFENClient client)
            : base(client)
        {
        }

        /// <summary>
        /// The draft as a template: "Name=value" pairs separated by '|' (a value's '%' and '|' written as %25 and %7C),
        /// which CreateDraft(template) reads back.
        /// An OSM root draft carries its algorithm as OsmAlgo and OsmAlgoParams (in OsmRootOrder.FormatAlgoParams form).
        /// </summary>
        public static explicit operator string(NewOrderDraft draft)
        {
            if (draft == null)
                return null;
            StringBuilder text = new StringBuilder();
            // Skips null values, so a missing account, contract or comment leaves no pair, while
            // the value-type fields are always written. '%' is escaped before '|' so the %7C made
            // for '|' is not escaped again into %257C. Each pair ends in '|', as in
            // Account=A1|Quantity=5|.
            Action<string, object> add = (name, value) => { if (value != null) text.AppendFormat("{0}={1}|", name, Convert.ToString(value, CultureInfo.InvariantCulture).Replace("%", "%25").Replace("|", "%7C")); };
            // The account goes by name and the contract by symbol, the keys that Apply looks them
            // up by.
            add("Account", draft.Account != null ? draft.Account.Name : null);
            add("Contract", draft.Contract != null ? draft.Contract.Symbol : null);
            add("Side", draft.Side);
            add("Quantity", draft.Quantity);
            add("Type", draft.Type);
            add("Price", draft.Price);
            add("Price2", draft.Price2);
            add("Flags", draft.Flags);
            add("ExecInst", draft.ExecInst);
            add("TradingSession", draft.TradingSession);
            add("Comments", draft.Comments);
            // Only OSM root data is written; other extended data kinds are not part of the
            // template.
            OsmRootOrder root = draft.ExtData != null ? draft.ExtData.Entity as OsmRootOrder : null;
            if (root != null)
            {
                add("OsmAlgo", root.AlgoName);
                add("OsmAlgoParams", OsmRootOrder.FormatAlgoParams(root.AlgoParams));
            }
            return text.ToString();
        }

        /// <summary>
        /// Reads a template written by the string conversion; unknown names and values that do not parse are skipped.
        /// </summary>
        internal void Apply(string template)
        {
            // Null reads as an empty template; the empty piece after the final '|' and any piece
            // with no name before '=' are skipped.
            foreach (string pair in (template ?? string.Empty).Split('|'))
            {
                int eq = pair.IndexOf('=');
                if (eq <= 0)
                    continue;
                // Only the name is trimmed; the value is unescaped, so %25 and %7C turn back into
                // '%' and '|'.
                string name = pair.Substring(0, eq).Trim(), value = Uri.UnescapeDataString(pair.Substring(eq + 1));
                double number;
                bool isNumber = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
                switch (name)
                {
                    // Assigns whatever the client's tables return for the name or symbol.
                    case "Account": Account = client.Accounts[value]; break;
                    case "Contract": Contract = client.Contracts[value]; break;
                    // Enum values that do not parse keep the draft's current value.
                    case "Side": Side = Parse(value, Side); break;
                    // The number is cast to int, so Quantity=7.9 becomes 7; a value that does not
                    // parse leaves the field as it was.
                    case "Quantity": if (isNumber) Quantity = (int)number; break;
                    case "Type": Type = Parse(value, Type); break;
                    case "Price": if (isNumber) Price = number; break;
                    case "Price2": if (isNumber) Price2 = number; break;
                    case "Flags": Flags = Parse(value, Flags); break;
                    case "ExecInst": ExecInst = Parse(value, ExecInst); break;
                    case "TradingSession": TradingSession = Parse(value, TradingSession); break;
                    case "Comments": Comments = value; break;
                    // OsmAlgo starts fresh OSM root data with an empty parameter list, replacing
                    // any extended data; OsmAlgoParams takes effect only after it, which is the
                    // order the string conversion writes them.
                    case "OsmAlgo": ExtData = new ExtendedData(new OsmRootOrder { AlgoName = value, AlgoParams = new List<OsmRootOrder.AlgoParam>() }); break;
                    case "OsmAlgoParams":
                        if (ExtData != null && ExtData.Entity is OsmRootOrder)
                            ((OsmRootOrder)ExtData.Entity).AlgoParams = OsmRootOrder.UnformatAlgoParams(value);
                        break;
                }
            }
        }

        static T Parse<T>(string value, T fallback) where T : struct
        {
            T result;
            // Enum.TryParse here is case-sensitive and also accepts numeric strings and
            // comma-joined flag names, the form a flags enum's ToString writes.
            return Enum.TryParse(value, out result) ? result : fallback;
        }
    }

    /// <summary>
    /// A new version of a working order: its account, contract and side stay those of the order.
    /// </summary>
    public class ModifyOrderDraft : OrderDraft
    {
        internal readonly Order Order;

        internal ModifyOrderDraft(TORLAFENClient client, Order order)
            : base(client)
        {
            Order = order;
            // With no current version the draft's version fields keep the defaults of a new
            // OrderVersion.
            Version current = order.CurrentVersion;
            if (current != null)
            {
                // Copies each field into the draft's own version entity rather than sharing the
                // order's version entity.
                OrderVersion copy = current.Entity.Clone();
                Quantity = copy.Quantity;
                Type = copy.Type;
                Price = copy.Price;
                Price2 = copy.Price2;
                Flags = copy.Flags;
                Start = copy.Start;
                End = copy.End;
                ExecInst = copy.ExecInst;
                TradingSession = copy.TradingSession;
            }
            // The extended data is cloned rather than shared with the order.
            ExtData = order.ExtData != null ? order.ExtData.Clone() : null;
            // The order-level fields are copied from the order, the PIN from its entity.
            base.Account = order.Account;
            base.Contract = order.Contract;
            base.Side = order.Side;
            base.Comments = order.Comments;
            base.PIN = order.Entity.PIN;
            base.Route = order.Route;
            base.CustomCompound = order.CustomCompound;
            base.AllocationBlock = order.AllocationBlock;
        }
    }
}
