/*
 * Holds the base classes and collections used across the API. IDObject and NamedObject give
 * objects an ID and a name, and NamedObject<TEntity> reads both from a data entity. KeyedList
 * keeps items in a SortedList ordered by key and takes a lock on that list for each operation.
 * IDKeyList adds a name index guarded by the same lock, and NamedList binds the two keys to ID and
 * Name. ValueList and its typed subclasses wrap a copied series that is read by position only.
 */
using System;
using System.Collections.Generic;

namespace TORLAFEN.API.Bases
{
    /// <summary>
    /// An object of the model known by its ID.
    /// </summary>
    public abstract class IDObject<TID>
    {
        public abstract TID ID { get; }
    }

    /// <summary>
    /// An object of the model known by its ID and its name.
    /// </summary>
    public abstract class NamedObject : IDObject<int>
    {
        public abstract string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// A named object that stands for a TORLAFEN.Data entity.
    /// </summary>
    public abstract class NamedObject<TEntity> : NamedObject where TEntity : TORLAFEN.Data.NamedEntity
    {
        /// <summary>
        /// ID and Name are read from this entity on each call.
        /// </summary>
        internal TEntity Entity;

        protected NamedObject(TEntity entity)
        {
            Entity = entity;
        }

        public override int ID
        {
            get { return Entity.ID; }
        }

        public override string Name
        {
            get { return Entity.Name; }
        }
    }

    /// <summary>
    /// Items ordered by their key. Reads hand out copies, so that a list can change while a caller enumerates.
    /// </summary>
    public class KeyedList<TKey, T>
    {
        /// <summary>
        /// Also the lock object for this class and for the name index in IDKeyList.
        /// </summary>
        protected readonly SortedList<TKey, T> items;
        readonly Func<T, TKey> keyOf;

        public KeyedList(Func<T, TKey> keyOf)
            : this(keyOf, null)
        {
        }

        public KeyedList(Func<T, TKey> keyOf, IComparer<TKey> comparer)
        {
            this.keyOf = keyOf;
            // Without a comparer, the default ordering of TKey is used.
            items = comparer == null ? new SortedList<TKey, T>() : new SortedList<TKey, T>(comparer);
        }

        public int Count
        {
            get { lock (items) return items.Count; }
        }

        public List<T> Values
        {
            get { lock (items) return new List<T>(items.Values); }
        }

        public IList<TKey> Keys
        {
            get { lock (items) return new List<TKey>(items.Keys); }
        }

        /// <summary>
        /// default(T) when the list is empty.
        /// </summary>
        public T First
        {
            get { return GetByIndex(0); }
        }

        public T Last
        {
            get { return GetByIndex(Count - 1); }
        }

        public bool ContainsKey(TKey key)
        {
            // A null key answers false instead of reaching SortedList, which rejects null keys.
            lock (items) return key != null && items.ContainsKey(key);
        }

        public T GetByIndex(int index)
        {
            lock (items) return index >= 0 && index < items.Count ? items.Values[index] : default(T);
        }

        public T this[TKey key]
        {
            get
            {
                T item = default(T);
                lock (items)
                    if (key != null)
                        items.TryGetValue(key, out item);
                return item;
            }
        }

        public virtual void Add(T item)
        {
            // Uses the indexer setter, so an item with an existing key replaces the stored one
            // without an exception.
            lock (items) items[keyOf(item)] = item;
        }

        public virtual void Remove(T item)
        {
            // Removes whatever is stored under the item's current key.
            lock (items) items.Remove(keyOf(item));
        }

        public virtual void Clear()
        {
            lock (items) items.Clear();
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", GetType().Name, Count);
        }
    }

    /// <summary>
    /// Items ordered by their ID and found by their ID or their name.
    /// </summary>
    public class IDKeyList<TID, TName, T> : KeyedList<TID, T>
    {
        /// <summary>
        /// Read and written only under the lock on items.
        /// </summary>
        readonly Dictionary<TName, T> byName = new Dictionary<TName, T>();
        readonly Func<T, TName> nameOf;

        public IDKeyList(Func<T, TID> idOf, Func<T, TName> nameOf)
            : base(idOf)
        {
            this.nameOf = nameOf;
        }

        public T this[TName name]
        {
            get
            {
                T item = default(T);
                lock (items)
                    if (name != null)
                        byName.TryGetValue(name, out item);
                return item;
            }
        }

        /// <summary>
        /// Monitor locks are re-entrant, so base.Add can lock items again inside this block. Items
        /// with a null name are left out of the name index, and a later item with the same name
        /// takes its entry.
        /// </summary>
        public override void Add(T item)
        {
            lock (items)
            {
                base.Add(item);
                TName name = nameOf(item);
                if (name != null)
                    byName[name] = item;
            }
        }

        public override void Remove(T item)
        {
            lock (items)
            {
                base.Remove(item);
                // The name is computed now, so a rename must happen after Remove for the old entry
                // to go.
                TName name = nameOf(item);
                if (name != null)
                    byName.Remove(name);
            }
        }

        public override void Clear()
        {
            lock (items)
            {
                base.Clear();
                byName.Clear();
            }
        }
    }

    /// <summary>
    /// Named objects found by ID or by name.
    /// </summary>
    public class NamedList<T> : IDKeyList<int, string, T> where T : NamedObject
    {
        public NamedList()
            : base(item => item.ID, item => item.Name)
        {
        }
    }

    /// <summary>
    /// Items in the order they were added.
    /// </summary>
    public class BasicList<T> : List<T>
    {
        public BasicList()
        {
        }

        /// <summary>
        /// Items keep the order of the sequence passed in.
        /// </summary>
        public BasicList(IEnumerable<T> items)
            : base(items)
        {
        }
    }

    /// <summary>
    /// A read-only series of values.
    /// </summary>
    public class ValueList<T>
    {
        protected readonly List<T> values;

        public ValueList()
            : this(new T[0])
        {
        }

        public ValueList(IEnumerable<T> values)
        {
            // Copied, so later changes to the source sequence do not show here.
            this.values = new List<T>(values);
        }

        public int Length
        {
            get { return values.Count; }
        }

        public T this[int index]
        {
            // An index out of range throws, as List<T> does.
            get { return values[index]; }
        }

        public override string ToString()
        {
            // An empty series gives an empty string.
            return string.Join(", ", values);
        }
    }

    public class UintList : ValueList<uint>
    {
        public UintList() { }
        public UintList(IEnumerable<uint> values) : base(values) { }
    }

    public class FloatList : ValueList<float>
    {
        public FloatList() { }
        public FloatList(IEnumerable<float> values) : base(values) { }
    }

    public class StringList : ValueList<string>
    {
        public StringList() { }
        public StringList(IEnumerable<string> values) : base(values) { }
    }

    public class DateTimeList : ValueList<DateTime>
    {
        public DateTimeList() { }
        public DateTimeList(IEnumerable<DateTime> values) : base(values) { }
    }

    public class IntList : ValueList<int>
    {
        public IntList() { }
        public IntList(IEnumerable<int> values) : base(values) { }
    }
}
