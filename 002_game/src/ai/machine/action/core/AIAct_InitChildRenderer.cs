/*
 * One-shot setup. It builds a child renderer of the kind chosen by type, gives it this action's
 * name, bone, bone mode, support and setting values, and adds it to the model's ComplexRenderer.
 * It then registers the renderer's name in the model's render collection. OnUpdate always returns
 * failure.
 */
using System;
using game.ai.entity;
using pure.behavior;
using pure.stateMachine.machine;
using pure.database.structure.tree;

namespace game.ai.machine.action.core
{
    public class AIAct_InitChildRenderer : CpxAction
    {
        public string name;
        public string requireBone;
        public BoneBundleMode boneMode;

        public string[] support;
        public ChildRendererType type;
        public ChildRendererSetting setting;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            // The model is expected to already carry a ComplexRenderer attachment for the Add call
            // below.
            var comp=model.GetAttach<ComplexRenderer>();
            var render = get_renderer();
            comp.Add(render);
            // The name registered here is render.name, which get_renderer copied from this
            // action's name field.
            model.renderCollection.Add(render.name);
        }

        /// <summary>
        /// Each renderer kind receives the same five values, so a new ChildRendererType needs its
        /// own case with the same fields.
        /// </summary>
        private IChildRenderer get_renderer()
        {
            IChildRenderer render;
            switch (type)
            {
                case ChildRendererType.Simple:
                    render = new ChildRenderer
                    {
                        name = name,
                        requireBone = requireBone,
                        boneMode = boneMode,
                        support = support,
                        setting = setting,
                    };
                    break;
                case ChildRendererType.Combine:
                    render = new CombineChildRenderer()
                    {
                        name = name,
                        requireBone = requireBone,
                        boneMode = boneMode,
                        support = support,
                        setting = setting,
                    };
                    break;
                case ChildRendererType.Mount:
                    render = new MountRenderer()
                    {
                        name = name,
                        requireBone = requireBone,
                        boneMode = boneMode,
                        support = support,
                        setting = setting,
                    };
                    break;
                // An unlisted type throws before anything is added, so OnStart leaves the model
                // unchanged.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return render;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Failure;
        }
    }
}
