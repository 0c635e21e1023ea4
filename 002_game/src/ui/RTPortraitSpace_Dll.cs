/*
 * Fits the render camera's projection to the portrait's camera settings and to this rect's shape.
 * With settings, it builds an orthographic or perspective matrix, scales it and shifts its centre.
 * Without settings, the camera's aspect follows the render texture.
 */
using pure.ui;
using pure.assetdb;
using pure.refactor.attributes;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.mathTools;
using UnityEngine;
using UnityEngine.UI;

namespace game.ui
{
	/// <summary>
	/// 将自己局部坐标描述设置到摄像机视口
	/// </summary>
	[RequireComponent(typeof(PImage_Dll))]
	public abstract class RTPortraitSpace_Dll :RTSpaceCore
	{
		protected override void UpdateCameraProjection()
		{
			if (!renderCamera)
				return;
			if (!renderTexture)
				return;

			if (cameraSetting)
			{
				cameraSetting.ToCamera(renderCamera);
				var size = rectTransform.rect;
				var ss = cameraSetting.size;
				float x = size.width, y = size.height;
				Matrix4x4 matrix;
				float scale;
				if (cameraSetting.orthographic)
				{
					// Keeps the rect's aspect but takes the height from the settings: a 200 by 100
					// rect with orthographicSize 5 gives a 20 by 10 view.
					var aspect = x / y;
					y = 2 * cameraSetting.orthographicSize;
					x = aspect * y;
					matrix = Perspective_LH.Orth(x, y,
						cameraSetting.nearClipPlane, cameraSetting.farClipPlane);
					scale = cameraSetting.viewPort.y / ss.height;
				}
				else
				{
					Perspective_LH.viewLH(cameraSetting.fieldOfView, x / y, cameraSetting.nearClipPlane, cameraSetting.farClipPlane, out matrix);
					scale = cameraSetting.viewPort.y / ss.height;
				}
				// Scaling the two diagonal terms zooms the image evenly on both axes by the ratio
				// of the viewport height to the settings' height.
				matrix.m00 = matrix.m00 * scale;
				matrix.m11 = matrix.m11 * scale;
				var offv = ss.center;
				// The centre offset is turned into clip-space units, where the full width or
				// height spans 2, and added as an off-axis shift.
				offv.x = offv.x / ss.width * 2f;
				offv.y = offv.y / ss.height * 2f;
				matrix.m02 += offv.x;
				matrix.m12 += offv.y;

				renderCamera.projectionMatrix = matrix;
			}
			else
			{
				renderCamera.aspect = (float)renderTexture.width / (float)renderTexture.height;
				Perspective_LH.Offset(renderCamera, Vector2.zero);
			}
		}
	}
}
