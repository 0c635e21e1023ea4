/*
 * Plain map icon: a pooled prefab labelled with a title, shown while its module is open, its model
 * is neither dead nor inactive, and the host is within the style's range.
 */
using game.mono.data;
using game.physic;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.UI;

namespace game.ui
{
    public class MapIcon_Simple : MapIconBase
    {
        private MapStyle _style;

        public MapIcon_Simple(string name, ai.entity.ISceneObject en, MapContainer_Dll con, MapStyle st, bool rt,
            int moduleId) : base(en, con, rt, moduleId)
        {
            _style = st;
            var go = GameObjectPool.Get(st.prefab, LifeMode.SceneLife);
            transform = go.GetComponent<RectTransform>();
            // Parented straight to the container's own transform and then deactivated, so it stays
            // hidden until UpdateNow sets active.
            transform.SetParent(con.transform, false);
            var tex = transform.GetComponentInChildren<Text>();
            if (tex)
                tex.text = name;

            GameObjectUtils.SetActive(go, false);
        }

        /// <summary>
        /// Passes -1 as the module id, which moduleOpen treats as always open.
        /// </summary>
        public MapIcon_Simple(string name, ai.entity.ISceneObject en, MapContainer_Dll con, MapStyle st, bool rt) : this(name, en, con, st, rt,-1)
        {
        }

        private bool get_visible(IMovable host)
        {
            if (!moduleOpen)
                return false;

            if (entity is ai.entity.IModelEntity om)
            {
                if (om.mode == ActionMode.Dead || om.mode == ActionMode.InActivate)
                {
                    return false;
                }
            }

            // Range is measured between the host's position and this icon's entity.
            return _style.range.InRange(host.position, entity.position);
        }

        public override bool UpdateNow(double now, ai.entity.IModelEntity host)
        {
            var vis = get_visible(host);
            active = vis;
            return vis;
        }
    }
}
