/*
 * Finds a child by name in the host's bone collection and sets it active or inactive. When
 * activating, it also starts any FxBulletPrefab_Dll on that child. The node completes in OnStart
 * whether or not the child exists.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.scene.asset;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneAct_SetChildActive : SceneActBase
    {
        public string childName;
        public bool active;
        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            var child = input.host.boneCollection.Select(childName);
            if (child)
            {
                GameObjectUtils.SetActive(child.gameObject, active);
                if (active)
                {
                    // GetComponent looks only at the child itself, unlike the GameObject act,
                    // which also searches descendants.
                    var bullet = child.GetComponent<FxBulletPrefab_Dll>();
                    if (bullet)
                        bullet.Play();
                }
            }
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {

            return BehaviorStatus.Success;
        }
    }
}
