/*
 * Registers a map region with the entity and map systems when the scene starts, and keeps a lookup
 * from its id to the region. A map_entity is created only when the region has an icon generator
 * component, non-empty map styles or active nearby data. When no generator component exists,
 * map_generator builds icons from mapStyles. The entity is added to MapManager only when a
 * generator exists, and it is always added to EntityManager. The id lookup is emptied on
 * EntityManager.ClearCallback.
 */
using UnityEngine;
using game.ai.entity;
using game.manager;
using pure.utils.memory;
using game.mono.area;
using game.ui;
using pure.refactor.attributes;
using game.physic;
using game.mono.data;
using pure.utils.fileTools;
using pure.ui;
using System.Collections.Generic;
using XLua;

namespace game.mono.mono
{
    public abstract class Region_Dll : AwakableMono
    {
        public MapGuideRange_Dll guideRange;
        public EventArea_Dll    area;
        public Transform   center;
        public MapStyle[]  mapStyles;

        [Asset(typeof(Sprite))]
        public string  flyAsset;
        private string _flyIcon;
        [Asset(typeof(Sprite))]
        public string  mapAsset;
        private string _mapIcon;
        [ComponentGUID(ComponentGUIDAttribute.Mode.ByTransform)]
        public long    id;
        public NearbyData nearbyData;

        /// <summary>
        /// Keyed by id. When ids repeat, the first region to start is kept.
        /// </summary>
        private static readonly Dictionary<long, Region_Dll> s_cache = new Dictionary<long, Region_Dll>();
        static Region_Dll()
        {
            EntityManager.ClearCallback += s_cache.Clear;
        }

        private map_entity _entity;

        public static bool TryGetRegionOut(long id, out Region_Dll region)
        {
            return s_cache.TryGetValue(id, out region);
        }

        /// <summary>
        /// Derived from flyAsset with FileTools.GetFileName and cached. While the result is empty,
        /// it is computed again on every read.
        /// </summary>
        public string flyIcon
        {
            get
            {
                if (string.IsNullOrEmpty(_flyIcon))
                {
                    _flyIcon = FileTools.GetFileName(flyAsset);
                }
                return _flyIcon;
            }
        }

        public string mapIcon
        {
            get
            {
                if (string.IsNullOrEmpty(_mapIcon))
                {
                    _mapIcon = FileTools.GetFileName(mapAsset);
                }
                return _mapIcon;
            }
        }

        /// <summary>
        /// Falls back in order: the center transform, then the area's center, then this transform's
        /// position.
        /// </summary>
        public Vector3 GetCenter()
        {
            return center ? center.position : area ? area.GetCenter() : transform.position;
        }

        /// <summary>
        /// The _entity null check keeps a repeated call from creating a second entity.
        /// </summary>
        public override void OnSceneStart()
        {
            if (_entity == null && request_entity())
            {
                _entity = new map_entity(this);
                IMapIconGenerator m = GetComponent<IMapIconGenerator>();
                if (m == null && mapStyles != null && mapStyles.Length != 0)
                {
                    m = new map_generator(mapStyles, this);
                }
                if (m != null)
                {
                    _entity.mapGenerator = m;
                    MapManager.Add(_entity);
                }
                // The id is set after MapManager.Add, so that call sees the entity before it has
                // its id.
                _entity.id = id;
                EntityManager.Add(_entity);
            }
            if (!s_cache.ContainsKey(id))
            {
                s_cache.Add(id, this);   
            }
        }

        private bool request_entity()
        {
            if (GetComponent<IMapIconGenerator>() != null) return true;
            if (mapStyles != null && mapStyles.Length != 0) return true;
            if (nearbyData != null && nearbyData.isActive) return true;
            return false;
        }

        protected void OnDestroy()
        {
            if (_entity != null)
            {
                _entity.Dispose();
                _entity = null;
            }
        }

        class map_entity : StaticEntityBase
        {
            public map_entity(Region_Dll region): base(region.transform, region.GetCenter())
            {
                entityType = EntityType.Region;
            }
        }


        /// <summary>
        /// Takes a pooled prefab instance for the style, puts the region's map icon name on its
        /// language image, and starts the instance hidden.
        /// </summary>
        class map_icon: MapIconBase
        {
            private readonly MapStyle _style;
            public map_icon(MapStyle st, Region_Dll region, ISceneObject en, MapContainer_Dll con, int moduleId) : base(en, con, false, moduleId)
            {
                _style = st;
                GameObject o = GameObjectPool.Get(st.prefab, LifeMode.SceneLife);
                transform = o.GetComponent<RectTransform>();
                LangImage_Dll lang = o.GetComponentInChildren<LangImage_Dll>();
                if (lang)
                {
                    lang.icon = region.mapIcon;
                }
                GameObjectUtils.SetActive(o, false);
            }

            /// <summary>
            /// Shows the icon only while the host is inside the style's range of the region entity,
            /// and reports that visibility.
            /// </summary>
            public override bool UpdateNow(double now, IModelEntity host)
            {
                bool r = _style.range.InRange(host.position, entity.position);
                active = r;
                return r;
            }
        }


        class map_generator : IMapIconGenerator
        {
            private readonly Region_Dll _region;
            private readonly MapStyle[] _styles;

            public map_generator(MapStyle[] styles, Region_Dll region)
            {
                _styles = styles;
                _region = region;
            }

            /// <summary>
            /// Uses the first style that has a prefab and whose mapType bits overlap the map's
            /// sizeType. It returns null when no style matches.
            /// </summary>
            public IMapIcon Create(MapContainer_Dll map, ISceneObject en)
            {
                for (int i = 0; i < _styles.Length; i++)
                {
                    MapStyle s = _styles[i];
                    if (s.prefab && (s.mapType & map.sizeType) != 0)
                    {
                        return new map_icon(s, _region, en, map, s.moduleId);
                    }
                }
                return null;
            }

            /// <summary>
            /// Applies the same first-match rule as Create and answers with that style's range
            /// test. It returns false when no style matches.
            /// </summary>
            public bool Visible(ISceneObject self, MapSize size, Vector3 to)
            {
                for (int i = 0; i < _styles.Length; i++)
                {
                    MapStyle s = _styles[i];
                    if (s.prefab && (s.mapType & size) != 0)
                    {
                        return s.range.InRange(to, self.position);
                    }
                }
                return false;
            }
        }
    }
}
