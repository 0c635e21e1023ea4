/*
 * Looks up a GameObject by instance id and sets its active state. When activating, it plays the
 * first FxBulletPrefab_Dll found in the object or its children. The status is set to COMPLETE
 * before the lookup, so a missing object still ends the node.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.scene.asset;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneAct_SetGameObjectActive : SceneActBase
    {
        public int target;
        public bool active;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = CompStatus.COMPLETE;
            var obj = GameObjectUtils.InstanceIdToObject<GameObject>(target);
            if (obj)
            {
                GameObjectUtils.SetActive(obj, active);
                if (active)
                {
                    // GetComponentInChildren includes the object itself, but by Unity's default it
                    // skips inactive children.
                    var bullet = obj.GetComponentInChildren<FxBulletPrefab_Dll>();
                    if (bullet)
                        bullet.Play();
                }
            }
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {

            return BehaviorStatus.Success;
        }
    }

}
