/*
 * Exercises DynAtlas and DynImage. One test inserts the same sprite before and after switching the
 * atlas off and on, and expects the same handle both times. The other parents a DynImage under an
 * atlas and steps PlayerLoopStandIn twice, so the image gets an override sprite distinct from its
 * sprite. It then clears the sprite and expects the override to go with it.
 */
using mono.ui.dynamic;
using UnityEngine;
using Xunit;

namespace tests.pure
{
    [Collection("UnityPlayerLoop")]
    public class DynAtlasTests
    {
        static Sprite sprite()
        {
            return Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero, 100, 0, SpriteMeshType.Tight, Vector4.zero);
        }

        [Fact]
        public void HeldPointerIsKeptAcrossDisable()
        {
            PlayerLoopStandIn.Reset();
            // Each test first resets PlayerLoopStandIn, so objects and frames from earlier tests
            // do not leak into this one.
            var atlas = new GameObject("atlas", typeof(RectTransform)).AddComponent<DynAtlas>();
            var spr = sprite();
            var held = atlas.Insert(spr);
            atlas.enabled = false;
            atlas.enabled = true;
            Assert.Same(held, atlas.Insert(spr));
        }

        [Fact]
        public void ClearedSpriteDropsPackedCopy()
        {
            PlayerLoopStandIn.Reset();
            var atlas = new GameObject("atlas", typeof(RectTransform)).AddComponent<DynAtlas>();
            var image = new GameObject("image", typeof(RectTransform)).AddComponent<DynImage>();
            image.transform.SetParent(atlas.transform, false);
            image.sprite = sprite();
            // The override is only checked after two frames; the assert below relies on the packed
            // copy existing by then.
            PlayerLoopStandIn.Step();
            PlayerLoopStandIn.Step();
            Assert.NotSame(image.sprite, image.overrideSprite);
            image.sprite = null;
            Assert.Null(image.overrideSprite);
        }
    }
}
