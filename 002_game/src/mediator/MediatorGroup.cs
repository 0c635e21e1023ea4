/*
 * Tracks the culling components of shown panels and sorts them by depth on a deferred UI rebuild.
 * The result decides which layers stay enabled and whether the 3D scene renders. Add and Remove
 * change a pending set and mark the group dirty. The rebuilder later calls OnRebuild, which
 * snapshots the set into a sorted list and walks it from the deepest entry down. While the group
 * is hidden, dirty marks are held and replayed by SetVisible(true). All access goes through one
 * static instance.
 */
using System.Collections.Generic;
using game.mediator.setting;
using game.mediator.comp;
using pure.database.structure;
using pure.ui;
using pure.utils.memory;
using game.manager;
using game.ui;

using UnityEngine;
namespace game.mediator
{
    public class MediatorGroup : IUIRebuildElement
    {
        private static MediatorGroup instance = new MediatorGroup();
        /// <summary>
        /// _pending is the unordered membership; _culls is the sorted snapshot rebuilt from it on
        /// each rebuild.
        /// </summary>
        private HashSet<MediatorComp_Culling> _pending = new HashSet<MediatorComp_Culling>();
        private List<MediatorComp_Culling> _culls = new List<MediatorComp_Culling>();
        /// <summary>
        /// Collapses any number of changes between two rebuilds into a single rebuild request.
        /// </summary>
        private bool _sortInvalid;
        private bool _visible = true;
        private static readonly view_compare s_compare = new view_compare();
        public static void Add(MediatorComp_Culling comp)
        {
            instance.add_comp(comp);
        }
        public static void Remove(MediatorComp_Culling comp)
        {
            instance.remove_comp(comp);
        }
        public static void SetVisible(bool val)
        {
            instance.set_visible(val);
        }
        static Layer root()
        {
            return CanvasManager.uiGroup;
        }
        void add_comp(MediatorComp_Culling comp)
        {
            if (_pending.Contains(comp)) return;
            _pending.Add(comp);
            mark_dirty();
        }
        void remove_comp(MediatorComp_Culling comp)
        {
            if (_pending.Remove(comp))
            {
                mark_dirty();
            }
        }
        /// <summary>
        /// Only the first change after a rebuild requests one. While hidden, the flag is still set
        /// so that set_visible can request the rebuild later.
        /// </summary>
        void mark_dirty()
        {
            if (_sortInvalid) return;
            _sortInvalid = true;
            if (!_visible) return;
            UIRebuilder.MarkDirtyForRebuild(this);
        }
        void IUIRebuildElement.OnRebuild()
        {
            // Returning while hidden leaves _sortInvalid true, so the pending work survives until
            // the group is shown again.
            if (!_visible) return;
            if (!_sortInvalid) return;
            _sortInvalid = false;
            sort_mediator();
            hide_layer();
            show_hide_scene();
        }
        void set_visible(bool value)
        {
            // Hiding the group also hides the root UI layer. Showing it again requests any rebuild
            // that was deferred while it was hidden.
            if (_visible == value) return;
            _visible = value;
            root().SetVisible(value);
            if (_visible && _sortInvalid)
            {
                UIRebuilder.MarkDirtyForRebuild(this);
            }
        }
        void show_hide_scene()
        {
            // The last entry has the highest depth. The first active comp found with hideScene
            // turns the scene off; if none has it, the scene is turned on.
            for (int i = _culls.Count - 1; i >= 0; i--)
            {
                MediatorComp_Culling comp = _culls[i];
                if (!comp.hideScene) continue;
                set_scene_active(false);
                return;
            }
            set_scene_active(true);
        }
        /// <summary>
        /// Each target is null-checked, so a missing camera, projector or scene group is skipped.
        /// </summary>
        static void set_scene_active(bool val)
        {
            var c = SceneCenter.mainCamera;
            if (c)
            {
                c.enabled = val;
            }
            if (SceneCenter.shadowProjector)
            {
                GameObjectUtils.SetActive(SceneCenter.shadowProjector.gameObject, val);
            }
            if (CanvasManager.sceneGroup!=null)
            {
                CanvasManager.sceneGroup.enabled = val;
            }
        }
        void hide_layer()
        {
            // Re-enables each layer walked and marks its mediator visible, stopping at the topmost
            // hideBelow comp, which is passed to CanvasManager.UpdateLayer; with none it passes
            // null. Setting visible must come before the hideBelow check, because hideBelow reads
            // visible through active.
            for (int i = _culls.Count - 1; i >= 0; i--)
            {
                var comp = _culls[i];
                comp.layer.enabled = true;
                //允许下次重绘
                comp.mediator.visible = true;
                if (!comp.hideBelow) continue;
                CanvasManager.UpdateLayer(comp.layer);
                return;
            }
            CanvasManager.UpdateLayer(null);
        }
        void sort_mediator()
        {
            _culls.Clear();
            _culls.AddRange(_pending);
            _culls.Sort(s_compare);
        }

        class view_compare : ArrayObjectComparer<MediatorComp_Culling>
        {
            protected override int CompareUnit(MediatorComp_Culling a, MediatorComp_Culling b)
            {
                // Sorts ascending by depth, so the list ends with the deepest comp. Ties return 1
                // either way and keep no fixed order.
                return a.depth < b.depth ? -1 : 1;
            }
        }
    }
}
