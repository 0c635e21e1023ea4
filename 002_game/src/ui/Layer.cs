/*
 * Wraps a UI transform as a layer that tracks its open mediators in order and decides which of
 * them are visible. At construction a Layer resolves its canvas (its own, or the nearest
 * parent's), its camera (null for overlay canvases) and its event system. Each add or remove
 * reruns update_sorting, which walks from the newest mediator down and hides everything beneath
 * the first one whose culling component sets hideBelow. LayerGroup builds one child Layer per
 * child transform and derives each child's depth from its index.
 */
using System;
using System.Collections.Generic;
using game.mediator;
using game.mediator.comp;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;
using pure.utils.memory;

namespace game.ui
{
    public class Layer
    {

        private readonly Canvas _selfCanvas;
        public LayerGroup parent { get; internal set; }
        public Transform transform{ get; }
        public RectTransform rect => transform as RectTransform;
        public EventSystem eventSystem { get; }
        public bool sceneRelated { get; }
        public Camera camera { get; }
        public string name { get; }
        public int index { get; }
        public Canvas canvas { get; protected set; }
        public int depth { get; set; }
        public Layer(int idx,Transform t,bool scRelated)
        {
            index = idx;
            transform = t;
            _selfCanvas = t.GetComponent<Canvas>();
            canvas = _selfCanvas ? _selfCanvas : t.GetComponentInParent<Canvas>();
            camera = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
            name = t.name;
            sceneRelated = scRelated;
            eventSystem = t.GetComponentInParent<EventSystem>();
        }
        public Layer(int idx,Transform t):this(idx,t,false)
        {
            
        }
        private bool _enabled = true;
        public bool enabled
        {
            get{return _enabled;}set
            {
                // Assigning the current value does nothing.
                if(enabled == value){return;}
                _enabled = value;
                if(_selfCanvas)
                {
                    _selfCanvas.enabled = value;
                }
                else
                {
                    GameObjectUtils.SetActive(canvas.gameObject, true);
                }
                // Sorting is rerun when enabling, or whenever the layer has its own canvas.
                if(_enabled || _selfCanvas)
                {
                    update_sorting();
                }
            }
        }

        public virtual void SetVisible(bool val)
        {
            if (_selfCanvas)
            {
                _selfCanvas.enabled = val;
            }
        }

        private List<MediatorCore> _openMediators = new List<MediatorCore>();
        public void AddMediator(MediatorCore med)
        {
            if(!_openMediators.Contains(med))
            {
                _openMediators.Add(med);
                update_sorting();
            }
        }

        /// <summary>
        /// Example: with mediators [A,B,C] where C's culling component has hideBelow, C stays
        /// visible and B and A are hidden. When the layer is disabled, act starts false and every
        /// mediator is hidden.
        /// </summary>
        private void update_sorting()
        {
            var act = _enabled;
            for (var i = _openMediators.Count-1; i >=0;i --)
            {
                var med = _openMediators[i];
                if (med.visible != act)
                {
                    med.visible = act;
                }
                if (!act)continue;
                var comp = med.GetMediatorComponent<MediatorComp_Culling>();
                if(comp!=null && comp.hideBelow)
                {
                    act = false;
                }
            }
        }

        public void RemoveMediator(MediatorCore med)
        {
            if(_openMediators.Remove(med))
            {
                update_sorting();
            }
        }

        /// <summary>
        /// Hides every mediator except exception, then clears the whole list, so exception is no
        /// longer tracked either.
        /// </summary>
        public void CloseAll(MediatorCore exception)
        {
            for (var i = 0; i < _openMediators.Count; i++)
            {
                if(_openMediators[i] != exception)_openMediators[i].Hide(null);
            }
            _openMediators.Clear();
        }
        /// <summary>
        /// Returns -1 when the mediator is not open; 0 is the bottom-most, oldest entry.
        /// </summary>
        public int GetChildIndex(MediatorCore med)
        {
            return _openMediators.IndexOf(med);
        }

        public void CloseAll()
        {
            CloseAll(null);
        }
    }

    public class LayerGroup : Layer
    {
        private readonly Layer[] _children;

        public int numChildren =>  _children.Length; 
        
        public LayerGroup(int id, Transform t,int d,bool scr) : base(id,t,scr)
        {
            depth = d;
            _children = new Layer[transform.childCount];
            for (var i = 0; i < transform.childCount; i++)
            {
                // Children all get index 0. Depth packs the child position above the group depth:
                // a group depth of 5 and child index 2 give (3<<16)+5 = 196613.
                _children[i] = new Layer(0,transform.GetChild(i))
                {depth = ((1 + i) << 16) + depth};
            }
        }

        public override void SetVisible(bool val)
        {
            base.SetVisible(val);
            for (var i = 0; i < _children.Length; i++)
            {
                _children[i].SetVisible(val);
            }
        }

        public Layer GetLayerByName(string layer)
        {
            for (var i = 0; i < _children.Length; i++)
            {
                var l = _children[i];
                if (l.name == layer)
                {
                    return l;
                }
            }
            return null;
        }

        /// <summary>
        /// Out-of-range indices give null rather than throwing.
        /// </summary>
        public Layer GetChildAt(int idx)
        {
            return idx<0 || idx>=_children.Length ?null: _children[idx];
        }
    }
}
