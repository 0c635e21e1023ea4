using System.Collections.Generic;
using mono.scene;
using pure.utils.polygen;
using pure.utils.tween;
using UnityEngine;
using Xunit;

namespace tests.game
{
    // A relative path, as a prefab holds it: its points are local to the object, and what the path
    // acts walk (the waypoints, the curve, the ends) is in world space.
    [Collection("UnityPlayerLoop")]
    public class PathWayPointTests
    {
        static PathWayPoint path(EasePathType type)
        {
            PlayerLoopStandIn.Reset();
            var p = new GameObject("path").AddComponent<PathWayPoint>();
            p.transform.position = new Vector3(100, 0, 0);
            p.relative = true;
            p.type = type;
            p.paths = new List<Vertex> { new Vertex(), new Vertex { x = 10 }, new Vertex { x = 10, z = 10 } };
            return p;
        }

        [Fact]
        public void Curve_of_a_relative_path_is_moved_once()
        {
            var curve = path(EasePathType.CATMULLROM).GetWaypoint3D(true);
            Assert.Equal(new Vector3(100, 0, 0), curve[0]);
            Assert.True(Vector3.Distance(new Vector3(110, 0, 10), curve[curve.Length - 1]) < 0.001f);
        }

        [Fact]
        public void Ends_of_a_relative_path_are_in_world_space()
        {
            var p = path(EasePathType.LINE);
            Assert.Equal(new Vector3(100, 0, 0), p.headPos);
            Assert.Equal(new Vector3(110, 0, 10), p.tailPos);
        }
    }
}
