/*
 * One-shot setup. It makes the model the scene's follow target. It then finds or adds an
 * AudioListener on the model's IModelRenderer, disables it, and hands it to an InternalSoloAudio
 * component on the renderer's model object. OnStart and OnUpdate both end in failure.
 */
using game.ai.entity;
using game.manager;
using game.mono.mono;
using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;
using UnityEngine;

namespace game.ai.machine.action.core
{
    public class AIAct_InitCameraFollow : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var context = GetContext<RpxZero>(input);
            var model = input.GetEntity<IModelEntity>();
            SceneCenter.followTarget = model;
            var r = model.GetAttach<IModelRenderer>();

            if (r != null)
            {
                AudioListener comp = r.GetComponentInChildren<AudioListener>();
                GameObject o = r.model;
                // The check relies on Unity's object truth test; a new listener goes on r.model,
                // not on the renderer itself.
                if (!comp)
                {
                    comp = o.AddComponent<AudioListener>();
                }

                comp.enabled = false;
                o.AddComponent<InternalSoloAudio>().SetEar(comp);
            }

            context.status = CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Failure;
        }
    }
}
