
/*
 * A mask mesh that copies its vertices and triangle indices into lists the caller passes in.
 */
using System.Collections.Generic;

using UnityEngine;

namespace pure.ui
{
    public interface IMeshMask
    {
        void GetVertics(List<Vector3> to);

        void GetTriangles(List<int> to);

        Transform transform { get; }
    }
}
