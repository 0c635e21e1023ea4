/*
 * Three indices into a point or Vertex list, forming one triangle.
 */
using System;
using pure.utils.mathTools;
using UnityEngine;

namespace pure.utils.polygen
{
    [Serializable]
    public class Triangle
    {
        public int a;
        public int b;
        public int c;
    }
}
