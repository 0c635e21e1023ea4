/*
 * Animator state behaviour that, on each entry, asks AnimatorManager to add a clip described by
 * its own fields, but only when the animator runs an AnimatorOverrideController.
 */
using game.asset;
using pure.assetdb;
using pure.refactor.attributes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace game.mono.animator.cliploader
{
    //动画状态加载动画剪辑
	public abstract class AnimStateLoadClip_Dll : StateMachineBehaviour
    {
        /// <summary>
        /// Private IAnimClipInfo holder, so this behaviour can pass AnimatorManager the same shape
        /// of data as a pool entry.
        /// </summary>
        class Info : IAnimClipInfo
        {
            public string name;
            public int animKey;
            public string file;

            public AssetPtr[] follows;

			string IAnimClipInfo.GetClipName() => name;

			 string IAnimClipInfo.GetFile() => file;

			 int IAnimClipInfo.GetAnimKey() => animKey;

			 IList<AssetPtr> IAnimClipInfo.GetFollows() => follows;
		}

		[AssetPtrAttribute(typeof(AnimationClip))]
		public AssetPtr asset = new AssetPtr();
		public string clipName;
        public int animKey;
        public AssetPtr[] follows;

        private Info _info;

         public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
			if (!(animator.runtimeAnimatorController is AnimatorOverrideController aniOverride)) return;
            // Info is built on the first entry and reused, so field changes made after that are
            // not reflected.
            if (_info == null)
            {
                _info = new Info
                {
                    name = clipName,
                    animKey = animKey,

                    file = this.asset.file,
                    follows = follows,
                };
            }

            AnimatorManager.Add(animator, _info);
        }
    }
}
