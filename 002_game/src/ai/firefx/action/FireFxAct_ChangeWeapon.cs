using System.Collections;
using pure.assetdb;
using pure.behavior;
using game.ai.firefx.core;
using game.ai.firefx.input;
using pure.database.structure.tree;
using pure.scene.asset;
using pure.utils.timeScale;
using UnityEngine;

namespace game.ai.firefx.action
{
    public sealed partial class FireFxAct_ChangeWeapon : FirefxAction
    {
        // ___ VARS __________________________________________________________________

        public string        bone       = string.Empty;
        public string        prefab     = string.Empty;
        public float         time;
        public TimeScaleType timeScaleType;

        // ___ METHODS _______________________________________________________________

        private class Context : BTContext
        {
            /// <summary>
            /// These are cleared on reuse so a pooled context never holds a bone or coroutine from
            /// an earlier run.
            /// </summary>
            internal FbxBone_Dll   container;
            internal IEnumerator itor;

            protected override void Clean()
            {
                base.Clean();
                container = null;
                itor = null;
            }
        }

        /// <summary>
        /// Fails when no bone name is set, the host has no bone of that name, or the prefab is not set
        /// or not registered. Otherwise it starts a coroutine that loads the prefab and assigns it to
        /// that bone container.
        /// </summary>
        protected override void OnStart( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<Context>( input );

            // The assignment inside the condition keeps the found bone in the context so that Pick
            // can use it later.
            if( string.IsNullOrEmpty( bone ) || !(ctx.container = input.host.boneCollection.Select( bone )) )
            {
                ctx.status = CompStatus.FAILURE;
            }
            else
            {
                if( string.IsNullOrEmpty( prefab ) || !AssetUtils.Contains<GameObject>( prefab ) )
                {
                    ctx.status = CompStatus.FAILURE;
                    return;
                }

                ctx.itor = Pick( ctx );

                ctx.status = CompStatus.RUNING;
            }
        }

        /// <summary>
        /// Advances one step per OnUpdate through MoveNext and yields until the load finishes. It
        /// then checks the asset and the container again, since either may be gone by then.
        /// </summary>
        private IEnumerator Pick( Context ctx )
        {
            var loader = AssetUtils.Load<GameObject>( prefab , AssetLife.SceneLife );
            while( !loader.isDone ) yield return null;

            var p = loader.asset;

            if( !p )
            {
                ctx.status = CompStatus.FAILURE;
                yield break;
            }

            // The container can be destroyed or disabled while the load is pending.
            if( !ctx.container || ctx.container.isActiveAndEnabled == false )
            {
                ctx.status = CompStatus.FAILURE;
                yield break;
            }

            ctx.container.prefab = p;
            ctx.status = CompStatus.COMPLETE;
        }

        /// <summary>
        /// Keeps running while the coroutine has more steps, then reports Success, or Failure when the
        /// coroutine failed.
        /// </summary>
        protected override BehaviorStatus OnUpdate( FireFxInput input , FireFxOutput output )
        {
            var ctx = GetContext<Context>( input );
            if( ctx.status == CompStatus.FAILURE ) return BehaviorStatus.Failure;

            if( ctx.itor != null && ctx.itor.MoveNext() )
            {
                return BehaviorStatus.Running;
            }
            else
            {
                ctx.itor = null;
                if( ctx.status == CompStatus.FAILURE ) return BehaviorStatus.Failure;
                ctx.status = CompStatus.COMPLETE;
                return BehaviorStatus.Success;
            }
        }
    }
}
