/*
 * Spawns count copies of an NPC template once the scene has a follow target. Awake starts a
 * coroutine that waits one frame at a time until SceneCenter.followTarget is set. It then clones
 * the template's GameObject for each copy, gives the clone a fresh 64-bit id, marks it for
 * auto-creation, calls OnSceneStart and activates it.
 */
using game.manager;
using game.mono.data.npc;
using pure.utils.json;
using pure.utils.mathTools;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace mono.test
{
    public class CopyNpcInstance:MonoBehaviour
    {
        public int                  count               = 100;
        public NpcInstance_Dll      npc;

        protected void Awake()
        {
            StartCoroutine( do_awake() );
        }

        private IEnumerator do_awake()
        {
            while ( SceneCenter.followTarget == null )
            {
                yield return null;
            }

            // When count is 0 or negative, no clones are made.
            for(int i = 0; i < count; i++)
            {
                GameObject go = UnityEngine.Object.Instantiate(npc.gameObject);
                NpcInstance_Dll item = go.GetComponent<NpcInstance_Dll>();
                item.id = GUID.GenerateInt64();
                item.autoCreate = true;
                item.OnSceneStart();
                go.SetActive(true);
            }
        }
    }
}
