/*
 * Stores typed values per long key. Each key gets one ValueC<T> holder on its first Set, and that
 * holder's ok flag marks whether a value is present. Remove and Clear reset holders but leave them
 * in the map, so reads report absence while the key stays bound to its first type.
 */
using System;
using System.Collections.Generic;

namespace pure.stateMachine.machine
{
	public class Blackboard
	{
		private Dictionary<long, ICache> _map = new Dictionary<long, ICache> ();

		public void Set<T> (long key, T val)
		{
			ICache cache;
			if (!_map.TryGetValue (key, out cache))
			{
				cache = new ValueC<T> ();
				_map.Add (key, cache);
			}
			// The holder's type is fixed by the first Set for this key, so setting a string after
			// an int under the same key throws here, even after Remove.
			if (!(cache is ValueC<T>)) 
			{
				throw new Exception (string.Format ("black board {0} must be typeof {1} ", key, typeof(T)));
			}
			((ValueC<T>)cache).value = val;
			cache.ok = true;
		}

		public bool TryGet<T> (long key, out T val)
		{
			ICache cache;
			if (!_map.TryGetValue (key, out cache) || !cache.ok)
			{
				val = default(T);
				return false;
			}
			val = ((ValueC<T>)cache).value;
			return true;
		}
		
		public T Get<T> (long key) where T : class
		{
			ICache cache;
			if (!_map.TryGetValue (key, out cache) || !cache.ok)
			{
				return null;
			}
			if (!(cache is ValueC<T>)) 
			{
				throw new Exception (string.Format ("black board [{0}] {1} is not typeof {2} ", key, cache, typeof(T)));
			}
			return ((ValueC<T>)cache).value;
		}

		public void Remove (long key)
		{
			ICache cache;
			if (_map.TryGetValue (key, out cache))
			{
				cache.Clear ();
			}
		}

		/// <summary>
		/// Clears the key only when the stored value is the same reference as val, so a different
		/// value set later stays in place.
		/// </summary>
		public void Remove<T> (long key, T val) where T : class
		{
			if (_map == null)
			{
				return;
			}
			T t;
			if (TryGet (key, out t) && t == val) 
			{
				Remove (key);
			}
		}

		public void Clear ()
		{
			if (_map == null)
			{
				return;
			}
			foreach (var c in _map.Values) 
			{
				c.Clear ();
			}
		}

		private interface ICache
		{
			void Clear ();

			bool ok { get; set; }
		}

		private class ValueC<T> : ICache
		{
			internal T value;
			private bool _ok;

			bool ICache.ok {
				get {
					return _ok;
				}
				set {
					_ok = value;
				}
			}

			void ICache.Clear ()
			{
				_ok = false;
				value = default(T);
			}
		}
	}
}
