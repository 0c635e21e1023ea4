/*
 * Applies configured physics values to the host entity once, when the node starts: each flag set
 * in mode copies its matching field (weight, collideLevel or orientInterpolate) onto the host's
 * physic object, then the node completes and every update reports success.
 */
using System.ComponentModel;
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree
{
    public sealed class SceneAct_CollideSetting : SceneActBase
    {
        /// <summary>
        /// The flags combine, so mode 0x5 writes weight and orientInterpolate but leaves
        /// collideLevel untouched.
        /// </summary>
        [System.Flags]
        public enum Mode
        {
            [Description("重量")]
            Weight = 0x1,

            [Description("碰撞等级")]
            CollideLevel = 0x2,

            [Description("转向插值率")]
            OrientInterpolate = 0x4,
        }

        public Mode mode;

        public float weight;

        public int collideLevel;

        public float orientInterpolate;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var e = input.host;
            var p = e.physic;
            // A host with no physic object skips all the writes, but the node still completes.
            if (p != null)
            {
                if((mode & Mode.Weight) != 0)p.weight = weight;
                if((mode & Mode.CollideLevel) != 0)p.collideLevel = collideLevel;
                if((mode & Mode.OrientInterpolate) != 0) p.orientInterpolate = orientInterpolate;
            }

            GetContext<DefaultContext>(input).status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }
    }

}
