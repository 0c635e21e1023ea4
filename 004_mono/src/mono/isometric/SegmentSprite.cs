/*
 * Makes SegmentSprite_Dll creatable as an asset from Unity's Create menu.
 */
using game.mono.isometric;
using UnityEngine;

namespace mono.isometric
{
    [CreateAssetMenu(menuName = "创建分割地图")]
    public class SegmentSprite : SegmentSprite_Dll
    {
    }
}
