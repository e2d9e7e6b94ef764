/*
 * Sorted list whose indexer returns default(TValue) for a missing key instead of throwing.
 */
using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN {
	public class NullSortedList<TKey, TValue> : SortedList<TKey, TValue> {

		public NullSortedList() {}
		public NullSortedList( IDictionary<TKey, TValue> dictionary ) : base( dictionary ) {}

		/// <summary>
		/// Hides the base indexer, so code that holds a plain SortedList reference still gets the
		/// throwing one.
		/// </summary>
		public new TValue this[ TKey key ] {
			get {
				TValue rv;
				if ( !TryGetValue( key, out rv ) ) {
					return( default(TValue) );
				}
				return rv;
			}
			set {
				base[key] = value;
			}
		}
	}
}
