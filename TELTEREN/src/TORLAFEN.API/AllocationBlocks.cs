/*
 * Keeps allocation blocks, which are named sets of accounts that each carry a number of lots, and
 * converts them to and from the data entities. Each AllocationBlock owns its AllocationBlockItems,
 * and every reordering step rebuilds the block entity's AllocationMap from the item list. Each
 * block records every AllocationBlockList that holds it, so a rename can reach each list's name
 * index. Totals, balances and positions are gathered on each read from the accounts of the block's
 * items, skipping items without an account.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TORLAFEN.API.Bases;
using TORLAFEN.Data;

namespace TORLAFEN.API
{
    /// <summary>
    /// A block of accounts that an order's quantity is split over, by the block's rule and the items' lots.
    /// </summary>
    public class AllocationBlock : NamedObject
    {
        /// <summary>
        /// Shared by all blocks; Interlocked.Increment makes ids unique across threads, starting at
        /// 1.
        /// </summary>
        static int lastID;
        readonly int id = Interlocked.Increment(ref lastID);
        internal readonly AllocationBlockDesc Entity;
        readonly AllocationBlockItems items;
        bool valid;
        /// <summary>
        /// Filled and emptied only by AllocationBlockList.Add, Remove and Clear.
        /// </summary>
        internal readonly List<AllocationBlockList> Lists = new List<AllocationBlockList>();   // whose name index a new name must reach

        public AllocationBlock(string name, AllocationRule rule)
            : this(new AllocationBlockDesc { Name = name, AllocationRule = rule }, null)
        {
        }

        internal AllocationBlock(AllocationBlockDesc entity, AccountList accounts)
        {
            // The local id replaces any Id the entity was loaded with.
            Entity = entity;
            Entity.Id = id;
            // Attach does not renumber, so the loaded AllocationMap and its Index values are kept
            // as they are. With no account list, every item's Account is null.
            items = new AllocationBlockItems(this);
            foreach (AllocationBlockItemDesc item in entity.AllocationMap)
                items.Attach(new AllocationBlockItem(item, accounts != null ? accounts[item.AccountId] : null));
        }

        public override int ID { get { return id; } }
        public override string Name { get { return Entity.Name; } }
        public AllocationRule Rule { get { return Entity.AllocationRule; } set { Entity.AllocationRule = value; } }
        public AllocationBlockItems Items { get { return items; } }

        /// <summary>
        /// Set by validation: the block has items and every item is valid.
        /// </summary>
        public bool Valid { get { return valid; } }

        /// <summary>
        /// Sum of every item's Lots; 0 for an empty block.
        /// </summary>
        public int TotalLots
        {
            get
            {
                int total = 0;
                foreach (AllocationBlockItem item in items.Values)
                    total += item.Lots;
                return total;
            }
        }

        internal IEnumerable<Account> Accounts
        {
            get
            {
                foreach (AllocationBlockItem item in items.Values)
                    if (item.Account != null)
                        yield return item.Account;
            }
        }

        /// <summary>
        /// Each list is left before the rename and joined again after it, because the list removes
        /// the name index entry under the item's current name. Renaming first would leave the old
        /// name mapped to this block. The array copy is needed because Remove changes Lists during
        /// the loop.
        /// </summary>
        public void Set(string name, AllocationRule rule)
        {
            AllocationBlockList[] lists = Lists.ToArray();
            foreach (AllocationBlockList list in lists)
                list.Remove(this);
            Entity.Name = name;
            Entity.AllocationRule = rule;
            foreach (AllocationBlockList list in lists)
                list.Add(this);
        }

        public AllocationBlockItem Add(Account account, int lots)
        {
            return Insert(items.Count, account, lots);
        }

        /// <summary>
        /// Pos is clamped to [0, Count]. With 4 items, Pos -3 inserts first and Pos 10 appends. A
        /// null account gives AccountId 0, and Insert renumbers all items.
        /// </summary>
        public AllocationBlockItem Insert(int Pos, Account account, int lots)
        {
            AllocationBlockItem item = new AllocationBlockItem(new AllocationBlockItemDesc { AccountId = account != null ? account.ID : 0, Weight = lots, AllocationBlockId = id }, account);
            items.Insert(Math.Max(0, Math.Min(Pos, items.Count)), item);
            return item;
        }

        /// <summary>
        /// Marks each item valid when its account is one of the client's and its lots are above zero, and the block
        /// valid when it has items and all are valid.
        /// </summary>
        internal bool Validate(TORLAFENClient client)
        {
            // An empty block is invalid. The &= does not short-circuit, so every item's Valid is
            // set even after one has failed.
            valid = items.Count > 0;
            foreach (AllocationBlockItem item in items.Values)
            {
                item.Valid = item.Account != null && client.Accounts.ContainsKey(item.Account.ID) && item.Lots > 0;
                valid &= item.Valid;
            }
            return valid;
        }

        public Balance TotalBalance
        {
            get { return new Balance(null, this, null); }
        }

        public BalanceList Balances
        {
            get
            {
                // Adds one Balance per distinct currency found in any account's balances. The
                // ContainsKey check keeps a second account with the same currency from adding it
                // again.
                BalanceList list = new BalanceList();
                foreach (Account account in Accounts)
                    foreach (Balance balance in account.Balances.Values)
                        if (!list.ContainsKey(balance.Currency))
                            list.Add(new Balance(null, this, balance.Currency));
                return list;
            }
        }

        /// <summary>
        /// The open lots of the block's accounts, by contract.
        /// </summary>
        public DetailedPositionList DetailedPositions
        {
            get
            {
                // Lots of the same contract from different accounts are appended into one
                // PositionList, and a contract is given its list the first time it is seen.
                DetailedPositionList list = new DetailedPositionList();
                foreach (Account account in Accounts)
                    foreach (Contract contract in account.DetailedPositions.Keys)
                    {
                        PositionList lots = list[contract];
                        if (lots == null)
                            list.Add(contract, lots = new PositionList());
                        lots.AddRange(account.DetailedPositions[contract]);
                    }
                return list;
            }
        }

        /// <summary>
        /// The net position of the block's accounts in each contract, at the average price of the open positions.
        /// </summary>
        public ABAggregatedPositionIDList AvgPositions
        {
            get
            {
                // Positions are first grouped by contract and then netted in each group.
                Dictionary<Contract, List<Position>> byContract = new Dictionary<Contract, List<Position>>();
                foreach (Account account in Accounts)
                    foreach (Position position in account.AvgPositions.Values)
                    {
                        List<Position> positions;
                        if (!byContract.TryGetValue(position.Contract, out positions))
                            byContract[position.Contract] = positions = new List<Position>();
                        positions.Add(position);
                    }
                ABAggregatedPositionIDList list = new ABAggregatedPositionIDList();
                foreach (KeyValuePair<Contract, List<Position>> pair in byContract)
                {
                    // The price is a volume-weighted average. Nets of 3 at 100 and 1 at 104 give
                    // net 4 and cost 404, so the price is 101. A net of 0 gives price 0 instead of
                    // a division by zero. The date is the latest date among the positions.
                    int net = 0;
                    double cost = 0;
                    DateTime date = DateTime.MinValue;
                    foreach (Position position in pair.Value)
                    {
                        net += position.Net.Volume;
                        cost += position.Net.Volume * position.Net.Price;
                        if (position.Date > date)
                            date = position.Date;
                    }
                    list.Add(new ABAggregatedPosition(pair.Key, net, net != 0 ? cost / net : 0, date));
                }
                return list;
            }
        }

        /// <summary>
        /// The block as an order carries it: one pair of account and weight per item.
        /// </summary>
        internal Data.AllocationBlock ToOrderEntity(int orderID)
        {
            // Items without an account carry AccountID 0.
            Data.AllocationBlock block = new Data.AllocationBlock { OrderID = orderID, AllocationRule = Rule, Name = Name, AllocationMap = new List<AllocationPair>() };
            foreach (AllocationBlockItem item in items.Values)
                block.AllocationMap.Add(new AllocationPair { AccountID = item.Entity.AccountId, Weight = item.Lots });
            return block;
        }

        /// <summary>
        /// Index follows map order (0, 1, 2 …). A null AllocationMap gives a block with no items.
        /// </summary>
        internal static AllocationBlock FromOrderEntity(Data.AllocationBlock block, AccountList accounts)
        {
            AllocationBlockDesc desc = new AllocationBlockDesc { Name = block.Name, AllocationRule = block.AllocationRule };
            if (block.AllocationMap != null)
                foreach (AllocationPair pair in block.AllocationMap)
                    desc.AllocationMap.Add(new AllocationBlockItemDesc { AccountId = pair.AccountID, Weight = pair.Weight, Index = desc.AllocationMap.Count });
            return new AllocationBlock(desc, accounts);
        }
    }

    public class AllocationBlockList : NamedList<AllocationBlock>
    {
        /// <summary>
        /// Recording this list in the block lets AllocationBlock.Set reach it. The Contains check
        /// stops a second Add from recording it twice.
        /// </summary>
        public override void Add(AllocationBlock item)
        {
            base.Add(item);
            if (!item.Lists.Contains(this))
                item.Lists.Add(this);
        }

        public override void Remove(AllocationBlock item)
        {
            base.Remove(item);
            item.Lists.Remove(this);
        }

        public override void Clear()
        {
            // Values is a copy, so unlinking while looping is allowed.
            foreach (AllocationBlock block in Values)
                block.Lists.Remove(this);
            base.Clear();
        }

        public AllocationBlock Add(string name, AllocationRule rule)
        {
            AllocationBlock block = new AllocationBlock(name, rule);
            Add(block);
            return block;
        }

        internal UserAllocationBlockList ToEntity(int userID)
        {
            UserAllocationBlockList list = new UserAllocationBlockList { UserId = userID, Items = new List<AllocationBlockDesc>() };
            foreach (AllocationBlock block in Values)
                list.Items.Add(block.Entity);
            return list;
        }
    }

    /// <summary>
    /// An account of an allocation block with its lots; its ID and name are the account's.
    /// </summary>
    public class AllocationBlockItem
    {
        internal readonly AllocationBlockItemDesc Entity;
        readonly Account account;

        /// <summary>
        /// Lots, Index and ID read and write the entity directly, so changes show in the block's
        /// AllocationMap.
        /// </summary>
        internal AllocationBlockItem(AllocationBlockItemDesc entity, Account account)
        {
            Entity = entity;
            this.account = account;
        }

        public Account Account { get { return account; } }
        public int Lots { get { return Entity.Weight; } set { Entity.Weight = value; } }
        public int Index { get { return Entity.Index; } }
        /// <summary>
        /// The account's id, so lookups by ID in AllocationBlockItems find items by account, and
        /// items without an account share ID 0.
        /// </summary>
        public int ID { get { return Entity.AccountId; } }
        public string Name { get { return account != null ? account.Name : string.Empty; } }
        public bool Valid { get; internal set; }

        public override string ToString()
        {
            return string.Format("{0} {1}", Name, Lots);
        }
    }

    /// <summary>
    /// The items of a block in their order; moving or removing an item renumbers the items' Index.
    /// </summary>
    public class AllocationBlockItems
    {
        readonly AllocationBlock block;
        readonly List<AllocationBlockItem> items = new List<AllocationBlockItem>();

        internal AllocationBlockItems(AllocationBlock block)
        {
            this.block = block;
        }

        public int Count { get { return items.Count; } }
        /// <summary>
        /// A copy, so callers can loop over it while items change.
        /// </summary>
        public List<AllocationBlockItem> Values { get { return new List<AllocationBlockItem>(items); } }
        public AllocationBlockItem First { get { return GetByIndex(0); } }
        public AllocationBlockItem Last { get { return GetByIndex(items.Count - 1); } }

        public IList<int> Keys
        {
            // Account IDs in item order.
            get { return items.ConvertAll(item => item.ID); }
        }

        public AllocationBlockItem GetByIndex(int index)
        {
            return index >= 0 && index < items.Count ? items[index] : null;
        }

        public AllocationBlockItem this[int id]
        {
            // Returns the first item with that account id, or null.
            get { return items.Find(item => item.ID == id); }
        }

        public AllocationBlockItem this[string name]
        {
            get { return items.Find(item => item.Name == name); }
        }

        public bool ContainsKey(int id)
        {
            return this[id] != null;
        }

        public int IndexOf(AllocationBlockItem item)
        {
            return items.IndexOf(item);
        }

        public void Remove(AllocationBlockItem item)
        {
            items.Remove(item);
            Renumber();
        }

        public void Clear()
        {
            items.Clear();
            Renumber();
        }

        /// <summary>
        /// Moves the item at Index one place up (towards the first) or down.
        /// </summary>
        public void Move(int Index, bool Up)
        {
            // Swaps the item with its neighbour. Move(0, true) gives to = -1 and does nothing, as
            // does any index out of range.
            int to = Up ? Index - 1 : Index + 1;
            if (Index < 0 || Index >= items.Count || to < 0 || to >= items.Count)
                return;
            AllocationBlockItem item = items[Index];
            items[Index] = items[to];
            items[to] = item;
            Renumber();
        }

        internal void Attach(AllocationBlockItem item)
        {
            items.Add(item);
        }

        internal void Insert(int index, AllocationBlockItem item)
        {
            items.Insert(index, item);
            Renumber();
        }

        /// <summary>
        /// Clears and refills the block's AllocationMap in list order, so each entity's Index
        /// equals its position.
        /// </summary>
        void Renumber()
        {
            block.Entity.AllocationMap.Clear();
            for (int i = 0; i < items.Count; i++)
            {
                items[i].Entity.Index = i;
                block.Entity.AllocationMap.Add(items[i].Entity);
            }
        }

        public override string ToString()
        {
            return string.Format("{0} items", Count);
        }
    }
}
