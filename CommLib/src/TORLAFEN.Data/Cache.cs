/*
 * Keeps process-wide in-memory caches of entities in static generic stores. Each closed
 * Cache<TKey, T> type owns its own SafeDictionary, so items keyed by int and by string live in
 * separate stores. The non-generic Cache forwards to these stores, while ChildCache and
 * ChildCacheEx keep per-parent sorted lists inside Cache<TParentKey, SortedList<int, T>>.
 * NamedEntity and ChildEntityEx register an item in its ID cache and in its name or parent index
 * together. Compound create-if-missing steps run under the store's SyncRoot lock.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using ProtoSharp.Core;

namespace TORLAFEN.Data
{
    public class Cache
    {
        public static T Get<TKey, T>(TKey Key)
        {
            return Cache<TKey, T>.Get(Key);
        }

        public static T Get<T>(int Key)
        {
            return Get<int, T>(Key);
        }

        /// <summary>
        /// Same lookup as Get, but a null result throws; e.g. a missing Order 5 gives the message
        /// "Order #5 not found".
        /// </summary>
        public static T GetExisting<T>(int key)
        {
            T ret = Get<int, T>(key);
            if (ret == null)
                throw new NullReferenceException(string.Format("{0} #{1} not found", typeof(T).Name, key));
            return ret;
        }

        public static T Get<T>(string Key)
        {
            return Get<string, T>(Key);
        }

        public static bool Contains<T>(string Key)
        {
            return Cache<string, T>.Contains(Key);
        }

        public static void Put<TKey, T>(TKey Key, T Item)
        {
            Cache<TKey, T>.Put(Key, Item);
        }

        public static void Remove<TKey, T>(TKey key, T item)
        {
            Cache<TKey, T>.Remove(key);
        }

        /// <summary>
        /// Lists come only from the int-keyed store, so items cached only by name are not included.
        /// </summary>
        public static List<T> GetFilteredList<T>(Predicate<T> predicate)
        {
            return Cache<int, T>.GetFilteredList(predicate);
        }

        public static List<T> GetList<T>()
        {
            return Cache<int, T>.GetList();
        }

        /// <summary>
        /// Tries the name as given, then under the TORLAFEN.Data namespace, both
        /// case-insensitively, and returns null if neither resolves.
        /// </summary>
        public static Type FindType(string typeName)
        {
            Type t = Type.GetType(typeName, false, true);
            if (t == null)
                t = Type.GetType("TORLAFEN.Data." + typeName, false, true);
            return t;
        }
    }

    public class Cache<TKey, T>
    {
        /// <summary>
        /// Static field of a generic class, so one dictionary exists per TKey and T pair for the
        /// life of the process.
        /// </summary>
        static SafeDictionary<TKey, T> m_List = new SafeDictionary<TKey, T>();

        public static T Get(TKey Key)
        {
            return m_List[Key];
        }

        public static bool Contains(TKey Key)
        {
            return m_List.ContainsKey(Key);
        }

        /// <summary>
        /// Check, create and act happen under one lock: an absent key first gets newitem(Key)
        /// stored, then action runs on it. The action runs while the lock is held.
        /// </summary>
        public static void SafeAction(TKey Key, Func<TKey, T> newitem, Action<T> action)
        {
            lock (m_List.SyncRoot)
            {
                if (m_List.ContainsKey(Key))
                    action(m_List[Key]);
                else
                    action(m_List[Key] = newitem(Key));
            }
        }

        public static void Put(TKey Key, T item)
        {
            m_List[Key] = item;
        }

        public static List<T> GetList()
        {
            return m_List.CopyValues;
        }

        /// <summary>
        /// Filters under SyncRoot, so the predicate runs while the lock is held and sees a stable
        /// set of values.
        /// </summary>
        public static List<T> GetFilteredList(Predicate<T> predicate)
        {
            lock (m_List.SyncRoot)
            {
                List<T> list = new List<T>();
                foreach (T element in m_List.List.Values)
                    if (predicate(element))
                        list.Add(element);
                return list;
            }
        }

        public static void ForEach(Action<KeyValuePair<TKey, T>> action)
        {
            m_List.ForEach(action);
        }

        public static object SyncRoot
        {
            get
            {
                return m_List.SyncRoot;
            }
        }

        public static void Remove(TKey key)
        {
            m_List.Remove(key);
        }

        public static void RemoveIf(Predicate<T> pred)
        {
            m_List.RemoveAllIf(pred);
        }
    }

    public static class ChildCache<TParentKey, T>
        where T : IDEntity, IParentKey<TParentKey>
    {
        /// <summary>
        /// Stores the item in its parent's list keyed by ID; an item with the same ID replaces the
        /// earlier entry.
        /// </summary>
        public static void Put(T item)
        {
            SafeAction(item.ParentKey, delegate(SortedList<int, T> list) { list[item.ID] = item; });
        }

        /// <summary>
        /// Copies the parent's children in ascending ID order inside the lock. An unknown parent
        /// gets an empty list stored and yields an empty copy, never null.
        /// </summary>
        public static List<T> GetChildren(TParentKey key)
        {
            List<T> rlist = null;
            SafeAction(key, delegate(SortedList<int, T> list)
            {
                rlist = new List<T>(list.Values);
            });
            return rlist;
        }

        /// <summary>
        /// Routes every child operation through Cache.SafeAction, which creates the parent's
        /// SortedList on first use.
        /// </summary>
        public static void SafeAction(TParentKey Key, Action<SortedList<int, T>> action)
        {
            Cache<TParentKey, SortedList<int, T>>.SafeAction(
                Key, delegate(TParentKey parentKey) { return new SortedList<int, T>(); }, action);
        }

        public static void Remove(T item)
        {
            SafeAction(item.ParentKey, delegate(SortedList<int, T> list) { list.Remove(item.ID); });
        }

        public static void RemoveAll(TParentKey key)
        {
            Cache<TParentKey, SortedList<int, T>>.Remove(key);
        }
    }

    public static class ChildCacheEx<TParentKey, T>
        where T : IDEntityEx, IParentKey<TParentKey>
    {
        /// <summary>
        /// Same as ChildCache, but children are keyed by PrimaryKey rather than ID.
        /// </summary>
        public static void Put(T item)
        {
            SafeAction(item.ParentKey, delegate(SortedList<int, T> list) { list[item.PrimaryKey] = item; });
        }

        public static List<T> GetChildren(TParentKey key)
        {
            List<T> rlist = null;
            SafeAction(key, delegate(SortedList<int, T> list)
            {
                rlist = new List<T>(list.Values);
            });
            return rlist;
        }

        public static void SafeAction(TParentKey Key, Action<SortedList<int, T>> action)
        {
            Cache<TParentKey, SortedList<int, T>>.SafeAction(
                Key, delegate(TParentKey parentKey) { return new SortedList<int, T>(); }, action);
        }

        public static void Remove(T item)
        {
            SafeAction(item.ParentKey, delegate(SortedList<int, T> list) { list.Remove(item.PrimaryKey); });
        }

        public static void RemoveAll(TParentKey key)
        {
            Cache<TParentKey, SortedList<int, T>>.Remove(key);
        }
    }

    public abstract class NamedEntity : IDEntity
    {
        [Tag(2)]
        public string Name;

        public override string ToString()
        {
            return string.Format("{0}:{1}", ID, Name);
        }

        /// <summary>
        /// Indexes the item by ID and by Name; a second item with the same Name replaces the first
        /// in the name store.
        /// </summary>
        public static void CacheItem<T>(T item) where T : NamedEntity
        {
            IDEntity.CacheItem<T>(item);
            Cache.Put(item.Name, item);
        }

        /// <summary>
        /// Removal by Name uses the item's current Name, so it must match the name it was cached
        /// under.
        /// </summary>
        public static void DeleteItem<T>(T item) where T : NamedEntity
        {
            IDEntity.DeleteItem<T>(item);
            Cache<string, T>.Remove(item.Name);
        }

        public static void CacheList<T>(IEnumerable<T> list) where T : NamedEntity
        {
            IDEntity.CacheList<T>(list);
            if (list != null)
                foreach (T item in list)
                    Cache.Put(item.Name, item);
        }
    }

    /// <summary>
    /// Children will be indexed by the 2 part key: Parent ID and Own ID
    /// </summary>
    public abstract class ChildEntityEx<TParentKey> : IDEntityEx, IParentKey<TParentKey>
    {
        public abstract TParentKey ParentKey { get; }

        /// <summary>
        /// Registers the item in the IDEntityEx cache and in its parent's child list under
        /// ParentKey.
        /// </summary>
        public static void CacheItem<T>(T item) where T : ChildEntityEx<TParentKey>
        {
            IDEntityEx.CacheItem(item);
            ChildCacheEx<TParentKey, T>.Put(item);
        }

        public static void DeleteItem<T>(T item) where T : ChildEntityEx<TParentKey>
        {
            IDEntityEx.DeleteItem<T>(item);
            ChildCacheEx<TParentKey, T>.Remove(item);
        }

        public static void CacheList<T>(IEnumerable<T> list) where T : ChildEntityEx<TParentKey>
        {
            if (list != null)
                foreach (T item in list)
                    CacheItem(item);
        }
    }

    public abstract class IDChildEntityEx : ChildEntityEx<int> { }

    public class ExchangeInterface
    {
        [Tag(1)]
        public int ExchangeID;
        [Tag(2)]
        public ExchangeInterfaceType Type;
        [Tag(3)]
        public ExchangeInterfaceState State;
        [Tag(4)]
        public DateTime LastUpdate;
        /// <summary>
        /// The only field in this class without a Tag attribute.
        /// </summary>
        public int ProviderID;

        public Key GetKey()
        {
            return new Key(ProviderID, ExchangeID, Type);
        }

        public class Key
        {
            public readonly int ProviderID;
            public readonly int ExchangeID;
            public readonly ExchangeInterfaceType Type;

            public Key(int ProviderID, int ExchangeID, ExchangeInterfaceType Type)
            {
                this.ProviderID = ProviderID;
                this.ExchangeID = ExchangeID;
                this.Type = Type;
            }

            /// <summary>
            /// Combines the three fields; e.g. a Type hash of 2, ExchangeID 3 and ProviderID 7 give
            /// (2 + 300) * 100 + 7 = 30207. Equal keys always hash alike because Equals compares
            /// the same fields.
            /// </summary>
            public override int GetHashCode()
            {
                return ((Type.GetHashCode() + (ExchangeID * 100)) * 100) + ProviderID;
            }

            public override bool Equals(object obj)
            {
                Key k = obj as Key;
                return k != null && k.ProviderID == ProviderID && k.ExchangeID == ExchangeID && k.Type == Type;
            }
        }
    }
}
