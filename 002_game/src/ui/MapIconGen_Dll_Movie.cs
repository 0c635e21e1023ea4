/*
 * Builds map icons for NPC model entities, where a movie clip frame shows the entity's mission
 * symbol over a base image. Create accepts only IModelEntity instances whose data is Aux_Npc, and
 * builds the nested MapIcon from the first usable style with that style's module id. Each
 * UpdateNow combines mission symbol, module gate, death state and range into visibility, then
 * refreshes the base image and the symbol frame.
 */
using game.ai.entity;
using game.mono;
using game.mono.data;
using game.physic;
using pure.refactor.attributes;
using pure.ui;
using pure.utils.memory;
using UnityEngine;

namespace game.ui
{
    public abstract class MapIconGen_Dll_Movie : MapIconGenBase
    {
        public MapStyle[] styles = new MapStyle[0];

        public override IMapIcon Create(MapContainer_Dll map, ISceneObject entity)
        {
            if (styles == null || styles.Length == 0)
                return null;
                
            if (!(entity is IModelEntity model))
                return null;

            if (!(model.data is Aux_Npc))
                return null;
            
            var size = map.sizeType;
            for (var i = 0; i < styles.Length; i++)
            {
                var st = styles[i];

                if (!st.prefab || (st.mapType & size) == 0)
                    continue;
                return new MapIcon(model, st, map, rotate, st.moduleId);
            }

            return null;
        }

        public override bool Visible(ISceneObject self, MapSize size, Vector3 to)
        {
            for (var i = 0; i < styles.Length; i++)
            {
                var st = styles[i];
                if (!st.prefab || (st.mapType & size) == 0)
                    continue;
                return st.range.InRange(to,self.position);
            }

            return false;
        }
        
        /// <summary>
        /// Wraps one pooled icon object; the movie image and base image are found once in the
        /// constructor and toggled on each update.
        /// </summary>
        class MapIcon : MapIconBase
        {
            private MapStyle _style;

            private readonly PMovieClip_Dll _movie;
            private readonly PImage_Dll _movieImage;
            private readonly PImage_Dll _baseImage;

            /// <summary>
            /// Last mission symbol shown; -1 means none, so a first symbol of 0 or more always
            /// triggers a frame change.
            /// </summary>
            private int _index = -1;

            public MapIcon(ISceneObject en, MapStyle st, MapContainer_Dll con, bool rt, int moduleId)
                : base(en, con, rt, moduleId)
            {
                _style = st;
                var go = GameObjectPool.Get(st.prefab, LifeMode.SceneLife);
                transform = go.GetComponent<RectTransform>();
                // The child named "movie" supplies both the clip and its image; every other
                // PImage_Dll becomes the base image, so with several the last one found wins.
                var ptc = transform.GetComponentsInChildren<PImage_Dll>();
                for (var i = 0; i < ptc.Length; i++)
                {
                    var pimg = ptc[i];
                    if (pimg.name == "movie")
                    {
                        _movie = pimg.GetComponent<PMovieClip_Dll>();
                        _movieImage = pimg;
                    }
                    else
                    {
                        _baseImage = pimg;
                    }
                }

                // Starts with the symbol hidden and the object inactive until the first UpdateNow
                // decides visibility.
                set_active(_movieImage, false);
                GameObjectUtils.SetActive(go, false);
            }

            public override bool UpdateNow(double now, IModelEntity host)
            {
                // A quest marker keeps the icon visible even while its module is closed; only the
                // base image hides then.
                var vis = (entity.missionSymbol >= 0 || moduleOpen) && is_visible(host);
                active = vis;
                if (vis)
                {
                    set_active(_baseImage, moduleOpen);
                    update_movie_symbol();
                }

                return vis;
            }

            void update_movie_symbol()
            {
                if (!_movie)
                    return;

                // Work happens only when the symbol changes; going from 2 to -1 hides the symbol
                // image, and from -1 to 3 sets frame 3 and shows it.
                if (_index != entity.missionSymbol)
                {
                    _index = entity.missionSymbol;

                    if (_index >= 0)
                    {
                        _movie.frameIndex = _index;
                        set_active(_movieImage, true);
                    }
                    else
                    {
                        set_active(_movieImage, false);
                    }
                }
            }

            private static void set_active(PImage_Dll c, bool val)
            {
                // Ignores a missing image and skips writes that would not change enabled.
                if (!c || c.enabled == val)
                    return;
                c.enabled = val;
            }

            private bool is_visible(IMovable host)
            {
                if (entity is IModelEntity om)
                {
                    // Dead or inactive models are hidden regardless of range or mission symbol.
                    if (om.mode == ActionMode.Dead || om.mode == ActionMode.InActivate)
                    {
                        return false;
                    }
                }

                return _style.range.InRange(host.position, entity.position);
            }
        }
    }
}
