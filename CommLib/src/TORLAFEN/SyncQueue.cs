/*
 * Blocking queue: Enqueue adds an item under SyncRoot and signals an AutoResetEvent, and Dequeue
 * waits up to a timeout for that signal before taking one item. CounterIn and CounterOut count the
 * items in and out until ClearStats resets them.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace TORLAFEN {
	
	public class SyncQueue<T> {
		public int CounterIn { get; protected set; }
        public int CounterOut { get; protected set; }
		protected Queue<T> m_Queue = new Queue<T>(1000);
		
		public SyncQueue() : base() {
		}
		
		protected object SyncRoot = new object();
		
		protected AutoResetEvent ev = new AutoResetEvent( false );
		
		public int Enqueue( T item ) {
			lock( SyncRoot ) {
				m_Queue.Enqueue( item );
				ev.Set();
				++CounterIn;
				return( m_Queue.Count );
			}
		}
		
		public T Dequeue( int TimeoutMs ) {
			// On timeout, or if the queue is empty by the time the lock is taken, default(T) is
			// returned.
			if ( ev.WaitOne( TimeoutMs, false ) ) {
				return( DequeueNoWait() );
			}
			return default(T);
		}

		public T DequeueNoWait() {
			lock( SyncRoot ) {
				T rv;
				if ( m_Queue.Count > 0 ) {
					rv = m_Queue.Dequeue();
                    ++CounterOut;
				} else {
					rv = default(T);
				}
				// An AutoResetEvent releases one waiter and then resets, so two quick enqueues
				// leave only one signal. Signalling again while items remain lets the next waiter
				// proceed.
				if ( m_Queue.Count > 0 ) {
					ev.Set();
				}
				return( rv );
			}
		}
		
		public int Count {
			get {
				return( m_Queue.Count );
			}
		}

        public void Clear()
        {
            lock (SyncRoot)
            {
                m_Queue.Clear();
            }
        }

        public string GetStats() {
			return( string.Format( "Queue {0}/{1}", CounterIn, CounterOut ) );
		}
        public void ClearStats() {
			lock( SyncRoot ) {
				CounterIn = 0;
                CounterOut = 0;
			}
		}
	}
}
