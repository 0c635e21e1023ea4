/*
 * Makes IsoCamData_Dll creatable as an asset from Unity's Create menu.
 */
using game.cam;
using UnityEngine;

namespace mono.isometric
{
    [CreateAssetMenu(menuName = "创建 25D Camera 设置数据")]
    public class IsoCamData : IsoCamData_Dll { }
}
