/*
 * A RenderRotate2D watcher is attached to a character; then, for each orientation, the entity's
 * last attachment is ticked and the displayDir animation parameter is read back as an int.
 */
using System.Linq;
using game.ai.entity;
using mono.model;
using pure.ticker;
using pure.utils.animation;
using UnityEngine;
using Xunit;

namespace tests.mono
{
    // A 2D sprite's facing: the entity's orientation picks one of eight directions, sector 0
    // centred on angle 0.
    [Collection("UnityPlayerLoop")]
    public class RenderRotate2DTests
    {
        [Fact]
        public void Orientation_picks_the_sector_centred_on_it()
        {
            PlayerLoopStandIn.Reset();
            var e = new CharacterEntity();
            ((IEntityWatcher)new GameObject("sprite").AddComponent<RenderRotate2D>()).OnEntityAwake(e);
            var dirs = new[] { 0f, 90f, 180f, 350f }.Select(o =>
            {
                e.orientation = o;
                ((ITicker)e.GetAttachAt(e.countAttaches - 1)).Tick(0);
                // With sectors 45 degrees wide, 90 falls in sector 2 and 180 in 4, while 350, only
                // 10 short of 360, wraps into sector 0.
                return (int)e.animCollection.main[AnimatorType.GetHash("displayDir")].value;
            });
            Assert.Equal(new[] { 0, 2, 4, 0 }, dirs);
        }
    }
}
