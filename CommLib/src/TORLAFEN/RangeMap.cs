/*
 * Maps int keys to values by storing runs of consecutive keys that share a value as Range entries,
 * kept sorted by StartRange and not overlapping. Add extends, shrinks, splits or inserts runs so
 * that each key lies in at most one run, and lookups find that run by binary search through
 * IndexOf.
 */
using System;
using System.Collections.Generic;

namespace TORLAFEN {

	public class RangeMap<T> {
		class Range : IComparable<Range> {
			public int StartRange;
			public int EndRange;
			public T Value;

			public override string ToString () {
				return string.Format( "{0}-{1}, {2}", StartRange, EndRange, Value );
			}
			public int CompareTo( Range other ) {
				return StartRange.CompareTo( other.StartRange );
			}
		}

		readonly List<Range> List = new List<Range>();

		public override string ToString () {
			return string.Join( "\n", List.ConvertAll( ( x ) => x.ToString() ).ToArray() );
		}
		/// <summary>
		/// Example: with [1-5]=A, Add(3, B) cuts the run to [1-2], inserts [4-5]=A after it, then
		/// inserts [3-3]=B between the two.
		/// </summary>
		public void Add( int key, T value ) {
			int index = 0;
			if ( List.Count > 0 ) {
				index = IndexOf( key );
				if ( index >= 0 ) {
					Range range = List[index];
					if ( Equals( range.Value, value ) ) {
						return;
					}
					if ( range.StartRange == range.EndRange ) {
						range.Value = value;
						return;
					}
					if ( key == range.StartRange ) {
						range.StartRange++;
					} else if ( key == range.EndRange ) {
						range.EndRange--;
						index++;
					} else {
						int r1 = range.EndRange;
						range.EndRange = key - 1;
						Range r2 = new Range{ StartRange = key + 1, EndRange = r1, Value = range.Value };
						index++;
						List.Insert( index, r2 );
					}
				} else {
					// The key is in no run. If the run ending at key-1 or the one starting at
					// key+1 has the same value, it is extended; otherwise a single-key run is
					// inserted.
					index = ~index;
					if ( index > 0 ) {
						var range = List[index-1];
						if ( range.EndRange == key - 1 && Equals( range.Value, value ) ) {
							range.EndRange = key;
							return;
						}
					}
					if ( index < List.Count ) {
						var range = List[index];
						if ( range.StartRange == key + 1 && Equals( range.Value, value ) ) {
							range.StartRange = key;
							return;
						}
					}
				}
			}
			{
				Range range = new Range{ StartRange = key, EndRange = key, Value = value };
				List.Insert( index, range );
			}
		}

		/// <summary>
		/// Returns the index of the run holding the key, or the complement of the insertion index.
		/// E.g. with runs [1-3] and [7-9], key 2 misses the search at ~1 but lies in [1-3], so it
		/// gives 0; key 5 gives ~1.
		/// </summary>
		int IndexOf( int key ) {
			Range keyRange = new Range{ StartRange = key };
			int index = List.BinarySearch( keyRange );
			if ( index >= 0 ) {
				return( index );
			}
			index = ~index;
			if ( index > 0 ) {
				Range prevRange = List[index-1];
				if ( key <= prevRange.EndRange ) {
					return( index - 1 );
				}
			}
			return( ~index );
		}

		public bool Contains( int key ) {
			return( IndexOf( key ) >= 0 );
		}

		public T this[ int key ] {
			get {
				int index = IndexOf( key );
				if ( index < 0 ) {
					// A missing key throws; TryGet is the form that does not throw.
					throw new IndexOutOfRangeException();
				}
				return List[index].Value;
			}
			set {
				Add( key, value );
			}
		}
		public bool TryGet( int key, out T value ) {
			value = default(T);
			int index = IndexOf( key );
			if ( index < 0 ) {
				return false;
			}
			value = List[index].Value;
			return true;
		}
	}

}
