using game.ai.entity;
using game.ai.entity.foot;
using mono.fx;
using pure.ticker;
using UnityEngine;
using Xunit;

namespace tests.game
{
    // A footprint trail held by a user (a scene act or a footprint area) on an entity.
    [Collection("UnityPlayerLoop")]
    public class FootPrintTests
    {
        [Fact]
        public void Trail_stays_while_its_user_stands_still()
        {
            PlayerLoopStandIn.Reset();
            var prefab = new GameObject("foot");
            prefab.AddComponent<FootPrint>();
            var e = new CharacterEntity();
            var render = e.Attach(new Aux_FootPrintRender());
            var slot = render.Add(prefab);
            slot.Use();
            ((ITicker)render).Tick(0); // standing at the start: no print yet
            Assert.Same(slot, render.Add(prefab));
        }
    }
}
