/*
 * Holds serialized segment data: overall width and height, segment counts stored as a Vector2 and
 * truncated to ints by segX and segY, segment pixel size, texture names and transparency flags.
 */
using UnityEngine;

namespace game.mono.isometric
{
    public abstract class SegmentSprite_Dll : ScriptableObject
    {
        public int width = 0;
        public int height = 0;
        public Vector2 segment = Vector2.one;

        public string asset;
        public int segX
        {
            get { return (int)segment.x; }
        }

        public int segY
        {
            get { return (int)segment.y; }
        }

        public int segW = 512;
        public int segH = 512;

        [SerializeField] public bool[] fullTransparent = new bool[0];
        public string[] textures = new string[0];
    }
}
