/*
 * Thread-safe sorted map: reads go straight to the inner m_List, which is handed the creator, and
 * writes go through the base indexer, all under SyncRoot.
 */
using System;

namespace TORLAFEN {
	public class CreatingSafeSortedList< TKey, TValue > : SafeDictionary<TKey,TValue,CreatingSortedList<TKey,TValue> > {
		public CreatingSafeSortedList( Converter<TKey, TValue> creator ) {
			m_List.m_Creator = creator;
		}
		public new TValue this[ TKey key ] {
			get {
				lock( SyncRoot ) {
					return m_List[key];
				}
			}
			set {
				lock( SyncRoot ) {
					base[key] = value;
				}
			}
		}

		public bool TryGetValue( TKey key, out TValue value ) {
			lock( SyncRoot ) {
				return m_List.TryGetValue( key, out value );
			}
		}
		
		/// <summary>
		/// The action runs while SyncRoot is held, so it is serialized with the other locked calls.
		/// </summary>
		public void Execute( TKey key, Action<TValue> action ) {
			lock( SyncRoot ) {
				action( this[key] );
			}
		}
	}
}
