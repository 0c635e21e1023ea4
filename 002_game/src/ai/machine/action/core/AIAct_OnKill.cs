/*
 * Defines a node whose OnStart and OnUpdate both throw a System.Exception instead of setting a
 * status.
 */
using System;
using game.ai.entity;
using game.ai.machine.vo;
using game.mono.data;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using pure.utils.tween;
using UnityEngine;

namespace game.ai.machine.action.core
{
    public class AIAct_OnKill : CpxAction
    {
        public bool playAnim;
        public float duration;
        public int maxAngles;
        public EaseType easeType;
        public float awayDuration;

        /// <summary>
        /// Because this throws, no context is fetched and no status is set before the exception
        /// leaves the node.
        /// </summary>
        protected override void OnStart(CpxInput input,CpxOutput output)
        {
            throw new Exception("method should be obsolute");
        }

        protected override BehaviorStatus OnUpdate(CpxInput input,CpxOutput output)
        {
            throw new Exception("method should be obsolute");
        }
    }
}
