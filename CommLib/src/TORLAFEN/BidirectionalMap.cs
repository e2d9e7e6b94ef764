/*
 * One-to-one map between keys and values, kept in two dictionaries: Direct maps each key to its
 * value and Back maps each value to its key. Each member that touches them locks SyncRoot. Every
 * write goes through the indexer setter, which drops any earlier pairing of either the key or the
 * value, so that the two dictionaries stay mirror images. Keys, Values and enumeration return
 * copies taken under the lock.
 */
using System.Collections;
using System.Collections.Generic;


namespace TORLAFEN {

	public class BidirectionalMap<TKey,TValue> : IDictionary<TKey, TValue> {
		/// <summary>
		/// Exposed so that callers can hold the same lock across several calls.
		/// </summary>
		public object SyncRoot {
			get {
				return( _SyncRoot );
			}
		}

		readonly Dictionary<TKey,TValue> Direct = new Dictionary<TKey, TValue>();
		readonly Dictionary<TValue,TKey> Back = new Dictionary<TValue, TKey>();

		public new TValue this[ TKey key ] {
			// A missing key yields default(TValue) instead of throwing.
			get {
				lock ( SyncRoot ) {
					TValue value;
					if ( Direct.TryGetValue( key, out value ) ) {
						return( value );
					}
					return( default( TValue ) );
				}
			}
			// Example: with 1→a and 2→b, setting this[1] = b removes Back[a], then removes
			// Direct[2], which leaves only 1→b.
			set {
				lock ( SyncRoot ) {
					TValue oldValue;
					if ( Direct.TryGetValue( key, out oldValue ) ) {
						Back.Remove( oldValue );
					}
					TKey oldKey;
					if ( Back.TryGetValue( value, out oldKey ) ) {
						Direct.Remove( oldKey );
					}
					Direct[key] = value;
					Back[value] = key;
				}
			}
		}

		public TKey GetBack( TValue value ) {
			lock ( SyncRoot ) {
				TKey key;
				if ( Back.TryGetValue( value, out key ) ) {
					return key;
				}
				return default( TKey );
			}
		}

		/// <summary>
		/// Adds the pair only if neither the key nor the value is present yet. Otherwise it returns
		/// the conflicting pair that already exists, checking the key first. On success it returns
		/// a default pair.
		/// </summary>
		public KeyValuePair<TKey,TValue> TryAdd( TKey key, TValue value ) {
			lock ( SyncRoot ) {
				TValue oldValue;
				if ( Direct.TryGetValue( key, out oldValue ) ) {
					return new KeyValuePair<TKey, TValue>( key, oldValue );
				}
				TKey oldKey;
				if ( Back.TryGetValue( value, out oldKey ) ) {
					return new KeyValuePair<TKey, TValue>( oldKey, value );
				}
				this[key] = value;
				return default(KeyValuePair<TKey, TValue>);
			}
		}

		public bool ContainsValue( TValue value ) {
			lock ( SyncRoot ) {
				return( Back.ContainsKey( value ) );
			}
		}

		/// <summary>
		/// Unlike Dictionary.Add, this never throws on a duplicate key; it replaces the pairing
		/// instead.
		/// </summary>
		public void Add( TKey key, TValue value ) {
			this[key] = value;
		}

		public bool ContainsKey( TKey key ) {
			lock ( SyncRoot ) {
				return( Direct.ContainsKey( key ) );
			}
		}

		public ICollection<TKey> Keys {
			get {
				ICollection<TKey> result;
				lock ( SyncRoot ) {
					result = new List<TKey>( Direct.Keys );
				}
				return result;
			}
		}

		/// <summary>
		/// The value is looked up first because it is needed to find and drop the entry in Back.
		/// </summary>
		public bool Remove( TKey key ) {
			lock ( SyncRoot ) {
				TValue value;
				if ( Direct.TryGetValue( key, out value ) ) {
					Back.Remove( value );
				}
				return Direct.Remove( key );
			}
		}

		public bool TryGetValue( TKey key, out TValue value ) {
			lock ( SyncRoot ) {
				return Direct.TryGetValue( key, out value );
			}
		}

		public ICollection<TValue> Values {
			get {
				ICollection<TValue> result;
				lock ( SyncRoot ) {
					result = new List<TValue>( Direct.Values );
				}
				return result;
			}
		}

		public void Add( KeyValuePair<TKey, TValue> item ) {
			this[item.Key] = item.Value;
		}

		public bool Contains( KeyValuePair<TKey, TValue> item ) {
			TValue value;
			return TryGetValue( item.Key, out value ) && Equals( value, item.Value );
		}

		public void Clear() {
			lock ( SyncRoot ) {
				Direct.Clear();
				Back.Clear();
			}
		}

		public void CopyTo( KeyValuePair<TKey, TValue>[] array, int arrayIndex ) {
			lock ( SyncRoot ) {
				foreach ( var key in Direct.Keys ) {
					array[arrayIndex++] = new KeyValuePair<TKey, TValue>( key, Direct[key] );
				}
			}
		}

		public int Count {
			get {
				lock ( SyncRoot ) {
					return Direct.Count;
				}
			}
		}

		public bool IsReadOnly {
			get {
				return false;
			}
		}

		/// <summary>
		/// Contains and Remove lock SyncRoot again. Monitor locks are re-entrant, so this nesting
		/// does not deadlock, and holding the outer lock keeps the check and the removal together.
		/// </summary>
		public bool Remove( KeyValuePair<TKey, TValue> item ) {
			lock ( SyncRoot ) {
				return Contains( item ) && Remove( item.Key );
			}
		}

		/// <summary>
		/// Enumerates a snapshot, so later changes do not affect it and no lock is held while the
		/// caller iterates.
		/// </summary>
		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() {
			List<KeyValuePair<TKey, TValue>> items;
			lock ( SyncRoot ) {
				items = new List<KeyValuePair<TKey, TValue>>( Direct );
			}
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		object _SyncRoot = new object();
	}

}
