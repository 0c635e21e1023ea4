/*
 * Checks that preloading by animation key resolves even when the clip's asset cannot be found.
 */
using mono.animator;
using pure.assetdb;
using UnityEngine;
using Xunit;

namespace tests.game
{
    // The attack preloader's wait: a clip the catalogue lacks ends its read (with an error).
    [Collection("UnityPlayerLoop")]
    public class AnimatorPreloadTests
    {
        [Fact]
        public void Preload_of_a_clip_missing_from_the_catalogue_is_done()
        {
            // A fresh player loop and a new current AssetDB, so nothing from earlier tests can
            // supply the clip.
            PlayerLoopStandIn.Reset();
            new AssetDB().MakeCurrent();
            var pool = new AnimClipPool { clips = new[] { new AnimClipPool.Clip { name = "attack", animKey = 7, asset = new AssetPtr { file = "Assets/Res/Anim/none.anim" } } } };
            var go = new GameObject("model");
            var preloader = go.AddComponent<AnimPreloader>();
            preloader.pool = pool;
            preloader.animator = go.AddComponent<Animator>();
            preloader.animator.runtimeAnimatorController = new AnimatorOverrideController { name = "ctrl" };
            // Key 7 matches the pool's single clip.
            var loader = preloader.Preload(7);
            // Done right after the call, without stepping the player loop.
            Assert.True(loader.isDone);
            Assert.True(loader.error);
        }
    }
}
