/*
 * A one-shot scene action that first invokes the Lua levelLoaded callback, if one is attached, and
 * then asks SceneManager to start the scene. Afterwards it logs on the SceneEntity and sets its
 * context to COMPLETE.
 */
using UnityEngine;
using game.mono.manager;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using pure.lua;

namespace game.entity.scene
{
    public class SceneAct_CallStart : CpxAction
    {
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
			LuaManager.levelLoaded?.Invoke();

			SceneManager.CallSceneStart();

            var ett = input.GetEntity<SceneEntity>();
            ett.Print("SceneAct_CallStart OnStart");

            var context = GetContext<RpxZero>(input);
            context.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
			return BehaviorStatus.Success;
		}
    }
}
