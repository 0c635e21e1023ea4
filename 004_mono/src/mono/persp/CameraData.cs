/*
 * Makes CamData_Dll creatable as an asset from Unity's Create menu.
 */
using game.cam;
using UnityEngine;

namespace mono.persp
{
    [CreateAssetMenu(menuName = "创建 3D Camera 设置数据")]
    public sealed class CameraData : CamData_Dll { }
}
