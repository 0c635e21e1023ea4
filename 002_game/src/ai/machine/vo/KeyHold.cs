/*
 * Per-slot hold durations kept in a pooled map, plus a static check of whether an entity is
 * currently holding fire on a given slot. The map goes back to the pool once, through Dispose or
 * the finalizer.
 */
using game.ai.entity;
using pure.database.structure;
using pure.utils.mathTools;
using System;

namespace game.ai.machine.vo {

	public class KeyHold : IDisposable {
		private HashMap<int, float> _cache = HashMap<int, float>.Get();
		bool _disposed;

		public static bool IsHold(IModelEntity host, int slot) {
			var t = host.entityType;
			// Only host or player entities that are alive and not in chaos can hold, and the hold
			// matches when the current fire operation uses this slot.
			if ((t & (EntityType.Host | EntityType.Player)) == 0) {
				return false;
			}

			if (host.mode == game.mono.data.ActionMode.Dead) return false;
			if ((host.buffMode & game.mono.data.BuffControlMode.Chaos) != 0) {
				return false;
			}

			OperationVO vo;
			if (!host.operation.TryGet(OperationCode.Fire, out vo)) return false;
			return vo.slot == slot;
		}

		public void Add(int slot, float duration) {
			// A repeated slot overwrites its duration.
			_cache[slot] = duration;
		}

		public bool TryGet(int slot, out float duration) {
			return _cache.TryGet(slot, out duration);
		}

		public void Copy(KeyHold src) {
			_cache.Copy(src._cache);
		}

		private void do_dispose() {
			// The flag keeps the map from being returned to the pool twice.
			if (_disposed) return;
			_disposed = true;
			if (_cache != null) {
				HashMap<int, float>.Back(_cache);
				_cache = null;
			}
		}

		~KeyHold() {
			do_dispose();
		}

		public void Dispose() {
			do_dispose();
			GC.SuppressFinalize(this);
		}
	}
}
