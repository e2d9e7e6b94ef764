/*
 * List kept in order by its own Compare, which subclasses may override. Add, Contains and IndexOf
 * use binary search and so rely on the list staying sorted.
 */
using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN {
	public class OrderedList<T> : List<T>, IComparer<T> {

		public OrderedList() : base() {
		}

		public OrderedList( IEnumerable<T> list ) : base( list ) {
			Sort ( this );
		}

		public new int Add( T item ) {
			// E.g. in [1, 3, 5], Add(4) gets ~2 from the search, inserts at index 2 and returns 2.
			int index = BinarySearch( item, this );
			if ( index < 0 ) {
				index = ~index;
			}
			Insert( index, item );
			return( index );
		}

		public new bool Contains( T item ) {
			int index = BinarySearch( item, this );
			return( index >= 0 );
		}

		/// <summary>
		/// A missing item gives a negative value, the complement of its insertion point, not just
		/// -1.
		/// </summary>
		public new int IndexOf( T item ) {
			return( BinarySearch( item, this ) );
		}

		public void AddRange( IEnumerable<T> items ) {
			foreach ( T item in items ) {
				Add( item );
			}
		}

		public virtual int Compare ( T x, T y ) {
			return ( Comparer<T>.Default.Compare( x, y ) );
		}
	}

}
