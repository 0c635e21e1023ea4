using game.ai.entity;
using pure.assetdb;
using UnityEngine;


namespace game.mono.data.npc {
    /// <summary>
    ///   npc的功能表
    /// </summary>
    public abstract class NpcFuncData : MonoBehaviour {
        /// <summary>
        ///   开启模块
        /// </summary>
        public int moduleId = -1;
        public GameObject headIcon;
        public AssetPtr labelLua;
        public abstract int funcType { get; }
        public virtual bool useBody => false;

        public virtual bool useBackground {
            // Types below 100 and Generic get a background; keep this in mind when numbering new
            // NpcFunc values.
            get { return funcType < 100 || funcType == (int)NpcFunc.Generic; }
        }

        /// <summary>
        /// Without a headIcon, no label is attached; the module limited label hides itself by
        /// moduleId.
        /// </summary>
        public virtual void AddLabel(IModelEntity en) {
            if (!headIcon) return;

            var limit = new ModuleLimiteLabel(headIcon,moduleId);
            en.Attach(limit);
            // AssetPtr is cast to its string path; an empty path adds no Lua decoration.
            var st = (string)labelLua;
            if (!string.IsNullOrEmpty(st)) {
                limit.Add(new LabelDeco_Lua(st));
            }
        }
    }
}
