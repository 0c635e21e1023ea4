/*
 * Holds one avatar part: its render slot, prefab and avatar info. PlayEffect puts each effect
 * prefab from the avatar info on the bone named for it and remembers those bones, so that Clear
 * can remove the prefabs again.
 */
using game.ai.entity.avatar;
using game.mono.avatar;
using pure.scene.asset;
using UnityEngine;

namespace game.utils.combine
{
    internal class AvatarPart
    {
        internal RenderSlot slot;
        internal GameObject prefab;
        internal AvatarInfo_Dll avatar;

        internal void PlayEffect(System.Collections.Generic.IDictionary<string, FbxBone_Dll> bones)
        {
            if (!avatar) return;
            var eff = avatar.effects;
            if (eff == null || eff.Length == 0) return;
            _bones = new FbxBone_Dll[eff.Length];
            for (int i = 0; i < eff.Length; i++)
            {
                FbxBone_Dll bn;
                // An effect whose bone name is missing leaves bn null. That null is stored anyway,
                // and Clear skips it.
                if (bones.TryGetValue(eff[i].bone, out bn))
                {
                    bn.prefab = eff[i].prefab;
                }

                _bones[i] = bn;
            }
        }

        internal void Clear()
        {
            if (_bones != null)
            {
                for (int i = 0; i < _bones.Length; i++)
                {
                    FbxBone_Dll bn = _bones[i];
                    if (bn) bn.prefab = null;
                }
            }

            _bones = null;
        }

        private FbxBone_Dll[] _bones;
    }
}
