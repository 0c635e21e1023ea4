/*
 * Keeps bundle collections left over from scenes in a set, so each one is held only once; Clear
 * unlocks every one and then empties the set.
 */
using System.Collections.Generic;
using pure.assetdb;

namespace game.mono.manager
{
    public static class SceneResidualBundles
    {
        static readonly HashSet<BundleCollection> s_residual = new HashSet<BundleCollection>();

        public static void Add(BundleCollection collection)
        {
            s_residual.Add(collection);
        }

        public static void Clear()
        {
            foreach (var collection in s_residual)
            {
                collection.Unlock();
            }
            s_residual.Clear();
        }
    }
}
