using game.ui;
using UnityEngine;

namespace game.cam
{
    /// <summary>
    /// Minimap coordinates of the free (TPS/FPS) camera: the map is a straight top-down view of
    /// the scene, sceneSize pixels at pixelPerUnit pixels per world unit, so world x/z map to map
    /// x/y without the isometric camera's tilt.
    /// </summary>
    public abstract partial class CameraSetting_Dll
    {
        public Vector2 sceneSize = new Vector2(1024, 1024);
        public int pixelPerUnit = 40;

        public Vector2 World2Map(Vector3 pos)
        {
            return new Vector2(pos.x, pos.z) * pixelPerUnit;
        }

        /// <summary>
        /// Inverse of World2Map; the result lies on y=0.
        /// </summary>
        public Vector3 Map2World(Vector2 pos)
        {
            return new Vector3(pos.x, 0, pos.y) / pixelPerUnit;
        }

        public float GetCoordiatorScale(MapSize type)
        {
            // Map pixels per scene pixel; 1 when there is no sprite.
            float factor = this.mapSprite ? this.mapSprite.rect.width / this.sceneSize.x : 1f;
            return factor * this.get_zoom(type);
        }
    }
}
