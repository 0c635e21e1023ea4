/*
 * Registers a mesh plane with SceneCenter.distionGroup, waiting frame by frame until that group
 * exists.
 */
using System.Collections;
using game.manager;
using UnityEngine;
using pure.ticker;

namespace game.mono.screen {
    [RequireComponent( typeof( MeshRenderer ) )]
    public abstract class DistortPlane_Dll : MonoBehaviour {
        MeshRenderer _renderer;

        public Renderer GetRenderer()
        {
            return _renderer;
        }
        protected void OnEnable() {
            _renderer = GetComponent<MeshRenderer>();
            // Each enable starts its own coroutine; Unity stops it if the component is disabled
            // before the group appears.
            StartCoroutine( add_to_list() );
        }

        IEnumerator add_to_list() {
            // Polls once per frame until SceneCenter.distionGroup is a live object.
            while( true ){
                if( SceneCenter.distionGroup ) {
                    break;
                }
                yield return null;
            }
            SceneCenter.distionGroup.Add(this);
        }
    }
}
