using System.Collections.Generic;
using game.ai.entity;
using game.ai.scenetree;
using game.manager;
using game.mono.ai;
using game.mono.mono;
using game.mono.range;
using pure.refactor.attributes;
using pure.utils.events.simple;
using UnityEngine;

namespace game.mono.area
{
    [DisallowMultipleComponent]
    public abstract class AreaSkillTrigger_Dll : TickableMono
    {
        public class SkillEvent
        {
            public string           name;
            public IModelEntity entity;
        }

        public static readonly SimpleEvent<SkillEvent> triggers = new SimpleEvent<SkillEvent>();
        public          Range_Data        range;
        public          string            key;
        [SerializeField][PropertyDescriptor("行为源")]
        SceneActData_Dll                _source;
        List<SceneActRunner_Normal> _runners = new List<SceneActRunner_Normal>();
        
        protected override void OnEnable()
        {
            base.OnEnable();
            if (!_source)
            {
                #if UNITY_EDITOR
                    Debug.LogErrorFormat(gameObject,"{0} 行为源为空！",this);
                #endif
                return;
            }
            triggers.AddListener(on_trigger);
        }

        private void on_trigger(SkillEvent evt)
        {
            if(evt.name != key) return;
            if(evt.entity == null || ! evt.entity.active) return;
            if (!range.InRange(evt.entity.position, transform.position)) return;
            var runner =  new SceneActRunner_Normal(_source.GetControl());
            _runners.Add(runner);
            runner.SetEntity(evt.entity);
            runner.Enter();
        }

        public override void Tick(double now)
        {
            for (int i = 0, l = _runners.Count; i < l; i++)
            {
                var n = _runners[i];
                n.Tick(now);
                if (n.Done)
                {
                    _runners.RemoveAt(i);
                    i--;
                    l--;
                }
            }
        }

        private void destory_tree()
        {
            for (int i = 0, l = _runners.Count; i < l; i++)
            {
                _runners[i].Exit();
            }
            _runners.Clear();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            destory_tree();
            triggers.RemoveListener(on_trigger);
        }
    }
}
