using UnityEngine;

namespace pure.utils.mathTools
{
    public static class Perspective_LH
    {
        /// <summary>
        /// Indices follow Unity's column-major order (row + 4*column), so [11] puts -z into w and
        /// [14] is the z translation. For example, fov 90 and aspect 2 give yScale 1 and xScale
        /// 0.5, and near 1 with far 3 gives [10]=-2 and [14]=-3.
        /// </summary>
        public static void viewLH(float fov, float aspect, float near, float far, out Matrix4x4 perspect)
        {
            var yScale = 1.0f/Mathf.Tan(fov*0.5f*Mathf.Deg2Rad);
            var xScale = yScale/aspect;
            
            perspect = Matrix4x4.identity;
            perspect[0] = xScale;
            perspect[5] = yScale;
            
            perspect[10] = (far + near) / (near - far);
            perspect[11] = -1;
            perspect[14] = near * far / (near - far) * 2;
            perspect[15] = 0;
        }

        
        /// <summary>
        /// 带有中心偏移的透视变换的投影矩阵， 偏移量为 2d向量offset. 偏移量是屏幕中长宽各为1的整个区域。 用来实现渲染区域放大, 平移
        /// 例如: 在不转向的情况下放大一倍, 偏移量设为(0.5,0.5f) 
        /// </summary>
        public static void Offset(float fov, float aspect, float near, float far, Vector2 offset,
            out Matrix4x4 perspect)
        {
            viewLH(fov, aspect, near, far, out perspect);
            // [8] and [9] are rows 0 and 1 of column 2, so they add offset*z to clip x and y.
            // After division by w=-z, the image shifts by -offset in normalized device units.
            perspect[8] = offset.x;
            perspect[9] = offset.y;
        }
        
        /// <summary>
        /// 带有中心偏移的透视变换的投影矩阵， 偏移量为 2d向量offset  偏移量是屏幕中长宽各为1的整个区域。 用来实现渲染区域放大, 平移
        /// 例如: 在不转向的情况下放大一倍, 偏移量设为(0.5,0.5f) 
        /// </summary>
        public static void Offset(Camera cam, Vector2 offset)
        {
            Matrix4x4 matrix;
            Offset(cam.fieldOfView, cam.aspect, cam.nearClipPlane, cam.farClipPlane, offset, out matrix);
            // Unity keeps an assigned projection matrix, so later fieldOfView or clip plane
            // changes are ignored until the projection is reset.
            cam.projectionMatrix = matrix;
        }

        public static Matrix4x4 Orth(float width, float height, float zNear, float zFar)
        {
            // This builds a symmetric box centred on the view axis: view z=-zNear maps to -1 and
            // z=-zFar maps to +1. A width, height or depth of 0 divides by zero.
            Matrix4x4 matrix = Matrix4x4.identity;
            matrix[0] = 2 / width;
            matrix[5] = 2 / height;
            matrix[10] = -2 / (zFar - zNear);
            matrix[14] = (zFar + zNear) / (zNear - zFar);
            matrix[15] = 1;
            return matrix;
        }
        /// <param name="canvas">显示屏的尺寸</param>
        /// <param name="scissor">真实的画布尺寸</param>
        public static void OffCenter(float fov, Rect viewport, float near, float far, Rect canvas, Rect scissor, out Matrix4x4 matrix)
        {
            var width = viewport.width;
            var height = viewport.height;
            viewLH(fov, width / height, near, far, out matrix);
            Vector2 offset = Vector2.zero;
            // A scissor taller than the viewport zooms in; for example, height 100 with scissor
            // height 200 doubles both the x and y scale.
            var scale = scissor.height / height;
            matrix[0]*= scale;
            matrix[5]*= scale;
            offset.x = (viewport.x - canvas.x) * 0.5f;
            offset.y = (viewport.y - canvas.y) * 0.5f;
            var sc = scissor;
            sc.x -= viewport.x + offset.x;
            sc.y -= viewport.y + offset.y;
            // When the scissor equals the viewport and viewport.x equals canvas.x, sc.x is 0 and
            // sc.width equals width, so the shift is 0.
            matrix[8] = 1 - sc.width / width - sc.x / width * 2;
            matrix[9] = 1 - sc.height / height - sc.y / height * 2;
        }
    }
}
