/*
 * Reports true once, when the entity reaches a new jump path. check_jump_point keeps a jump_vo on
 * the control's blackboard under uuid, so the last area and path persist between checks. It sets
 * triggerChange only on the check where a different path is found.
 */
using game.ai.entity;
using game.mono.mono;
using game.physic;
using pure.physic;
using pure.stateMachine.machine;
using UnityEngine;

namespace game.ai.machine.condition.core {
    public class AICon_HasJumpPoint:CpxCondition {
        protected override bool CheckValidate(ref TransitionContext ctx) {
            var model = ctx.entity as IModelEntity;
            if (model == null) return false;
            jump_vo ret = check_jump_point(model, ctx.control.blackboard);
            // The object cast compares the reference directly and bypasses any overloaded == on
            // the path type.
            return ret != null && ret.triggerChange && (object) ret.pathfinder != null;
        }

        private class jump_vo {
            internal bool triggerChange;

            internal NavCppJumPath pathfinder;
            internal JumpArea_Dll area;
        }

        private jump_vo check_jump_point(IModelEntity model, pure.stateMachine.machine.Blackboard bb) {
            IPhysicScene scene = model.navScene;
            if (scene == null) return null;
            var ret = bb.Get<jump_vo>(uuid);
            if (ret == null) {
                ret = new jump_vo();
                bb.Set(uuid, ret);
            }
            
            // Cleared on every check, so each change is reported only once.
            ret.triggerChange = false;
            Vector3 origin = model.position;
            var area = JumpArea_Dll.FindArea(origin);
            // Still inside the same valid area means nothing is recomputed, and no change is
            // reported.
            if (area == ret.area && ret.area) return ret;
            // Inside a jump area, a path counts as new only when the area gives one that IsSame
            // does not match to the stored one; the area is remembered either way.
            if (area != null) {
                var path = area.FindPath(origin);
                if (path != null && !path.IsSame(ret.pathfinder)) {
                    ret.pathfinder = path;
                    ret.triggerChange = true;
                }
                ret.area = area;
                return ret;
            }
            // Outside any area, the scene search fills pathfinder by ref, and any success counts
            // as a change.
            ret.area = null;
            if (scene.TryFindJumpPath(model.position, ref ret.pathfinder)) {
                ret.triggerChange = true;
            }
            return ret;
        }
    }
}
