/*
 * Two actions set up HUD display on a model entity. AIAct_HudRenderer follows the same path as the
 * sequence child-renderer action: it completes the context and, if a ComplexRenderer is attached,
 * records hudName in renderCollection and adds a HudChildRenderer carrying the bone, support,
 * setting and lua values. AIAct_InitHudLabel reads a prefab through a PrefabLoader and attaches a
 * HudLabel built from that prefab and labelName. Both return Success from every OnUpdate.
 */
using dl.entity.label;
using game.ai.entity;
using pure.stateMachine.machine;
using UnityEngine;

namespace dl.sequence.entity {
    public class AIAct_HudRenderer : CpxAction
    {
        //目标HUD资源
        public string hudName;
        //必须存在的骨骼 标记
        public string requireBone;
        //骨骼控制器
        public BoneBundleMode boneMode;
        //支持的动作
        public string[] support;
        public ChildRendererType type;
        //静态配置
        public ChildRendererSetting setting;
        //生命周期代理 Lua
        public string lua;
       

        protected override void OnStart(CpxInput input, CpxOutput output) {
            var entity = input.GetEntity<IModelEntity>();
            base.GetContext<RpxZero>(input).status =
                pure.database.structure.tree.CompStatus.COMPLETE;
            var render = entity.GetAttach<ComplexRenderer>();
            if (render == null) {
                return;
            }

            // hudName serves as both the collection entry and the child's name, so the two stay
            // matched.
            entity.renderCollection.Add(hudName);

            var child = new HudChildRenderer() {
                name = hudName,
                requireBone = requireBone,
                boneMode = boneMode,
                support = support,
                setting = setting,
                lua = this.lua,
            };
            render.Add(child);
        }

        protected override pure.behavior.BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return pure.behavior.BehaviorStatus.Success;
        }
    }

    public class AIAct_InitHudLabel: CpxAction{
        public string prefab;
        public string labelName;

        protected override void OnStart(CpxInput input, CpxOutput output) {
            var entity = input.GetEntity<IModelEntity>();
            var asset = new pure.assetdb.PrefabLoader();
            // Read runs before asset.prefab is used, since the label is constructed from that
            // prefab.
            asset.Read(prefab);
            entity.Attach(new HudLabel(asset.prefab, labelName));
        }

        protected override pure.behavior.BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return pure.behavior.BehaviorStatus.Success;
        }
    }
    
    
}
