/*
 * Attaches a ComplexRenderer to the model and copies this node's angle, mirror and face-camera
 * settings onto it. It then fills the renderer with children. Simple type adds one ChildRenderer
 * named by property. Complex type runs every child node between BeginAdd and EndAdd. The context
 * is marked COMPLETE at the start, and OnUpdate always returns Success.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace game.ai.machine.action.core
{
    public class AIAct_InitRenderer:CpxAction
    {
        public string property;
        public int supportAngle = 0;
        public int angleOffset = 0;
        public bool mirror = false;
        public float mirrorSector = 0;
        public bool faceCamera = false;
        public float faceCameraOffsetY;
        public RendererType type;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxZero>(input);
            ctx.status = CompStatus.COMPLETE; //立即执行，不播放动画
            var model = input.GetEntity<IModelEntity>();
            var cr=model.Attach(new ComplexRenderer());
            // The renderer starts with the model's current visibility, so a hidden model does not
            // show a new renderer.
            cr.visible = model.visible;
            cr.mirror = mirror;
            cr.supportAngle = supportAngle;
            cr.angleOffset = angleOffset;
            cr.mirrorSector = mirrorSector;
            cr.faceCamera = faceCamera;
            cr.faceCameraOffsetY = faceCameraOffsetY;
            switch (type)
            {
                case RendererType.Simple:
                    add_simple(cr);
                    break;
                case RendererType.Complex:
                    // BeginAdd receives the child node count up front. Each child node is then
                    // updated in index order with the same input and output, and EndAdd closes the
                    // batch.
                    cr.BeginAdd(numChildren);
                    for (var i=0;i<numChildren;i++)
                    {
                        GetChildAt(i).Update(input,output);
                    }
                    cr.EndAdd();
                    break;
                default:
                    // An unknown type throws only after the ComplexRenderer is already attached
                    // and configured.
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Adds exactly one child, using BeginAdd(1), Add and EndAdd. It has no bone binding, an
        /// empty requireBone, and the shared ZeroBuffer&lt;string&gt;.Buffer as its support list.
        /// </summary>
        private void add_simple(ComplexRenderer cr)
        {
            cr.BeginAdd(1);//增加一个子渲染器，自身的属性标识
            var child = new ChildRenderer()
            {
                name=property,
                boneMode=BoneBundleMode.None,
                requireBone=string.Empty,
                support=ZeroBuffer<string>.Buffer,
            };
            cr.Add(child);
            cr.EndAdd();
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
