using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.input;
using pure.behavior;
using pure.utils.timeScale;
using pure.utils.tween;
using pure.utils.tween.calc;
using pure.utils.tween.converter;
using UnityEngine;

namespace game.ai.firefx.action
{
    /// <summary>
    /// 移动到目标位置
    /// </summary>
    public sealed class FireFxAct_TweenToTarget: FirefxAction
    {
        private class Context : BTContext
        {
            public Context()
            {
            }
        }
        
        public TargetType target;
        
        public float duration;
        public Vector3 offset;

        /// <summary>
        /// Does nothing on start; no target, duration or offset is used.
        /// </summary>
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            
        }
    }
}
