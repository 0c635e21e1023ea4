/*
 * Static fog-of-war helpers: corner vectors of a camera view, an editor gizmo showing the fog
 * grid, and a downward physics raycast that tells whether a grid cell holds an obstacle. The two
 * frustum paths return different kinds of values. A perspective camera yields direction vectors
 * from the camera, lengthened to reach the far plane along each corner ray. An orthographic camera
 * yields world points, taken at viewport depth 0, which is the camera's own plane.
 */
using UnityEngine;

namespace game.mono.fow.core {
    internal static class FowUtils {
        static readonly Vector3[] frus = new Vector3[4];
        /// <summary>
        /// 已知摄像机、近截面距离、纵横比，计算远截面4个角的向量
        /// </summary>
        internal static void CalcFrustrum(Camera camera, out Vector3 topLeft, out Vector3 topRight, out Vector3 bottomLeft, out Vector3 bottomRight) {
            if(camera.orthographic) {
                CalcOthoCamera(camera, out topLeft, out topRight, out bottomLeft, out bottomRight);
            }
            else {
                CalcProjectCamera(camera, out topLeft, out topRight, out bottomLeft, out bottomRight);
            }
        }

        /// <summary>
        /// 适用于透视投影的计算
        /// </summary>
        static void CalcProjectCamera(Camera camera, out Vector3 topLeft, out Vector3 topRight, out Vector3 bottomLeft, out Vector3 bottomRight) {
            float halfFOV = (camera.fieldOfView * 0.5f);
            // These are the near plane's half width and half height, near·tan(fov/2) times aspect
            // for width. For example, fov 60, near 1 and aspect 2 give about 1.155 right and 0.577
            // up.
            Vector3 rightOffset = camera.transform.right * camera.nearClipPlane * Mathf.Tan(halfFOV * Mathf.Deg2Rad) * camera.aspect;
            Vector3 upOffset = camera.transform.up * camera.nearClipPlane * Mathf.Tan(halfFOV * Mathf.Deg2Rad);
            topLeft = camera.transform.forward * camera.nearClipPlane - rightOffset + upOffset;
            // By similar triangles this is the corner ray length at the far plane. It is computed
            // once from topLeft and reused, since all four corners are the same distance by
            // symmetry.
            float scale = topLeft.magnitude * camera.farClipPlane / camera.nearClipPlane;
            topLeft.Normalize();
            topLeft = topLeft * scale;
            topRight = camera.transform.forward * camera.nearClipPlane + rightOffset + upOffset;
            topRight.Normalize();
            topRight = topRight * scale;
            bottomRight = camera.transform.forward * camera.nearClipPlane + rightOffset - upOffset;
            bottomRight.Normalize();
            bottomRight = bottomRight * scale;
            bottomLeft = camera.transform.forward * camera.nearClipPlane - rightOffset - upOffset;
            bottomLeft.Normalize();
            bottomLeft = bottomLeft * scale;
        }

        /// <summary>
        /// 适用于正交投影的计算
        /// </summary>
        static void CalcOthoCamera(Camera camera, out Vector3 topLeft, out Vector3 topRight, out Vector3 bottomLeft, out Vector3 bottomRight) {
            // Viewport (0,0) is bottom-left and (1,1) top-right, so the buffer runs
            // counter-clockwise from bottom-left before being mapped back to named corners.
            frus[0] = camera.ViewportToWorldPoint(new Vector3(0, 0));
            frus[1] = camera.ViewportToWorldPoint(new Vector3(1, 0));
            frus[2] = camera.ViewportToWorldPoint(new Vector3(1, 1));
            frus[3] = camera.ViewportToWorldPoint(new Vector3(0, 1));
            topLeft = frus[3];
            topRight = frus[2];
            bottomRight = frus[1];
            bottomLeft = frus[0];
        }

        /// <summary>
        /// 绘制迷雾界面的边界与格子
        /// </summary>
        public static void DrawFogOfWarGizmos(Vector3 position, float xSize, float zSize, int texWidth, int texHeight, float heightRange) {
            if(heightRange <= 0)
                return;

            if(xSize <= 0 || zSize <= 0 || texWidth <= 0 || texHeight <= 0)
                return;

            Gizmos.color = Color.green;

            // This is the cell size per axis; for example, xSize 100 over texWidth 50 gives 2-unit
            // cells. The <= loops draw texWidth+1 lines so both outer edges are closed.
            float deltaX = xSize / texWidth;
            float deltaZ = zSize / texHeight;

            // position is the middle of the area, so the grid starts half the size back on X and
            // Z.
            Vector3 beginPos = position - new Vector3(xSize / 2, 0, zSize / 2);

            for(int i = 0; i <= texWidth; ++i) {
                Vector3 begin = beginPos + new Vector3(i * deltaX, 0, 0);
                Vector3 end = beginPos + new Vector3(i * deltaX, 0, zSize);
                Gizmos.DrawLine(begin, end);
            }

            for(int i = 0; i <= texHeight; ++i) {
                Vector3 begin = beginPos + new Vector3(0, 0, i * deltaZ);
                Vector3 end = beginPos + new Vector3(xSize, 0, i * deltaZ);
                Gizmos.DrawLine(begin, end);
            }

            Gizmos.color = Color.blue;
            // The box shows the height range, from position's height to heightRange above it.
            Gizmos.DrawWireCube(position + Vector3.up * heightRange / 2, new Vector3(xSize, heightRange, zSize));
        }

        /// <summary>
        /// 判定索引所在的位置是否为障碍物
        /// </summary>
        public static bool IsObstacle(float beginx, float beginy, float deltax, float deltay, float heightRange, int x, int y) {
            // Index to cell center is begin plus index times cell size plus half a cell. For
            // example, begin 0, delta 2 and x 3 give 7.
            float posX = beginx + x * deltax + deltax * 0.5f;
            float posZ = beginy + y * deltay + deltay * 0.5f;
            // The ray starts at world height heightRange and travels heightRange down, so a
            // collider hit between heights 0 and heightRange above the cell center counts as an
            // obstacle.
            Ray ray = new Ray(new Vector3(posX, heightRange, posZ), Vector3.down);
            if(Physics.Raycast(ray, heightRange)) {
                return true;
            }
            return false;
        }
    }
}
