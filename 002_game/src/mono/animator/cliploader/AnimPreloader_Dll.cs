/*
 * Component that starts loading one animation clip by key into an animator through
 * AnimatorManager, using a clip pool, and remembers the keys already requested.
 */
using System.Collections.Generic;
using System.Linq;
using game.asset;
using pure.assetdb;
using pure.utils.debug;

using UnityEngine;

namespace game.mono.animator.cliploader
{
	public abstract class AnimPreloader_Dll : MonoBehaviour
    {
        public AnimClipPool_Dll pool;
        public Animator animator;

        readonly HashSet<int> _loaded = new HashSet<int>();

        public IAsyncLoader Preload(int key)
        {
            // Each missing prerequisite (pool, animator, or an AnimatorOverrideController) is
            // logged and returns null, as does a key already requested or not found in the pool.
            if (!pool)
            {
                GlobalLogger.Error($"{this} AnimClipPool lost", gameObject);
                return null;
            }

            if (!animator)
            {
                GlobalLogger.Error($"{this} Animator lost", gameObject);
                return null;
            }

			if (!(animator.runtimeAnimatorController is AnimatorOverrideController runtimeController))
            {
                var error = $"{this} Animator.runtimeController is not AnimatorOverrideController";
                GlobalLogger.Error(error, gameObject);
                return null;
            }

            if (_loaded.Contains(key))
            {
                return null;
            }

            // The key is recorded before the pool lookup, so a key absent from the pool also
            // returns null on later calls without another lookup.
            _loaded.Add(key);
            if (!pool.TryGet(key, out var info))
            {
                return null;
            }

            _loaded.Add(key);

            return AnimatorManager.Add(animator, info);
        }
    }
}
