/*
 * Wraps queue, list and dictionary types so that their operations run under the instance's own
 * SyncRoot lock. Callers can lock SyncRoot themselves to make several calls atomic, since Monitor
 * locks are re-entrant. SafeDictionary is generic over its backing container, so SafeSortedList
 * and CreatingSafeDictionary reuse its locked operations with SortedList and CreatingDictionary.
 * The Creating* collections build and store a value when a missing key is read through their
 * indexer, while DummyDictionary returns a shared placeholder instead. Snapshot members copy under
 * the lock; Locked* enumerators keep the lock for the whole enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TORLAFEN
{
  public class SafeQueue<T>
  {
    Queue<T> m_Queue = new Queue<T>();
    object _SyncRoot = new object();

    /// <summary>
    /// Exposed so callers can lock around several calls, such as checking Count and then calling
    /// Dequeue, without another thread interleaving.
    /// </summary>
    public object SyncRoot
    {
      get { return _SyncRoot; }
    }

    public int Count
    {
      get
      {
        lock (SyncRoot)
        {
          return m_Queue.Count;
        }
      }
    }

    public void Enqueue(T item)
    {
      lock (SyncRoot)
      {
        m_Queue.Enqueue(item);
      }
    }

    public T Dequeue()
    {
      lock (SyncRoot)
      {
        // Throws InvalidOperationException on an empty queue; DequeueOrNull returns default
        // instead.
        return m_Queue.Dequeue();
      }
    }

    public T DequeueOrNull()
    {
      lock (SyncRoot)
      {
        if (m_Queue.Count > 0)
        {
          return m_Queue.Dequeue();
        }
        return default(T);
      }
    }

    public void Clear()
    {
      lock (SyncRoot)
      {
        m_Queue.Clear();
      }
    }

    public List<T> ClearValues()
    {
      lock (SyncRoot)
      {
        List<T> list = new List<T>(m_Queue);
        m_Queue.Clear();
        return list;
      }
    }

    public void DequeueForEach(Action<T> action)
    {
      lock (SyncRoot)
      {
        // The action runs while the lock is held, so Enqueue from other threads waits until the
        // queue is drained. An exception from the action stops the loop and leaves the remaining
        // items queued.
        while (m_Queue.Count > 0)
        {
          action(m_Queue.Dequeue());
        }
      }
    }
  }

  public class SafeList<T>
  {
    protected List<T> m_List;
    object _SyncRoot = new object();

    public object SyncRoot { get { return _SyncRoot; } }

    public SafeList()
    {
      m_List = new List<T>();
    }

    public SafeList(IEnumerable<T> list)
    {
      m_List = new List<T>(list);
    }

    public int Count
    {
      get
      {
        lock (SyncRoot)
        {
          return m_List.Count;
        }
      }
    }

    /// <summary>
    /// Returns the count after adding.
    /// </summary>
    public int Add(T item)
    {
      lock (SyncRoot)
      {
        m_List.Add(item);
        return m_List.Count;
      }
    }

    public int Remove(T item)
    {
      lock (SyncRoot)
      {
        m_List.Remove(item);
        return m_List.Count;
      }
    }

    /// <summary>
    /// Swaps in a fresh list and returns the old instance itself, uncopied. ClearValues instead
    /// returns a copy and empties the same list.
    /// </summary>
    public List<T> Clear()
    {
      lock (SyncRoot)
      {
        var l = m_List;
        m_List = new List<T>();
        return l;
      }
    }

    public void ForEach(Action<T> action)
    {
      lock (SyncRoot)
      {
        m_List.ForEach(action);
      }
    }

    public void RemoveIf(Predicate<T> predicate)
    {
      lock (SyncRoot)
      {
        m_List.RemoveAll(predicate);
      }
    }

    public IEnumerable<T> ExtractIf(Predicate<T> pred)
    {
      var list = new List<T>(m_List.Count);
      lock (SyncRoot)
      {
        // Walks backwards so RemoveAt does not shift unvisited items, and the Reverse below
        // restores the original order. For example, [1,2,3,4] with an even test collects 4,2 and
        // returns 2,4.
        for(int i=m_List.Count-1; i>=0; --i)
        {
          var item = m_List[i];
          if (pred(item))
          {
            m_List.RemoveAt(i);
            list.Add(item);
          }
        }
      }
      list.Reverse();
      return list;
    }

    public IEnumerable<T> ClearValues()
    {
      lock (SyncRoot)
      {
        var list = new List<T>(m_List);
        m_List.Clear();
        return list;
      }
    }

    public int FindIndex(Predicate<T> pred)
    {
      lock (SyncRoot)
      {
        return m_List.FindIndex(pred);
      }
    }

    public T Find(Predicate<T> pred)
    {
      lock (SyncRoot)
      {
        return m_List.Find(pred);
      }
    }

    public void RemoveAt(int ind)
    {
      lock (SyncRoot)
      {
        m_List.RemoveAt(ind);
      }
    }

    public bool Any(Predicate<T> pred)
    {
      lock (SyncRoot)
      {
        return m_List.Exists(pred);
      }
    }

    public T this[int index]
    {
      get
      {
        lock (SyncRoot)
        {
          return m_List[index];
        }
      }
      set
      {
        lock (SyncRoot)
        {
          m_List[index] = value;
        }
      }
    }

    public List<T> ToList()
    {
      lock (SyncRoot)
      {
        return new List<T>(m_List);
      }
    }

    public bool Contains(T item)
    {
      lock (SyncRoot)
      {
        return m_List.Contains(item);
      }
    }
  }

  public class SafeDictionary<TKey, TValue, Container>
    where Container : IDictionary<TKey, TValue>, new()
  {
    object _SyncRoot = new object();
    protected Container m_List = new Container();

    public object SyncRoot { get { return _SyncRoot; } }
    public Container List { get { return m_List; } }
    public int Count { get { return m_List.Count; } }

    public TValue this[TKey key]
    {
      // A missing key yields default(TValue) instead of throwing. This goes through the
      // container's TryGetValue, so it does not create values even for a CreatingDictionary.
      get
      {
        TValue value = default(TValue);
        lock (SyncRoot)
        {
          m_List.TryGetValue(key, out value);
        }
        return value;
      }
      set
      {
        lock (SyncRoot)
        {
          m_List[key] = value;
        }
      }
    }

    public void Add(TKey key, TValue value)
    {
      lock (SyncRoot)
      {
        m_List.Add(key, value);
      }
    }
    /// <summary>
    /// When the key is present, returns its value and leaves it unchanged. Otherwise adds the pair
    /// and returns default, so a default result cannot tell "added" from "present with a default
    /// value".
    /// </summary>
    public TValue TryAdd(TKey key, TValue value)
    {
      lock (SyncRoot)
      {
        if (m_List.ContainsKey(key))
        {
          return m_List[key];
        }
        m_List.Add(key, value);
        return default(TValue);
      }
    }

    /// <summary>
    /// Returns notfound when the key is absent; a present key is removed only if pred holds for its
    /// value.
    /// </summary>
    public bool RemoveIf(TKey key, Predicate<TValue> pred, bool notfound)
    {
      lock (SyncRoot)
      {
        if (m_List.ContainsKey(key))
        {
          if (pred(m_List[key]))
          {
            m_List.Remove(key);
            return true;
          }
          return false;
        }
        return notfound;
      }
    }

    public bool RemoveAllIf(Predicate<TValue> pred)
    {
      lock (SyncRoot)
      {
        // Keys are collected first because removing inside the foreach would invalidate the
        // enumerator.
        List<TKey> li = new List<TKey>();
        foreach (KeyValuePair<TKey, TValue> ite in m_List)
        {
          if (pred(ite.Value))
          {
            li.Add(ite.Key);
          }
        }
        foreach (TKey key in li)
        {
          m_List.Remove(key);
        }
        return li.Count > 0;
      }
    }

    public bool ContainsKey(TKey key)
    {
      lock (SyncRoot)
      {
        return m_List.ContainsKey(key);
      }
    }

    public void Clear()
    {
      lock (SyncRoot)
      {
        m_List.Clear();
      }
    }

    public bool Remove(TKey key)
    {
      lock (SyncRoot)
      {
        return m_List.Remove(key);
      }
    }

    public TValue Extract(TKey key)
    {
      return Extract(key, default(TValue));
    }

    public TValue Extract(TKey key, TValue notfound)
    {
      var ret = notfound;
      lock (SyncRoot)
      {
        if (m_List.ContainsKey(key))
        {
          ret = m_List[key];
          m_List.Remove(key);
        }
      }
      return ret;
    }

    /// <summary>
    /// The collecting predicate runs inside RemoveAllIf's lock, so results hold exactly the removed
    /// values.
    /// </summary>
    public IEnumerable<TValue> ExtractIf(Predicate<TValue> pred)
    {
      var results = new List<TValue>();
      RemoveAllIf((TValue x) =>
        {
          if (pred(x))
          {
            results.Add(x);
            return true;
          }
          return false;
        });
      return results;
    }

    public bool ReplaceIf(TKey key, Predicate<TValue> pred, TValue newvalue, bool notfound)
    {
      lock (SyncRoot)
      {
        // For an absent key notfound decides, and when it is true newvalue is inserted.
        if (m_List.ContainsKey(key) ? pred(m_List[key]) : notfound)
        {
          m_List[key] = newvalue;
          return true;
        }
        else
        {
          return false;
        }
      }
    }

    public List<TValue> CopyValues
    {
      get
      {
        lock (SyncRoot)
        {
          return new List<TValue>(m_List.Values);
        }
      }
    }

    /// <summary>
    /// SyncValues must be enumerated in lock block
    /// </summary>
    public ICollection<TValue> SyncValues
    {
      get
      {
        return m_List.Values;
      }
    }

    /// <summary>
    /// The iterator takes the lock at the first MoveNext and releases it when enumeration ends or
    /// the enumerator is disposed. Other threads block on SyncRoot in between.
    /// </summary>
    public IEnumerable<TKey> LockedKeys
    {
      get
      {
        lock (SyncRoot)
        {
          foreach (var ite in m_List.Keys)
          {
            yield return ite;
          }
        }
      }
    }

    public IEnumerable<TValue> LockedValues
    {
      get
      {
        lock (SyncRoot)
        {
          foreach (var ite in m_List.Values)
          {
            yield return ite;
          }
        }
      }
    }

    public IEnumerable<KeyValuePair<TKey, TValue>> LockedDictionary
    {
      get
      {
        lock (SyncRoot)
        {
          foreach (var ite in m_List)
          {
            yield return ite;
          }
        }
      }
    }

    public List<TValue> ClearValues()
    {
      lock (SyncRoot)
      {
        List<TValue> list = new List<TValue>(m_List.Values);
        m_List.Clear();
        return list;
      }
    }

    public Dictionary<TKey, TValue> ClearDictionary()
    {
      lock (SyncRoot)
      {
        Dictionary<TKey, TValue> dict = new Dictionary<TKey, TValue>(m_List);
        m_List.Clear();
        return dict;
      }
    }

    public List<TKey> Keys
    {
      get
      {
        lock (SyncRoot)
        {
          return new List<TKey>(m_List.Keys);
        }
      }
    }

    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      lock (SyncRoot)
      {
        foreach (var ite in m_List)
        {
          sb.AppendFormat("{0}:{1}\n", ite.Key, ite.Value);
        }
      }
      return sb.ToString();
    }

    public void ForEach(Action<KeyValuePair<TKey, TValue>> action)
    {
      lock (SyncRoot)
      {
        foreach (var ite in m_List)action(ite);
      }
    }

    /// <summary>
    /// this binds to this class's indexer, so a missing key passes default(TValue) to the action.
    /// </summary>
    public void Execute(TKey key, Action<TValue> action)
    {
      lock (SyncRoot)
      {
        action(this[key]);
      }
    }
  }

  public class SafeDictionary<TKey, TValue> : SafeDictionary<TKey, TValue, Dictionary<TKey, TValue>>
  { }

  public class SafeSortedList<TKey, TValue> : SafeDictionary<TKey, TValue, SortedList<TKey, TValue>>
  {
    public TValue Last
    {
      get
      {
        lock (SyncRoot)
        {
          if (m_List.Count > 0)
          {
            // SortedList keeps values in key order, so the last value belongs to the greatest key.
            return m_List.Values[m_List.Count - 1];
          }
          return default(TValue);
        }
      }
    }

    /// <summary>
    /// Returns the value under the greatest key strictly less than key, scanning down from the
    /// largest. With keys 10,20,30, Pred(25) gives 20's value and Pred(10) gives default.
    /// </summary>
    public TValue Pred(TKey key)
    {
      lock (SyncRoot)
      {
        for(int i=m_List.Count-1; i>=0; --i)
        {
          if (m_List.Comparer.Compare(m_List.Keys[i], key) < 0) return m_List.Values[i];
        }
      }
      return default(TValue);
    }

    public bool TryGetValue(TKey key, out TValue val)
    {
      lock (SyncRoot)
      {
        return m_List.TryGetValue(key, out val);
      }
    }

    public void ForEachValue(Action<TValue> action)
    {
      lock (SyncRoot)
      {
        foreach (var ite in m_List.Values)
        {
          action(ite);
        }
      }
    }

    /// <summary>
    /// Visits pairs in descending key order under the lock.
    /// </summary>
    public void ForEachReversed(Action<KeyValuePair<TKey, TValue>> action)
    {
      lock (SyncRoot)
      {
        for (int i = m_List.Keys.Count - 1; i >= 0; --i)
        {
          action(new KeyValuePair<TKey, TValue>(m_List.Keys[i], m_List.Values[i]));
        }
      }
    }
  }

  public class CreatingSafeDictionary<TKey, TValue> : SafeDictionary<TKey, TValue, CreatingDictionary<TKey, TValue>>
  {
    /// <summary>
    /// The container already exists from the field initializer; the creator is set here before any
    /// lookup can run.
    /// </summary>
    public CreatingSafeDictionary(Converter<TKey, TValue> creator)
    {
      this.m_List.m_Creator = creator;
    }

    /// <summary>
    /// Hides the base indexer, so reads create missing entries through CreatingDictionary's indexer
    /// inside the lock.
    /// </summary>
    public new TValue this[TKey key]
    {
      get
      {
        lock (SyncRoot)
        {
          return m_List[key];
        }
      }
      set
      {
        lock (SyncRoot)
        {
          base[key] = value;
        }
      }
    }

    /// <summary>
    /// Redeclared because the base Execute calls the base indexer, which would pass default for a
    /// missing key; this one creates and stores the value.
    /// </summary>
    public void Execute(TKey key, Action<TValue> action)
    {
      lock (SyncRoot)
      {
        action(this[key]);
      }
    }
  }

  public class SafeDefaultDictionary<TKey, T> : CreatingSafeDictionary<TKey, T>
    where T : new()
  {
    public SafeDefaultDictionary()
      : base(Create)
    {
    }

    /// <summary>
    /// Value types get default, and reference types get a new instance for each missing key.
    /// </summary>
    private static T Create(TKey key)
    {
      if (typeof(T).IsValueType)
      {
        return default(T);
      }
      return new T();
    }
  }

  public class CreatingSortedList<TKey, T> : SortedList<TKey, T>
  {
    /// <summary>
    /// Left null by the parameterless constructor; a missing-key read then invokes a null delegate
    /// and throws NullReferenceException.
    /// </summary>
    public Converter<TKey, T> m_Creator;

    public CreatingSortedList()
    { }

    public CreatingSortedList(IDictionary<TKey, T> other, Converter<TKey, T> creator) : base(other)
    {
      m_Creator = creator;
    }

    public CreatingSortedList(Converter<TKey, T> creator)
    {
      m_Creator = creator;
    }

    /// <summary>
    /// This indexer replaces SortedList's only when accessed through this type. Through a
    /// base-class or IDictionary reference, a missing key throws KeyNotFoundException.
    /// </summary>
    public new T this[TKey key]
    {
      get
      {
        T value;
        if (!TryGetValue(key, out value))
        {
          this[key] = value = m_Creator(key);
        }
        return value;
      }
      set
      {
        base[key] = value;
      }
    }
  }

  public class DefaultCreatingSortedList<TKey, T> : CreatingSortedList<TKey, T>
    where T : new()
  {
    /// <summary>
    /// Supplies the same creator rule as SafeDefaultDictionary: default for value types, new T()
    /// otherwise.
    /// </summary>
    public DefaultCreatingSortedList()
      : base((TKey key) =>
      {
        if (typeof(T).IsValueType)
        {
          return default(T);
        }
        return new T();
      })
    { }

    public DefaultCreatingSortedList(IDictionary<TKey, T> other)
      : base(other, (TKey key) =>
      {
        if (typeof(T).IsValueType)
        {
          return default(T);
        }
        return new T();
      })
    { }
  }

  public class CreatingDictionary<TKey, T> : Dictionary<TKey, T>
  {
    public Converter<TKey, T> m_Creator;

    public CreatingDictionary()
    { }

    public CreatingDictionary(Converter<TKey, T> creator)
    {
      m_Creator = creator;
    }

    /// <summary>
    /// This indexer replaces Dictionary's only when accessed through this type. Through a
    /// base-class or IDictionary reference, a missing key throws KeyNotFoundException.
    /// </summary>
    public new T this[TKey key]
    {
      get
      {
        T value;
        if (!TryGetValue(key, out value))
        {
          this[key] = value = m_Creator(key);
        }
        return value;
      }
      set
      {
        base[key] = value;
      }
    }
  }

  public class DummyDictionary<TKey, T> : Dictionary<TKey, T>
    where T : new()
  {
    /// <summary>
    /// One instance for each closed generic type, shared by all DummyDictionary instances of that
    /// type.
    /// </summary>
    static T dummy = new T();

    public DummyDictionary()
    { }

    public new T this[TKey key]
    {
      get
      {
        T value;
        if (!TryGetValue(key, out value))
        {
          // The placeholder is returned but not stored, so ContainsKey stays false. For reference
          // types, changes made to it are seen by every later miss.
          value = dummy;
        }
        return value;
      }
      set
      {
        base[key] = value;
      }
    }

    /// <summary>
    /// Unlike the indexer, stores a fresh instance for a missing key and returns it.
    /// </summary>
    protected T Get(TKey key)
    {
      T value;
      if (!TryGetValue(key, out value))
      {
        base[key] = value = new T();
      }
      return value;
    }
  }
}
