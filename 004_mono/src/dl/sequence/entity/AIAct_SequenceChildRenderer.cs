/*
 * Marks the context complete, then, only when the entity already carries a ComplexRenderer,
 * registers name in the entity's renderCollection and adds a SeqChildRenderer filled from this
 * action's fields. Without that renderer the action adds nothing, yet it still completes, and
 * OnUpdate always returns Success.
 */
using game.ai.entity;
using pure.stateMachine.machine;
using UnityEngine;


namespace dl.sequence.entity {

    /// <summary>
    /// 添加渲染组件
    /// </summary>
    public class AIAct_SequenceChildRenderer : CpxAction {
        public string requireBone;
        public BoneBundleMode boneMode;
        /// <summary>
        /// Declared with new, so it hides an inherited name member; this value is used both as the
        /// renderCollection entry and as the child renderer's name.
        /// </summary>
        public new string name;
        public string[] support;
        public ChildRendererType type;
        public ChildRendererSetting setting;
        public ChildRendererFrameType frameType;
        


        protected override void OnStart(CpxInput input, CpxOutput output) {
            var entity = input.GetEntity<IModelEntity>();
            base.GetContext<RpxZero>(input).status =
                pure.database.structure.tree.CompStatus.COMPLETE;
            var render = entity.GetAttach<ComplexRenderer>();
            if (render == null) {
                return;
            }

            entity.renderCollection.Add(name);

            var child = new SeqChildRenderer() {
                name = name,
                requireBone = requireBone,
                boneMode = boneMode,
                support = support,
                setting = setting,
                frameType = frameType,
            };
            render.Add(child);
        }

        protected override pure.behavior.BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return pure.behavior.BehaviorStatus.Success;
        }
    }//class
}
