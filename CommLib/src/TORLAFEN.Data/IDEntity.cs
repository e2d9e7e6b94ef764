/*
 * Base classes for server entities with an integer ID, plus static helpers that register them in
 * caches. IDEntity puts items in Cache under their ID. ChildEntity also files them in ChildCache
 * by the ParentKey each subclass defines, and IDChildEntity fixes that key to int.
 */
using System.Collections;
using System.Collections.Generic;
using Proto = ProtoSharp.Core;

namespace TORLAFEN.Data {
	public abstract class IDEntity {
		[Proto.Tag(1)]
		public int ID;
		/// <summary>
		/// Type name and ID, e.g. an Order with ID 42 prints as Order#42.
		/// </summary>
		public override string ToString() {
			return string.Format ( "{0}#{1}", GetType().Name, ID );
		}

		public static void CacheItem<T>( T item ) where T : IDEntity {
			Cache.Put( item.ID, item );
		}

		public static void DeleteItem<T>( T item ) where T : IDEntity {
			Cache<int, T>.Remove( item.ID );
		}

		/// <summary>
		/// A null list is ignored rather than throwing.
		/// </summary>
		public static void CacheList<T> ( IEnumerable<T> list ) where T : IDEntity {
			if ( list != null ) {
				foreach ( T entity in list ) {
					Cache.Put( entity.ID, entity );
				}
			}
		}
	}

	public abstract class ChildEntity<TParentKey> : IDEntity, IParentKey<TParentKey> {

        public abstract TParentKey ParentKey { get; }

        /// <summary>
        /// Registers the item in both caches; DeleteItem below takes it out of both again.
        /// </summary>
        public static void CacheItem<T> ( T item ) where T : ChildEntity<TParentKey> {
			IDEntity.CacheItem( item );
			ChildCache<TParentKey,T>.Put( item );
		}
		
		public static new void DeleteItem<T> ( T item ) where T : ChildEntity<TParentKey> {
			IDEntity.DeleteItem( item );
			ChildCache<TParentKey,T>.Remove( item );
		}

		public static new void CacheList<T> ( IEnumerable<T> list ) where T : ChildEntity<TParentKey> {
			if ( list != null ) {
				foreach ( T entity in list ) {
					CacheItem( entity );
				}
			}
		}
	}
	
	public abstract class IDChildEntity : ChildEntity<int> {
	}

	public interface IParentKey<TParentKey> {
		TParentKey ParentKey { get; }
	}
}
