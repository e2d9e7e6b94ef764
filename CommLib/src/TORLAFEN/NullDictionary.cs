/*
 * Dictionary whose indexer returns default(T) for a missing key; the hiding applies only through a
 * NullDictionary-typed reference.
 */
using System;
using System.Collections.Generic;

namespace TORLAFEN {
	public class NullDictionary<TKey, T> : Dictionary<TKey,T> {
		public new T this[ TKey key ] {
			get {
				T rv;
				if ( !TryGetValue( key, out rv ) ) {
					return( default(T) );
				}
				return rv;
			}
			set {
				base[key] = value;
			}
		}

		/// <summary>
		/// Returns the first match in enumeration order, or default(T) if nothing matches.
		/// </summary>
		public T FindFirst( Predicate<T> pred ) {
			foreach ( T item in Values ) {
				if ( pred( item ) ) return( item );
			}
			return( default(T) );
		}
	}

}
