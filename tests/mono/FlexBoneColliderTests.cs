using mono.fbx;
using pure.scene.dnbone;
using UnityEngine;
using Xunit;

namespace tests.mono
{
    [Collection("UnityPlayerLoop")]
    public class FlexBoneColliderTests
    {
        static FlexBoneCollider make(float radius, float height, FlexCollideCore.Bound bound)
        {
            PlayerLoopStandIn.Reset();
            var c = new GameObject("collider").AddComponent<FlexBoneCollider>();
            c.radius = radius;
            c.height = height;
            c.bound = bound;
            return c;
        }

        [Fact]
        public void SpherePushesAParticleOutUntilItTouches()
        {
            var c = make(1, 0, FlexCollideCore.Bound.Outside);
            var near = new Vector3(0.5f, 0, 0);
            var far = new Vector3(3, 0, 0);
            c.Collide(ref near, 0.25f);
            c.Collide(ref far, 0.25f);
            // The near particle at 0.5 overlaps radius 1 plus particle radius 0.25, so it is moved
            // out to 1 + 0.25 = 1.25; the far one at 3 is already clear and is left alone.
            Assert.Equal(1.25f, near.x, 4);
            Assert.Equal(3f, far.x, 4);
        }

        [Fact]
        public void InsideBoundPullsAParticleBackIn()
        {
            var c = make(1, 0, FlexCollideCore.Bound.Inside);
            var p = new Vector3(0, 3, 0);
            c.Collide(ref p, 0.25f);
            // Inside mode keeps the particle within the radius less its own: 1 - 0.25 = 0.75,
            // along the direction it started in.
            Assert.Equal(0.75f, p.y, 4);
        }

        [Fact]
        public void CapsuleTestsAgainstTheNearestPointOfItsAxis()
        {
            var c = make(0.5f, 3, FlexCollideCore.Bound.Outside); // segment y -1..1 (axis Y)
            var side = new Vector3(0.2f, 0.8f, 0);
            var cap = new Vector3(0, 1.3f, 0);
            c.Collide(ref side, 0.1f);
            c.Collide(ref cap, 0.1f);
            // At y 0.8 the nearest axis point is (0, 0.8, 0), so the side particle goes out to 0.5
            // + 0.1 = 0.6 in x with y unchanged; the cap particle above the segment end at y 1
            // goes to 1 + 0.6 = 1.6.
            Assert.Equal(0.6f, side.x, 4);
            Assert.Equal(0.8f, side.y, 4);
            Assert.Equal(1.6f, cap.y, 4);
        }
    }
}
