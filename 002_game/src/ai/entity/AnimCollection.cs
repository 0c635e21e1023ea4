/*
 * Mirrors animator parameter state so that only changed values are pushed onward. Each Collection
 * maps parameter hashes to Slots and carries a frame stamp and a speed. The Update overloads copy
 * from a standard collection onto a Unity Animator, a list of IAnimatorController, or a list of
 * Action_Animation messages. They run only when the standard's frame differs from the one last
 * copied, and they send only slots that changed. A main collection is always present, and named
 * extra collections are reached by string.
 */
using System;
using System.Collections.Generic;
using pure.database.structure;
using pure.utils.animation;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.entity
{
	public class AnimCollection
	{
		/// <summary>
		/// Equality compares type and frame exactly and value within 0.00001, so values of 1.0f and
		/// 1.000005f count as the same slot.
		/// </summary>
		public struct Slot
		{
			public AnimatorControllerParameterType type;
			public float value;
			public int frame;

			public override int GetHashCode()
			{
				unchecked
				{
					var hashCode = (int) type;
					hashCode = (hashCode * 397) ^ value.GetHashCode();
					hashCode = (hashCode * 397) ^ frame;
					return hashCode;
				}
			}

			public bool Equals(Slot other)
			{
				return type == other.type && frame == other.frame && Mathf.Abs(value - other.value) < 0.00001f;
			}

			public override bool Equals(object obj)
			{
				// Goes through operator ==, so Equals(object) uses the same tolerance.
				return obj is Slot && this == (Slot) obj;
			}

			public Slot(AnimatorControllerParameterType t = AnimatorControllerParameterType.Int, float v = 0.0f, int f = 0)
			{
				type = t;
				value = v;
				frame = f;
			}

			public static bool operator ==(Slot lhs, Slot rhs)
			{
				return lhs.type == rhs.type && lhs.frame == rhs.frame && Mathf.Abs(lhs.value - rhs.value) < 0.00001f;
			}

			public static bool operator !=(Slot lhs, Slot rhs)
			{
				return !(lhs == rhs);
			}
		}

		public class Collection
		{
			public int frame = 0;
			public float speed = 1;
			/// <summary>
			/// Keyed by animator parameter hash. The string indexer hashes with
			/// Animator.StringToHash, so this["Speed"] and this[Animator.StringToHash("Speed")]
			/// reach the same slot.
			/// </summary>
			private readonly HashMap<int, Slot> _map = new HashMap<int, Slot>(16);

			public Slot this[string key]
			{
				get { return _map[Animator.StringToHash(key)]; }
				set { _map[Animator.StringToHash(key)] = value; }
			}

			public Slot this[int key]
			{
				get { return _map[key]; }
				set => _map[key] = value;
			}

			public int Count
			{
				get { return _map.Count; }
			}

			public void Get(int at, out int k, out Slot val)
			{
				_map.Get(at, out k, out val);
			}

			public void Update(Animator a, Collection standard)
			{
				if (!a || !a.isActiveAndEnabled) return;

				if (standard == null) return;
				// frame works as a change stamp. When it already equals standard.frame the whole
				// copy is skipped, so the standard must change its frame for edits to be pushed.
				if (frame == standard.frame) return;
				frame = standard.frame;

				var col = standard._map;
				for (int i = 0; i < col.Count;i ++)
				{
					col.Get(i, out var key, out var value);
					var old = _map[key];
					// Only slots that differ from the last pushed value reach the Animator, which
					// avoids repeating SetParameter for unchanged parameters.
					if (old == value) continue;

					_map[key] = value;
					a.SetParameter(key, value.type, value.value);
				}

				if (Math.Abs(standard.speed - speed) > 0.00001f)
				{
					speed = standard.speed;
					a.speed = speed;
				}
			}

			/// <summary>
			/// A shared static one-element buffer that lets a single controller go through the list
			/// overload without allocating. It is cleared after each call so no controller stays
			/// referenced.
			/// </summary>
			static readonly IAnimatorController[] h_help = new IAnimatorController[1];

			public void Update(IAnimatorController a, Collection standard)
			{
				if (a == null || !a.active) return;

				if (standard == null) return;

				h_help[0] = a;
				Update(h_help, standard);
				h_help[0] = null;
			}

			/// <summary>
			/// Unlike the Animator overload, this does not check whether the controllers are
			/// active. Each changed slot and any speed change is sent to every controller in the
			/// list.
			/// </summary>
			public void Update(IList<IAnimatorController> list, Collection standard)
			{
				if (standard == null) return;
				if (frame == standard.frame) return;
				frame = standard.frame;

				var col = standard._map;
				for (int i = 0; i < col.Count;i ++)
				{
					col.Get(i, out var key, out var value);
					var old = _map[key];
					if (old == value) continue;
					_map[key] = value;
					foreach (var ctrl in list)
					{
						ctrl.SetValue(key, value.type, value.value);
					}
				}

				if (Math.Abs(standard.speed - speed) > 0.00001f)
				{
					speed = standard.speed;
					foreach (var ctrl in list)
					{
						ctrl.speed = speed;
					}
				}
			}

			public void Update(Collection standard, List<game.ai.client.Action_Animation> list)
			{
				if (standard == null) return;

				if (frame == standard.frame) return;
				frame = standard.frame;

				var col = standard._map;
				for (int i = 0; i < col.Count ; i++)
				{
					col.Get(i, out var key, out var value);
					var old = _map[key];
					// Uses a coarser test than Slot equality and ignores frame. A slot is resent
					// only when its type changes or its value moves by at least 0.1, so 0.5 to
					// 0.58 is skipped while 0.5 to 0.7 appends an Action_Animation. Speed is not
					// sent by this overload.
					if (old.type == value.type && Mathf.Abs(old.value - value.value) < 0.1f) continue;
					_map[key] = value;
					var msg = new game.ai.client.Action_Animation()
					{
						name = key, type = (int) value.type, value = value.value,
					};
					list.Add(msg);
				}
			}

			public void Copy(Collection src)
			{
				if (src == null) return;
				_map.Copy(src._map);
			}

			//reset all without trigger slot
			public void Reset()
			{
				// Keys are collected into a pooled list first and removed afterwards, so the map
				// is not changed while it is walked by position. Trigger slots are kept.
				using (var l = new RecycleListVO<int>())
				{
					var col = l.list;
					for (var i = 0; i < _map.Count; i++)
					{
						_map.Get(i, out var key, out var val);
						if (val.type != AnimatorControllerParameterType.Trigger)
						{
							col.Add(key);
						}
					}

					foreach (var key in l.list)
					{
						_map.Remove(key);
					}
				}

				speed = 1;
				// Setting frame to -1 makes the next Update copy from any standard whose frame is
				// not -1.
				frame = -1;
			}
		}

		public Collection this[string key]
		{
			get { return _bones[key]; }
			set { _bones[key] = value; }
		}

		/// <summary>
		/// main holds the root parameter set. _bones holds further collections by name, reached
		/// through the string indexer.
		/// </summary>
		public readonly Collection main = new Collection();
		private readonly HashMap<string, Collection> _bones = new HashMap<string, Collection>();
	}
}
