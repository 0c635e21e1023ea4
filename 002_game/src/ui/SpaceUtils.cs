/*
 * Fits a portrait camera to the screen area of a UI rectangle by building a left-handed
 * perspective projection, then adjusting its zoom and centre terms. Crop also sets the camera's
 * normalized viewport from the UI rect; Scale applies data.ToCamera first and then only replaces
 * the projection.
 */
using pure.ui;
using pure.utils.mathTools;
using UnityEngine;

namespace game.ui
{
    static class SpaceUtils
    {
        internal static void Crop(Camera camera, RectTransform ui, Vector2 pixelSize, PortraitSetting_Dll data,
            bool autoscale)
        {
            var viewport = new Rect(0, 0, data.viewPort.x, data.viewPort.y);
            var canvasViewRect = new Rect(Vector2.zero, pixelSize);
            var uiScreenRect = ui.CalcScreenArea();
            // Divides the UI rect by the canvas pixel size; a 400x300 rect at (100,50) on 1600x900
            // gives (0.0625, 0.056, 0.25, 0.333).
            camera.rect = new Rect(
                uiScreenRect.x / canvasViewRect.width,
                uiScreenRect.y / canvasViewRect.height,
                uiScreenRect.width / canvasViewRect.width,
                uiScreenRect.height / canvasViewRect.height
            );
            Matrix4x4 matrix;
            var w = uiScreenRect.width;
            var h = uiScreenRect.height;
            Perspective_LH.viewLH(
                data.fieldOfView,
                w / h,
                data.nearClipPlane, data.farClipPlane, out matrix);
            var width = data.size.width;
            var hei = data.size.height;

            var scale = viewport.height / h;

            if (autoscale)
            {
                scale *= h / hei;
            }

            // Indices 0 and 5 are m00 and m11, the x and y zoom; scale is viewport height over
            // rect height, or, with autoscale, viewport height over data.size.height.
            matrix[0] *= scale;
            matrix[5] *= scale;
            // Indices 8 and 9 are m02 and m12, which shift the projected centre; with size.x and
            // size.y at 0 they become 1 and -1.
            matrix[8] = (data.size.x + width * 0.5f) / width * 2.0f;
            matrix[9] = -((data.size.y + hei * 0.5f) / hei) * 2.0f;
            camera.projectionMatrix = matrix;
        }
        
        internal static void Scale(Camera camera, RectTransform ui, PortraitSetting_Dll data)
        {
            data.ToCamera(camera);
            var viewport = new Rect(0, 0, data.viewPort.x, data.viewPort.y);
            var  uiScreenRect = ui.CalcScreenArea();
            var clip = uiScreenRect;
            {
                Matrix4x4 matrix;
                var w = clip.width;
                var h = clip.height;
                Perspective_LH.viewLH(data.fieldOfView, w / h,
                    data.nearClipPlane, data.farClipPlane, out matrix);
                // h is the clip height, which equals the rect height, so the first factor is 1 and
                // only viewport height over data.size.height scales the view.
                var scaleY = (uiScreenRect.height / h) * (viewport.height / data.size.height);
                matrix[0] *= scaleY;
                matrix[5] *= scaleY;
                Debug.Log("scaleY:" + scaleY);
                var _rect = uiScreenRect;
                _rect.x -= clip.x;
                _rect.y -= clip.y;
                matrix[8] = 1.0f - _rect.width / w - (_rect.x / w) * 2;
                matrix[9] =  1.0f - _rect.height / h - (_rect.y / h) * 2;
                camera.projectionMatrix = matrix;
            }
        }
    }
}
