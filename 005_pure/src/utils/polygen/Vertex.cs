/*
 * A mutable 3D point with an index. ToVec gives its position, and ToVec2 projects it onto the XZ
 * plane that the polygon helpers use.
 */
using System;
using UnityEngine;

namespace pure.utils.polygen
{
    [Serializable]
    public class Vertex : IVertex
    {
        public int index;
        public float x;
        public float y;
        public float z;

        public Vector3 ToVec()
        {
            return new Vector3(x, y, z);
        }

        public void Set(float nx, float ny, float nz)
        {
            x = nx;
            y = ny;
            z = nz;
        }

        public void Set(Vector3 position)
        {
            Set(position.x, position.y, position.z);
        }

        /// <summary>
        /// Builds a Vector2 from x and z and widens it, so the result is (x, z, 0).
        /// </summary>
        public Vector3 ToVec2()
        {
            return new Vector2(x, z);
        }

        public override string ToString()
        {
            // Shows only the index, such as "v 3".
            return string.Format("v {0}", index);
        }
    }
}
