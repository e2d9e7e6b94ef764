/*
 * Base for entities known both by an integer ID from IDEntity and by a string Key. Its helpers add
 * or remove each item under both keys, and ToString gives "ID:Key".
 */
using System.Collections.Generic;

namespace TORLAFEN.Data
{
	abstract public class NamedEntityEx: IDEntity, INameKey
	{
		public abstract string Key { get; }

		public override string ToString()
		{
			return string.Format("{0}:{1}", ID, Key);
		}

		public static void CacheItem<T>(T item) where T: NamedEntityEx
		{
			IDEntity.CacheItem(item);
			Cache.Put(item.Key, item);
		}

		/// <summary>
		/// Hides IDEntity.DeleteItem so both the ID entry and the Key entry are removed.
		/// </summary>
		public new static void DeleteItem<T>(T item) where T: NamedEntityEx
		{
			IDEntity.DeleteItem(item);
			Cache<string, T>.Remove(item.Key);
		}

		/// <summary>
		/// IDEntity.CacheList stores the ID keys, then the loop adds the string keys.
		/// </summary>
		public static void CacheList<T>(IEnumerable<T> list) where T: NamedEntityEx
		{
			IDEntity.CacheList(list);
			if (list != null)
				foreach (T item in list)
				{
					Cache.Put(item.Key, item);
				}
		}
	}

	public interface INameKey
	{
		string Key { get; }
	}
}
