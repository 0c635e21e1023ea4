/*
 * Tracks an antihit value as a fixed base plus temporary bonuses. Each bonus carries an id and an
 * absolute expiry time, checked against the owning entity's clock. Get and Temp both prune expired
 * bonuses before summing, so reading the value is what removes stale entries.
 */
using System.Collections.Generic;
using pure.database.structure;

namespace game.ai.entity
{
	public class AntihitCollection
	{
		private struct vo
		{
			internal int aid;
			internal float value;
			internal double due;

			internal vo(int id, float v, double d)
			{
				aid = id;
				value = v;
				due = d;
			}
		}

		private readonly List<vo> _list = new List<vo>();
		private float _base;
		private readonly IModelEntity _entity;

		public AntihitCollection(IModelEntity e)
		{
			_entity = e;
		}

		/// <summary>
		/// Entries with the same id are not merged. Each is kept and summed separately until it
		/// expires or Remove drops it.
		/// </summary>
		public void Add(int id, float val, double due)
		{
			var v = new vo(id, val, due);
			_list.Add(v);
		}

		struct by_time : ArrayUtils.ICheck<vo>
		{
			internal double now;

			public bool Check(vo v)
			{
				// A bonus expires once now reaches due, so a due equal to now already counts as
				// expired.
				return now >= v.due;
			}
		}

		struct by_id : ArrayUtils.ICheck<vo>
		{
			internal int id;

			public bool Check(vo v)
			{
				return v.aid == id;
			}
		}

		/// <summary>
		/// Example: base 10, bonuses of 5 due at 3 and 2 due at 8, read at time 5. The first bonus
		/// is removed, so Get returns 12 while Temp returns 2.
		/// </summary>
		public float Get()
		{
			var ch = new by_time();
			ch.now = _entity.time.time;
			ArrayUtils.RemoveOn(_list, ch);

			var final = _base;
			for (var i = 0; i < _list.Count; i++)
			{
				final += _list[i].value;
			}

			return final;
		}

		public float Temp()
		{
			var ch = new by_time();
			ch.now = _entity.time.time;
			ArrayUtils.RemoveOn(_list, ch);

			var final = 0f;
			for (var i = 0; i < _list.Count; i++)
			{
				final += _list[i].value;
			}

			return final;
		}

		public void SetBase(float val)
		{
			_base = val;
		}

		public void Remove(int aid)
		{
			if (_list.Count == 0) return;

			var cond = new by_id() {id = aid};
			ArrayUtils.RemoveOn(_list, cond);
		}
	}
}
