/*
 * Attaches an Aux_SummonNpc helper to the host, passing this action (with its prefab, machine,
 * qty, ranges, duration and symbiosis settings) and the input root, then completes at once.
 * Anything that follows is left to the attached helper after this step returns Success.
 */
using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.input;
using pure.behavior;
using pure.database.structure.tree;
using UnityEngine;

namespace game.ai.firefx.action
{
    /// <summary>
    /// 循环召唤npc
    /// </summary>
    public sealed class FireFxAct_Summon: FirefxAction
    {
        public string prefab;
        public string machine;
        public int qty;
        public Vector2 distanceRange;
        public Vector2 angleRange;
        public float duration;
        public bool symbiosis;
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            input.host.Attach(new Aux_SummonNpc(input.host, this, input.root));

            var ctx = GetContext<DefaultContext>(input);
            ctx.status = CompStatus.COMPLETE;
        }
        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
