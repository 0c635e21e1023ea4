using UnityEngine;

namespace pure.utils.mathTools
{
    /// <summary>
    /// Matrices built from simple inputs: a gradient box turned about a rect's centre, a rotation
    /// (euler angles) about a pivot, and the projection of points along a direction onto a plane.
    /// </summary>
    public static class MatrixUtils
    {
        /// <summary>Turns by angle degrees (about z) around the rect's centre.</summary>
        public static Matrix4x4 BuildGradientBox(Rect rect, float angle)
        {
            Vector3 c = rect.center;
            return Matrix4x4.Translate(c) * Matrix4x4.Rotate(Quaternion.Euler(0, 0, angle)) * Matrix4x4.Translate(-c);
        }

        /// <summary>Applies the rotation (euler angles) about pivot after mat.</summary>
        public static void Rotate(ref Matrix4x4 mat, Vector3 euler, Vector3 pivot)
        {
            mat = Matrix4x4.Translate(pivot) * Matrix4x4.Rotate(Quaternion.Euler(euler)) * Matrix4x4.Translate(-pivot) * mat;
        }

        /// <summary>
        /// Moves a point along dir onto the plane through point with the normal:
        /// p - dir * dot(n, p - point) / dot(n, dir).
        /// </summary>
        public static Matrix4x4 CalcShadowMatrix(Vector3 normal, Vector3 point, Vector3 dir)
        {
            var nd = Vector3.Dot(normal, dir);
            var d = Vector3.Dot(normal, point);
            var m = Matrix4x4.identity;
            for (int r = 0; r < 3; r++)
            {
                for (int c = 0; c < 3; c++)
                    m[r, c] -= dir[r] * normal[c] / nd;
                m[r, 3] = dir[r] * d / nd;
            }
            return m;
        }
    }
}
