/*
 * ScriptableObject that lists animation clip entries and looks them up by animKey. Each entry is
 * exposed as IAnimClipInfo from its serialized name, key, asset file and follow assets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using game.asset;
using pure.assetdb;
using UnityEngine;

namespace game.mono.animator.cliploader
{
	//动画剪辑资源池
	public abstract class AnimClipPool_Dll : ScriptableObject
    {
        [Serializable]
        public class Clip:IAnimClipInfo
        {
            string IAnimClipInfo.GetClipName() => name;

            int IAnimClipInfo.GetAnimKey() => animKey;
            public string name;
            public int animKey;
            public AssetPtr asset;
            public AssetPtr[] follows;
             string IAnimClipInfo.GetFile() => asset.file;

             IList<AssetPtr> IAnimClipInfo.GetFollows() => follows;
        }

        public Clip[] clips = new Clip[0];

        Dictionary<int, Clip> _pool;
        void build()
        {
            // The dictionary is built on the first lookup and never rebuilt, so edits to clips
            // after that are not seen; a repeated animKey makes Dictionary.Add throw.
            if (_pool != null) return;

            _pool = new Dictionary<int, Clip>(clips.Length);
            for (int i = 0; i < clips.Length; i++)
            {
                _pool.Add(clips[i].animKey, clips[i]);
            }
        }

        public bool TryGet(int key, out IAnimClipInfo state)
        {
            build();
            if (_pool.TryGetValue(key, out var clip))
            {
                state = clip;
                return true;
            }

            state = null;
            return false;
        }
    }
}
