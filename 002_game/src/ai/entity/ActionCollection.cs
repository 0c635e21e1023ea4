/*
 * Keeps one entity's list of action sources, looked up by mode and phase, and a cache of tree
 * runners keyed by source hash. Every method locks the same private object, so reads and writes
 * from different threads see a consistent array and cache. Set installs the list and drops entries
 * with no tree source. Change replaces an entry or appends one. CacheRunner and GetCachedRunner
 * put a runner into the cache and take it back out, and RemoveCacheAt exits a cached runner and
 * discards it.
 */
using System;
using System.Collections.Generic;
using game.ai.scenetree;
using game.mono.ai;
using game.mono.data;
using pure.utils.memory;
using UnityEngine;
using Object = System.Object;

namespace game.ai.entity
{
	public class ActionCollection
	{
		/// <summary>
		/// Starts as the shared empty array, so lookups and Change work before Set is called. Each
		/// writer replaces this reference while holding the lock.
		/// </summary>
		private SourceScene[] _actions = nothing;
		private static readonly SourceScene[] nothing = new SourceScene[0];
		private readonly Object _root = new Object();
		/// <summary>
		/// Created from DictionaryPool on the first CacheRunner call and keyed by SourceScene.hash,
		/// so it stays null until a runner is cached.
		/// </summary>
		private Dictionary<int, TreeActCache> _cache;

		public void Set(SourceScene[] list)
		{
			lock (_root)
			{
				_actions = list;

				// This first pass only checks the entries. The pooled list and a new array are
				// built only when some entry lacks a tree source. For example, [a, b without tree,
				// c] becomes [a, c] with one error logged for b. When every entry is valid, the
				// caller's own array is kept.
				var allValid = true;
				for (int i = 0; i < list.Length; i++)
				{
					if (!list[i].treeSource)
					{
						allValid = false;
						break;
					}
				}

				if (allValid == false)
				{
					using (var l = new RecycleListVO<SourceScene>())
					{
						List<SourceScene> final = l.list;
						for (int i = 0; i < list.Length; i++)
						{
							var m = list[i];
							if (!m.treeSource)
							{
								Debug.LogError(string.Format("{0} lost", m));
                                continue;
                            }
							final.Add(m);
						}
						_actions = final.ToArray();
					}
				}
			}
		}

		public void Change(ActionType m, ActionPhase phase, TreeSource<SceneActRoot> action)
		{
			lock (_root)
			{
				// Only the first entry that matches both mode and phase is changed in place. With
				// no match, a new entry is appended by copying into an array one slot longer, so 3
				// entries become 4 with the new one last.
				for (var i = 0; i < _actions.Length; i++)
				{
					if (_actions[i].mode == m && _actions[i].phase == phase)
					{
						_actions[i].ChangeSource(action);
						return;
					}
				}

				// 如果不存在，直接添加状态数据
				var act = new SourceScene() {mode = m, phase = phase, source = action};
				var copy = new SourceScene[_actions.Length + 1];
				Array.Copy(_actions, copy, _actions.Length);
				copy[copy.Length - 1] = act;
				_actions = copy;
			}
		}

		internal void CacheRunner(SourceScene src, TreeActCache runner)
		{
			lock (_root)
			{
				if (_cache == null) _cache = DictionaryPool<int, TreeActCache>.Get();
				if (_cache.ContainsKey(src.hash))
				{
					_cache[src.hash] = runner;
				}
				else
				{
					_cache.Add(src.hash, runner);
				}
			}

		}

		/// <summary>
		/// Takes the runner out of the cache: a hit removes it, so a second call for the same hash
		/// returns null until CacheRunner stores one again.
		/// </summary>
		internal TreeActCache GetCachedRunner(SourceScene src)
		{
			lock (_root)
			{
				TreeActCache rst = null;

				if (_cache != null && _cache.TryGetValue(src.hash, out rst))
				{
					_cache.Remove(src.hash);
				}

				return rst;
			}
		}


		public void RemoveCacheAt(ActionType m, ActionPhase phase)
		{
			lock (_root)
			{
				if (_cache == null) return;

				// Monitor locks are reentrant, so calling TryGet here while already holding _root
				// does not block. The runner is exited before it is removed. Nothing happens when
				// no entry matches or no runner is cached for its hash.
				if (TryGet(m, phase, out var src) && _cache.TryGetValue(src.hash, out var runner))
				{
					runner.Exit();
					_cache.Remove(src.hash);
				}
			}
		}

		/// <summary>
		/// Returns the first match only; later entries with the same mode and phase are never
		/// reached. act is null when nothing matches.
		/// </summary>
		public bool TryGet(ActionType m, ActionPhase phase, out SourceScene act)
		{
			lock (_root)
			{
				for (int i = 0; i < _actions.Length; i++)
				{
					if (_actions[i].mode == m && _actions[i].phase == phase)
					{
						act = _actions[i];
						return true;
					}
				}

				act = null;
				return false;
			}
		}

		public bool TryGet(ActionType m, out SourceScene act)
		{
			return TryGet(m, ActionPhase.Normal, out act);
		}
	}
}
