/*
 * Builds plain, text-labelled map icons from the first style that has a prefab and whose map sizes
 * overlap the map's size, titling them with the localized word.
 */
using pure.lang;
using UnityEngine;
using UnityEngine.Serialization;

namespace game.ui
{
    using debug = pure.utils.debug.GlobalLogger;

    public abstract class MapIconGen_Dll_Simple : MapIconGenBase
    {
        [FormerlySerializedAs("pefabs")] public MapStyle[] styles = new MapStyle[0];

        public override IMapIcon Create(MapContainer_Dll map, ai.entity.ISceneObject en)
        {
            if (styles == null || styles.Length == 0)
                return null;
                
            var size = map.sizeType;
            // Looked up once before the loop, since every candidate style gets the same title.
            var title = UILangManager.GetWord(word);
            for (var i = 0; i < styles.Length; i++)
            {
                var st = styles[i];
                // Null or prefab-less entries are logged with this generator's name and skipped,
                // so a later style can still be used.
                if (st == null || !st.prefab)
                {
                    debug.Error($"{name} map icon lost", this);
                    continue;
                }

                if ((st.mapType & size) == 0)
                    continue;
                return new MapIcon_Simple(title, en, map, st, rotate, st.moduleId);
            }

            return null;
        }

        public override bool Visible(ai.entity.ISceneObject self,MapSize size, Vector3 to)
        {
            for (var i = 0; i < styles.Length; i++)
            {
                var st = styles[i];
                if (!st.prefab || (st.mapType & size) == 0)
                    continue;
                // The first matching style's range decides visibility.
                return st.range.InRange(to, self.position);
            }

            return false;
        }
    }
}
