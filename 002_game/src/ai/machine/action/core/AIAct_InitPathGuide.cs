/*
 * Attaches an Aux_GuideArrow configured with a prefab name, interval, threshold and angle, all in
 * OnStart. The context is marked COMPLETE first. If the prefab name cannot be parsed, an error is
 * logged, nothing is attached, and the node still returns Success.
 */
using game.ai.auxliliary;
using game.ai.entity;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.debug;
using pure.stateMachine.machine;

namespace game.ai.machine.action.core
{
    public class AIAct_InitPathGuide : CpxAction
    {
        public string prefab;
        public float interval;
        public float threshold;
        public float angel;
        
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxZero>(input);
            ctx.status = CompStatus.COMPLETE; //立即执行，不播放动画
            string path;
            // Only the success of ParseFile decides whether to attach. Aux_GuideArrow receives the
            // original prefab string.
            if (!PrefabLoader.ParseFile(prefab,out path))
            {
                GlobalLogger.Error($"Guide Prefab {prefab} lost");
                return;
            }
            
            input.GetEntity<IModelEntity>().Attach
                (new Aux_GuideArrow(prefab,interval,threshold,angel));
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
