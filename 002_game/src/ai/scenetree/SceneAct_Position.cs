/*
 * Teleports the host, or the scene's follow target when forHost is set, to the position of a
 * GameObject found by instance id. When the camera is following the moved object, the camera moves
 * with it. All the work happens in OnStart; OnUpdate only reports the outcome.
 */
using game.ai.entity;
using game.manager;
using game.mono.data;
using game.mono.mono;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;
using pure.utils.debug;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneAct_Position:SceneActBase
    {
        public int location;
        public bool forHost;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            var go = GameObjectUtils.InstanceIdToObject<GameObject>(location);
            if (!go) {
                GlobalLogger.Error($"InstanceId {location} is not a gameObject");
                ctx.status=CompStatus.FAILURE ;
                return;
            }

            var  tar = forHost ? game.manager.SceneCenter.followTarget :input.host;
            var pos = go.transform.position;
            tar.MoveTo(pos);
            // The camera is moved in the same step, so it lands together with its target.
            if (tar == game.manager.SceneCenter.camCtrl.currentTarget) {
                game.manager.SceneCenter.camCtrl.MoveTo(pos);                
            }
            
              ctx.status=CompStatus.COMPLETE ;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
             var ctx = GetContext<DefaultContext>(input);
             // FAILURE from a missing location object becomes Failure here.
             return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
            
        }
    }
}
