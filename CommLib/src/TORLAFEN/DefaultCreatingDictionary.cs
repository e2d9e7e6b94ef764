/*
 * Creating dictionary whose creator yields default(T) for value types, e.g. 0 for int, and new T()
 * for reference types.
 */
using System;

namespace TORLAFEN {
	public class DefaultCreatingDictionary<TKey,T> : CreatingDictionary<TKey,T> where T : new() {
		static Converter<TKey, T> creator = ( key ) => {
			if ( default(T) != null ) {
				return ( default(T) );
			}
			return new T();
		};

		public DefaultCreatingDictionary() : base ( creator ) {
		}
	}

}
