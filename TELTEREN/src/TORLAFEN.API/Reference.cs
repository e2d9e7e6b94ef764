/*
 * Wraps reference-data entities in API objects, each paired with a list type. Currency derives its
 * US-dollar price from an attached rate, and ContractGroup builds its contracts by filtering the
 * client's collections on the group's ID. User reads its ID, name and online state from a server
 * status record. PropertyList is a sorted name-to-value map that locks on every read and write, so
 * several threads can use it.
 */
using System;
using System.Collections.Generic;
using TORLAFEN.API.Bases;

namespace TORLAFEN.API
{
    public class Exchange : NamedObject<Data.Exchange>
    {
        public Exchange(Data.Exchange entity) : base(entity) { }
    }

    public class ExchangeList : NamedList<Exchange> { }

    public class Currency : NamedObject<Data.Currency>, IComparable<Currency>
    {
        /// <summary>
        /// Name of the currency rates are quoted against (CurrencyRate is "currency to USD").
        /// </summary>
        public const string DefaultName = "USD";

        /// <summary>
        /// While Rate is null, a non-default currency reports a CurrentPrice of 0.
        /// </summary>
        internal Data.CurrencyRate Rate;

        public Currency(Data.Currency entity) : base(entity) { }

        /// <summary>
        /// Value of one unit in US dollars.
        /// </summary>
        public double CurrentPrice
        {
            // USD always gives 1 and ignores Rate. Another currency with a rate of 1.1 gives 1.1.
            // One with no rate gives 0.
            get { return IsDefault ? 1 : Rate != null ? Rate.Rate : 0; }
        }

        public bool IsDefault
        {
            // The comparison is exact and ordinal, so "usd" is not the default currency.
            get { return Name == DefaultName; }
        }

        public int CompareTo(Currency other)
        {
            // Currencies are ordered by ID alone, so two with the same ID compare equal even when
            // their names differ. Any currency sorts after null.
            return other == null ? 1 : ID.CompareTo(other.ID);
        }
    }

    public class CurrencyList : NamedList<Currency> { }

    public class ContractGroup : NamedObject<Data.ContractGroup>
    {
        readonly TORLAFENClient client;

        public ContractGroup(TORLAFENClient client, Data.ContractGroup entity)
            : base(entity)
        {
            this.client = client;
        }

        /// <summary>
        /// Each read scans every contract of the client and returns a new list. Adding to or
        /// removing from that list leaves the client unchanged.
        /// </summary>
        public ContractList Contracts
        {
            get
            {
                ContractList list = new ContractList();
                // A contract without a BaseContract belongs to no group and is skipped.
                foreach (Contract contract in client.Contracts.Values)
                    if (contract.BaseContract != null && contract.BaseContract.Entity.GroupID == ID)
                        list.Add(contract);
                return list;
            }
        }

        /// <summary>
        /// Like Contracts, a new list is built on each read, here by matching the base contract's
        /// own GroupID.
        /// </summary>
        public BaseContractList BaseContracts
        {
            get
            {
                BaseContractList list = new BaseContractList();
                foreach (BaseContract bc in client.BaseContracts.Values)
                    if (bc.Entity.GroupID == ID)
                        list.Add(bc);
                return list;
            }
        }
    }

    public class ContractGroupList : NamedList<ContractGroup> { }

    public class ClearingHouse : NamedObject<Data.ClearingHouse>
    {
        public ClearingHouse(Data.ClearingHouse entity) : base(entity) { }
    }

    public class ClearingHouseList : NamedList<ClearingHouse> { }

    public class Channel : NamedObject<Data.Channel>
    {
        /// <summary>
        /// True when the user may send news to the channel.
        /// </summary>
        internal bool Writable;

        public Channel(Data.Channel entity) : base(entity) { }
    }

    public class ChannelList : NamedList<Channel> { }

    public class TraderCategory : NamedObject<Data.Category>
    {
        public TraderCategory(Data.Category entity) : base(entity) { }
    }

    public class CategoryList : NamedList<TraderCategory> { }

    public class PitGroup : NamedObject<Data.PitGroup>
    {
        public PitGroup(Data.PitGroup entity) : base(entity) { }
    }

    public class PitGroupList : NamedList<PitGroup> { }

    public class Route : NamedObject<Data.Route>
    {
        public Route(Data.Route entity) : base(entity) { }
    }

    public class RouteList : NamedList<Route> { }

    /// <summary>
    /// A trader: the ID is that of the user who trades.
    /// </summary>
    public class Trader : NamedObject<Data.Trader>
    {
        public Trader(Data.Trader entity) : base(entity) { }
    }

    public class TraderList : NamedList<Trader> { }

    /// <summary>
    /// Another user of the platform, with the status the server reports.
    /// </summary>
    public class User : NamedObject
    {
        /// <summary>
        /// ID, Name and Online read through Status on every access, so replacing Status changes all
        /// three at once.
        /// </summary>
        internal Data.UserStatus Status;

        public User(Data.UserStatus status)
        {
            Status = status;
        }

        public override int ID
        {
            get { return Status.UserID; }
        }

        public override string Name
        {
            get { return Status.Name; }
        }

        public bool Online
        {
            get { return Status.Online; }
        }
    }

    public class UserList : NamedList<User> { }

    /// <summary>
    /// Values found by their names.
    /// </summary>
    public class PropertyList
    {
        /// <summary>
        /// Keys are kept in sorted order, and GetByIndex, First and Last follow that order.
        /// </summary>
        readonly SortedList<string, string> items = new SortedList<string, string>();

        public PropertyList()
        {
        }

        internal PropertyList(IEnumerable<KeyValuePair<string, string>> values)
        {
            // When a key repeats, its last value wins. A null sequence gives an empty list.
            if (values != null)
                foreach (KeyValuePair<string, string> value in values)
                    items[value.Key] = value.Value;
        }

        public int Count
        {
            get { lock (items) return items.Count; }
        }

        public string First
        {
            // On an empty list this gives null.
            get { return GetByIndex(0); }
        }

        public string Last
        {
            // On an empty list the index is -1, so GetByIndex returns null.
            get { return GetByIndex(Count - 1); }
        }

        public IList<string> Keys
        {
            // The returned keys are a copy, so later calls to Set do not change it.
            get { lock (items) return new List<string>(items.Keys); }
        }

        public bool ContainsKey(string key)
        {
            lock (items) return items.ContainsKey(key);
        }

        public string GetByIndex(int index)
        {
            // An out-of-range index returns null instead of throwing. A null result can also be a
            // stored null value.
            lock (items) return index >= 0 && index < items.Count ? items.Values[index] : null;
        }

        public string this[string key]
        {
            get
            {
                string value;
                // A missing key returns null.
                lock (items) items.TryGetValue(key, out value);
                return value;
            }
        }

        internal void Set(string key, string value)
        {
            // Set adds the key, or replaces its value when the key is already present.
            lock (items) items[key] = value;
        }

        public override string ToString()
        {
            return string.Format("PropertyList ({0})", Count);
        }
    }
}
