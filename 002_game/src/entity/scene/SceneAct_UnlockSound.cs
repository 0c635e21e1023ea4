/*
 * One-shot action that unlocks sound through SoloAudioListner_Dll as soon as it starts and then
 * reports success.
 */
using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;
using pure.utils.task;
using UnityEngine;
using game.manager;
using game.mono.mono;
using game.mono.manager;
using game.mediator;

using pure.stateMachine.core;
using XLua;
using pure.lua;
using pure.utils.task.interfaces;
using game.mono.interfaces;
using pure.scene;
using pure.utils.memory;

namespace game.entity.scene
{
    public class SceneAct_UnlockSound : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var scene = input.GetEntity<SceneEntity>();
            scene.Print("SceneAct_UnlockSound OnStart");
            var context = base.GetContext<RpxZero>(input);
            context.status = CompStatus.COMPLETE;
            SoloAudioListner_Dll.UnLockSound();

        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {

            // The work is done in OnStart, so each update only reports success.
            return BehaviorStatus.Success;
        }

    }
}
