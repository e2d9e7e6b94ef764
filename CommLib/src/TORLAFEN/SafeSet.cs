/*
 * Thread-safe set built on a dictionary whose byte values are ignored; each member locks the
 * container itself. SafeSet<T> uses a plain Dictionary and adds Add and Contains as aliases for
 * Set and Has.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TORLAFEN {

	public class SafeSet<T,Container> 
	where Container : IDictionary<T,byte>,new()	// T=ItemType, byte=Any->Not used
	{
		readonly Container Data;

		public SafeSet() {
			Data = new Container();
		}

		public void Set( T item ) {
			lock( Data ) {
				Data[item] = 1;
			}
		}

		public void Remove( T item ) {
			lock( Data ) {
				Data.Remove( item );
			}
		}

		public void Clear() {
			lock( Data ) {
				Data.Clear();
			}
		}

		public bool Has ( T item ) {
			lock( Data ) {
				return( Data.ContainsKey( item ) );
			}
		}

		public int Count {
			get {
				lock( Data ) {
					return( Data.Count );
				}
			}
		}

		public void ForEach ( Action<T> action ) {
			// The action runs while the lock is held, so other threads calling into the set wait
			// until the loop ends.
			lock ( Data ) {
				foreach( T item in Data.Keys ) {
					action ( item );
				}
			}
		}
	}

	public class SafeSet<T> : SafeSet<T,Dictionary<T,byte>> {
		
		/// <summary>
		/// Returns true even when the item was already present.
		/// </summary>
		public bool Add( T item ) {
			Set( item );
			return( true );
		}
		
		public bool Contains( T item ) {
			return( Has( item ) );
		}
	}
	
	
}
