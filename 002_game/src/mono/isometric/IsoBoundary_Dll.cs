/*
 * Each frame, slides this object so that a window of `size` moves inside `boundary` as the camera
 * pans across it. The boundary corners are scaled by 0.025 and projected into viewport space. The
 * bounding rect of the projected corners gives a fraction on each axis, and that fraction places
 * the window. The window is then clamped to the boundary and scaled back to world units on the XZ
 * plane.
 */
using pure.utils.mathTools;
using UnityEngine;

namespace game.mono.isometric
{
    public abstract class IsoBoundary_Dll : MonoBehaviour
    {
        public Camera targetCamera;
        public Rect boundary = new Rect(0, 0, 2048, 2048);
        public Vector2 size = new Vector2(1024, 1024);

        /// <summary>
        /// Scratch buffer shared by all instances; it is filled and read within one Update.
        /// </summary>
        static Vector3[] pointA = new Vector3[4];

        static void Push(Rect rect, Vector3[] to)
        {
            to[0] = new Vector3(rect.x, 0, rect.y);
            to[1] = new Vector3(rect.xMax, 0, rect.y);
            to[2] = new Vector3(rect.xMax, 0, rect.yMax);
            to[3] = new Vector3(rect.x, 0, rect.yMax);
        }

        public void Update()
        {
            if (!targetCamera) return;

            Push(boundary, pointA);

            Matrix4x4 matrixT = Matrix4x4.Scale(Vector3.one * 0.025f);
            for (int i = 0; i < 4; i++)
            {
                pointA[i] = targetCamera.WorldToViewportPoint(matrixT.MultiplyPoint(pointA[i]));
            }
            var rect=RectMath2F.CaculateBoundary(pointA);

            // Example: rect.x 0 gives 0, which puts the window at boundary.x; rect.x of -(width-1)
            // gives 1, which puts the window at boundary.xMax - size.x.
            float param_x = -rect.x / (rect.width -1);
            float param_y = -rect.y / (rect.height - 1);

            float x = param_x * (boundary.width - size.x) + boundary.x;
            float y = param_y * (boundary.height - size.y) + boundary.y;
            Rect rect2=new Rect(new Vector2(x,y),size);

            if (rect2.x <= boundary.x) rect2.x = boundary.x;
            if (rect2.xMax >= boundary.xMax) rect2.xMax = boundary.xMax;
            if (rect2.y <= boundary.y) rect2.y = boundary.y;
            if (rect2.yMax >= boundary.yMax) rect2.yMax = boundary.yMax;
            Vector3 pos =matrixT.MultiplyPoint(rect2.position);
            pos.z=pos.y;
            pos.y = transform.position.y;
            transform.position = pos;
        }
    }
}
