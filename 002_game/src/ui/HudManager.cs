/*
 * Keeps HUD elements on one UI layer in depth order and drives HUD tickers. Show and Hide maintain
 * the render list, and Update runs the ticker heap and then reorders siblings by depth. The static
 * constructor hooks clear into entity clearing, so all HUD state and the panel's children are
 * wiped together.
 */
using System; 
using System.Collections.Generic;
using game.ai.entity;
using game.manager;
using pure.database.structure;
using pure.ticker;
using pure.utils.mathTools;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.EventSystems;

namespace game.ui
{
   
    /**
     * UI 管理
     */
    public static class HudManager
    {
        
        private static readonly TickerHeap m_heap = new TickerHeap();

        private static readonly HudDepthComparer s_depth_compare = new HudDepthComparer();

        private static readonly List<IHud> m_renderers = new List<IHud>();

        static HudManager()
        {
            EntityManager.ClearCallback += new EntityManager.ClearAction(clear);
        }

        public static Layer layer
        {
            get;
            set;
        }

        public static RectTransform panel
        {
            get { return layer != null?layer.rect:null; }
        }
        
        /// <summary>
        /// Repeated Show calls leave a single entry.
        /// </summary>
        public static void Show(IHud hud)
        {
            if (!m_renderers.Contains(hud))
            {
                m_renderers.Add(hud);
            }
        }

        public static void Hide(IHud hud)
        {
            m_renderers.Remove(hud);
           
        }

        public static void AddTicker(ITicker hud)
        {
            m_heap.Add(hud);
        }

        public static void RemoveTicker(ITicker hud)
        {
            m_heap.Remove(hud);
        }

        /// <summary>
        /// Does nothing until a layer is set. Tickers run first; then renderers are sorted by
        /// ascending depth and given consecutive sibling indices, so higher depths come later among
        /// siblings and draw on top. A renderer without a transform is skipped without using up an
        /// index. Example: depths 3, 1, 2 get indices 2, 0, 1.
        /// </summary>
        public static void Update(double time)
        {
            if (layer == null)
                return;

            m_heap.Execute(time);

            //更新位置
            m_renderers.Sort(s_depth_compare);

            var i = 0;
            for (var a = 0; a < m_renderers.Count; a++)
            {
                if (m_renderers[a].transform)
                {
                    m_renderers[a].transform.SetSiblingIndex(i++);
                }
            }

        }


        /// <summary>
        /// Converts a screen point into the panel's local space using the layer camera; returns
        /// false and zero when no layer is set.
        /// </summary>
        public static bool TranslateToCanvas(Vector2 screenPos, out Vector2 pos)
        {
            if (layer == null)
            {
                pos = Vector2.zero;
                return false;
            }
            
            RectTransformUtility.ScreenPointToLocalPointInRectangle(panel, screenPos, layer.camera, out pos);
            return true;
        }

        /// <summary>
        /// Besides the lists, it also removes every child under the panel when the panel exists.
        /// </summary>
        private static void clear()
        {
            m_renderers.Clear();
            
            m_heap.Clear();

            if (panel)
            {
                GameObjectUtils.RemoveAllChildrent(panel);
            }
        }
        
        private class HudDepthComparer : ArrayObjectComparer<IHud>
        {
            protected override int CompareUnit(IHud a, IHud b)
            {
                return a.depth < b.depth ? -1 : 1;
            }
        }
    }

   
}
