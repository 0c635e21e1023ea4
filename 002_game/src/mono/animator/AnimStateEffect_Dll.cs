/*
 * Animator state behaviour that spawns an effect when its state is entered. It either hands the
 * prefab to a named FbxBone_Dll under the animator, or takes a pooled bullet, places it at the
 * animator's position and plays it for duetime. _running blocks a second spawn until the state
 * exits.
 */
using pure.scene.asset;
using pure.utils.memory;
using pure.utils.debug;
using UnityEngine;

namespace game.mono.animator
{
	//挂在动画状态 创建fx特效
	public abstract class AnimStateEffect_Dll : StateMachineBehaviour
    {
        public GameObject prefab;
        public string boneName;
        public float duetime = 1f;
        FbxBone_Dll _bone;

        public bool attachToBody = false;
        bool _running = false;


         public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (!prefab) return;
            if (_running) return;

            _running = true;
            if (attachToBody)
            {
                // The bone list is borrowed from a recycle wrapper and handed back when the using
                // block ends; the first child bone whose name equals boneName is used.
                using (var ra_bones = new RecycleListVO<FbxBone_Dll>())
                {
                    var bones = ra_bones.list;

                    animator.GetComponentsInChildren<FbxBone_Dll>(bones);
                    for (int i = 0; i < bones.Count; i++)
                    {
                        if (bones[i].name == boneName)
                        {
                            _bone = bones[i];
                            break;
                        }
                    }

                    if (_bone)
                    {
                        _bone.prefab = prefab;
                    }
                }
            }
            else
            {
                var go = GameObjectPool.Get(prefab, LifeMode.SceneLife);
                var bullet = go.GetComponent<FxBulletPrefab_Dll>();
                if (bullet)
                {
                    go.transform.position = animator.transform.position;
                    go.SetActive(true);
                    bullet.Play(duetime);
                }
                else
                {
                    // A pooled object without FxBulletPrefab_Dll is handed back to the pool before
                    // the error is logged, so it does not stay checked out.
                    GameObjectPool.Back(go);

                    GlobalLogger.Error($"{go} has no FxBulletPrefab_Dll");
                }
            }
        }

         public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Only the bone path needs cleanup here; pooled bullets are not touched on exit.
            if (_bone)
            {
            	_bone.prefab = null;
            }
            _bone = null;
            _running = false;
        }
    }
}
