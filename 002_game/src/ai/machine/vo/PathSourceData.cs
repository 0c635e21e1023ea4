/*
 * Start and destination points of a path, held as two Unity Vector3 values.
 */
using UnityEngine;

namespace game.ai.machine.vo
{
    public struct PathSourceData
    {
        public Vector3 start;
        public Vector3 destiny;
    }
}
