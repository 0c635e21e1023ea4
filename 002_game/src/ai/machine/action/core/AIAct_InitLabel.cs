/*
 * Attaches a label built from a prefab and decorated with a Lua script, all within OnStart. The
 * context is marked COMPLETE before any checks, so the node finishes with Success even when no
 * label is attached.
 */
using game.ai.entity;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.lua;
using pure.stateMachine.machine;
using UnityEngine;

namespace game.ai.machine.action.core
{
    public class AIAct_InitLabel:CpxAction
    {
        public string prefab;
        public string lua;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxZero>(input);
            ctx.status = CompStatus.COMPLETE; //立即执行，不播放动画
            var model = input.GetEntity<IModelEntity>();
            // If any guard fails, OnStart returns silently and attaches nothing: the Lua manager
            // is not yet initialised, the script name is null or empty, or the prefab is not a
            // known GameObject asset.
            if (!LuaManager.inited) return;
            if (string.IsNullOrEmpty(lua)) return;
            if (!AssetUtils.Contains<GameObject>(prefab))return;
            var gObj= AssetUtils.Read<GameObject>(prefab,AssetLife.SceneLife);
            // Attach returns the new SimpleLabel, so the LabelDeco_Lua is added to that same
            // label.
            model.Attach(new SimpleLabel(gObj)).Add(new LabelDeco_Lua(lua));
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
