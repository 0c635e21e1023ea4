/*
 * Shared enums and plain structs for movement, navigation, path finding and physics. Several enums
 * are bit flags meant to be combined with |, and some give extra names for one value. The structs
 * only hold data: agent, bullet and tile settings, located points and path-finding inputs.
 */
using System;
using UnityEngine;

namespace pure.physic
{
    public enum Movement
    {
        Run,
        Jump,
        // standing still
        Stop
    }

    /// <summary>
    /// Forward is 1 and Backward 2, so both together make 3.
    /// </summary>
    [Flags]
    public enum NavDirection
    {
        Forward = 1 << 0,
        Backward = 1 << 1
    }

    public enum NavJumpDir
    {
        Order,
        Reverse
    }

    /// <summary>
    /// The result of locating a point: its position, triangle index, layer and whether it can be
    /// passed.
    /// </summary>
    public struct NavLocationInfo
    {
        public Vector3 pos;
        public int triangle;
        public short layer;
        public bool passable;
    }

    public struct PathFindContext
    {
        public Vector3 source;
        public Vector3 destiny;
        public float radius;
        public int loopAdd;
    }

    [Flags]
    public enum PathFoundResult
    {
        Success = 1 << 0,
        ReachMax = 1 << 1,
        OpenEmpty = 1 << 2,
        /// <summary>
        /// Failure is 8, and both pre-search errors include it: ScenePointError is 8 + 16 = 24 and
        /// NO_SUCH_DATA is 8 + 32 = 40, so a test of (result &amp; Failure) != 0 matches all three.
        /// </summary>
        Failure = 1 << 3,
        // failures before any search: no scene handle, no tile data
        ScenePointError = Failure | 1 << 4,
        NO_SUCH_DATA = Failure | 1 << 5,
        // a path was found, under the names other code tests
        Founded = Success,
        /// <summary>
        /// Each alias equals 1, so Enum.ToString on a success can print any of these names.
        /// </summary>
        FoundInScene = Success,
        HasPath = Success,
        PathFlag = Success,
    }

    /// <summary>
    /// Bits combine; for example UseGravity | UseCollide is 1 + 4 = 5.
    /// </summary>
    [Flags]
    public enum PhysicMode
    {
        UseGravity = 1 << 0,
        UseGeometry = 1 << 1,
        UseCollide = 1 << 2,
        UseRvo = 1 << 3
    }

    public struct PlantInstance
    {
        public Vector3 position;
        public Vector3 force;
        public int start;
        public int numVertices;
    }

    public enum TerrainMode
    {
        Passable,
        Block,
        Safe,
        Team
    }

    public struct cpp_agent
    {
        public long id;
        public int triangle;
        public float weight;
        public float radius;
        public float maxSpeed;
        public short mode;
        public cpp_vector3 pos;
        public cpp_vector3 velocity;
        public cpp_vector3 prefVelocity;
        public float neighborDistance;
        public float timeHorizon;
        public float timeHorizonObst;
        public float obstDistance;
    }

    public struct cpp_bullet
    {
        public long id;
        public int triangle;
        public byte useGravity;
        public byte useCollide;
        public byte stopped;
        public cpp_vector3 prevPosition;
        public cpp_vector3 position;
    }

    public struct cpp_rvo
    {
        public float delta;
    }

    public struct tile_info
    {
        public int col;
        public int row;
        public float size;
        public float dcost;
    }
}
