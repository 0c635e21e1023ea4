/*
 * Tints model entities while they are inside an event area. Entry and exit events either set
 * colorIn or colorOut at once, when interval is at most 0.03 s, or start a coroutine that fades
 * from the current shader colour over interval seconds. Running fades are kept per entity id, so a
 * new event replaces the old one. OnDisable snaps each entity with a running fade to colorOut and
 * cancels the fade.
 */
using game.ai.entity;
using game.manager;
using pure.utils.task;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pure.utils.material;
using System;
using pure.stateMachine.interfaces;
using game.physic;

namespace game.mono.area
{
    public abstract class AreaTweenColor_Dll : MonoBehaviour
    {
        public Color colorIn  = new Color(193/255f,193/255f,193/255f,1);
        public Color colorOut = Color.white;
        public EventAreaInvoke_Dll   invoker;
        public float   interval = .1f;

        private Dictionary<long, CoroutineTask> _runnings = new Dictionary<long, CoroutineTask>();
        protected void OnEnable()
        {
            if (!invoker)
            {
                invoker = GetComponent<EventAreaInvoke_Dll>();
            }
            
            if(invoker) invoker.AddListener(on_enter_out);
        }

        private void on_enter_out(IMovable en, bool enter)
        {
            var mono = en as game.ai.entity.IModelEntity;
            if (mono == null)
                return;
            CoroutineTask t;
            if (interval <= .03)
            {
                var color = enter ? colorIn : colorOut;
                new ColorSetJob().Call(mono,color);
            }
            else
            {
                t = CoroutineTask.StartCoroutine(tween(mono, enter));
                // A second event for the same entity cancels its unfinished fade and takes its
                // slot.
                if (_runnings.ContainsKey(mono.id))
                {
                    _runnings[mono.id].Cancel();
                    _runnings[mono.id] = t;
                }
                else
                {
                    _runnings.Add(mono.id,t);
                }
            }
        }

        private IEnumerator tween(IModelEntity entity, bool fwd)
        {
            // Starts from whatever colour the main shader holds now, so an interrupted fade
            // continues from where it stopped.
            var raw = entity.shaderCollection.main.GetColor(ShaderProperty.Color);
            var end = fwd ? colorIn : colorOut;
            var start = Time.time;
            Color color;
            while (true)
            {
                var now = Time.time;
                var through = now - start;
                // Elapsed time over interval, clamped to 1 below: with interval 0.1 and 0.05 s
                // elapsed, t is 0.5 and the colour is halfway.
                var t = through / interval ;
                color = Color.Lerp(raw, end, Math.Min(t, 1));
                new ColorSetJob().Call(entity, color);
                // The last pass applies the exact end colour before the loop ends.
                if(t >= 1)
                    break;
                else 
                    yield return null;
            }
            _runnings.Remove(entity.id);
        }

        protected void OnDisable()
        {
            if(invoker) invoker.RemoveListener(on_enter_out);
            foreach (var kvp in _runnings)
            {
                // The entity is looked up again by id and may no longer exist.
                var mono = EntityManager.Find<IModelEntity>(kvp.Key);
                if(mono!=null) 
                    new ColorSetJob().Call(mono, colorOut);
                kvp.Value.Cancel();
            }
            _runnings.Clear();
        }
    }
}
