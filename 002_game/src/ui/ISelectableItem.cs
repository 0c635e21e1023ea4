/*
 * List item view contract. An item holds its data, grid position, selection, depth, alpha and
 * tween settings, carries an IItemAction, joins or leaves a parent RectTransform and exposes a
 * ListEvent handler.
 */
using game.ai.entity;
using pure;
using UnityEngine;
using XLua;
using static game.ui.CellFade_Dll;
using pure.utils.events.simple;
using pure.utils.tween;
using UnityEngine.EventSystems;
using System.Collections;
using pure.lua;

namespace game.ui
{
    // 列表中条目的外观显示
    public interface ISelectableItem
    {
        IItemAction itemAction { get; set; }

        /// <summary>
        /// isDirty is read-only here; MarkDirty is the interface's only way to set it.
        /// </summary>
        bool isDirty { get; }
        void MarkDirty();

        int row { get; set; }
        int column { get; set; }
        int index { get; set; }
        void MoveTo(Vector2 position);
        void MoveTo(float x, float y);
        void SetScale(float sx, float sy);
        /// <summary>
        /// SetDepth takes an int while the depth property is a float.
        /// </summary>
        void SetDepth(int val);
        float alpha { get; set; }
        float depth { get; set; }

        bool selectable { get; set; }
        bool selected { get; set; }
        object data { get; set; }
        object referenceObject { get; }
        SimpleEvent<ListEvent> eventHandler { get; }

        void AddToParent(RectTransform parent);
        void RemoveFromParent(bool autoDispose);
        void DrawNow();
        void SetPrefab(GameObject prefab);
        Vector2 GetPreferSize();

        /// <summary>
        /// layerPolicy uses the LayerPolicy type nested in UIRendererBase.
        /// </summary>
        UIRendererBase.LayerPolicy layerPolicy { get; set; }
        bool useTween { get; set; }
        EaseType easeType { get; set; }
        float tweenDuration { get; set; }

        /// <summary>
        /// Fade returns an IEnumerator, so the caller steps through it as an iterator, with a start
        /// delay and an in or out direction.
        /// </summary>
        IEnumerator Fade(float delay, CellInOut inout);

        UIBehaviour GetInteractiveObject();
        T GetComponentInChildren<T>();
        Vector2 position { get; }
        bool rendering { get; }
        void Dispose();
    }
}
