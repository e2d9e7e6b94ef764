/*
 * Base for entities identified by an integer PrimaryKey, with static helpers that add or remove
 * items in the int-keyed cache; ToString gives e.g. "Margin#7".
 */
using System.Collections.Generic;

namespace TORLAFEN.Data
{
	abstract public class IDEntityEx
	{
		public abstract int PrimaryKey { get; }

		public override string ToString()
		{
			return string.Format("{0}#{1}", GetType().Name, PrimaryKey);
		}

		public static void CacheItem<T>(T item) where T: IDEntityEx
		{
			Cache.Put(item.PrimaryKey, item);
		}

		public static void DeleteItem<T>(T item) where T: IDEntityEx
		{
			Cache<int, T>.Remove(item.PrimaryKey);
		}

		/// <summary>
		/// A null list is ignored.
		/// </summary>
		public static void CacheList<T>(IEnumerable<T> list) where T : IDEntityEx
		{
			if (list != null)
				foreach (T item in list)
				{
					CacheItem(item);
				}
		}
	}
}
