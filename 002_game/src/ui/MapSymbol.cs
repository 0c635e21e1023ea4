/*
 * Serializable icon config for one entity type: the first style that has a prefab and whose
 * mapType flags overlap the map size decides both whether an icon is created and whether the
 * object is visible.
 */
using System;
using game.ai.entity;
using UnityEngine;

namespace game.ui {
    [Serializable]
    public class MapSymbol : IMapIconGenerator {
        public EntityType type;
        public MapStyle[] styles;

        public bool rotate;

        public IMapIcon Create(MapContainer_Dll map, ISceneObject en) {
            if (styles == null || styles.Length == 0) return null;
            for (var i = 0; i < styles.Length; i++) {
                var style = styles[i];
                if (style.prefab && (style.mapType & map.sizeType) != 0) {
                    return new MapIcon_Simple(en.name, en, map, style, rotate);
                }
            }

            return null;
        }

        /// <summary>
        /// Only the first matching style's range is consulted, so if it reports out of range, later
        /// styles are not tried.
        /// </summary>
        public bool Visible(ISceneObject self, MapSize size, Vector3 to) {
            if (styles == null) {
                return false;
            }

            foreach (var s in styles) {
                if (s.prefab && (s.mapType & size) != 0) {
                    return s.range.InRange(self.position, to);
                }
            }
            return false;
        }
    }
}
