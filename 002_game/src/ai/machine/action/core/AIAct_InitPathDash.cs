/*
 * Loads a middle and an end prefab for a guide dash line and attaches an Aux_GuideDash built from
 * them and the retry settings. OnStart does all the work. The context is marked COMPLETE first, so
 * a missing prefab only logs an error and the node still reports Success.
 */
using game.ai.auxliliary;
using game.ai.entity;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.debug;
using pure.stateMachine.machine;
using UnityEngine;

namespace game.ai.machine.action.core
{
    public class AIAct_InitPathDash : CpxAction
    {
        public string midePrefab;
        public string endPrefab;
        public float distance;
        public float retryInterval;
        public float retryThreshold;
        public float retryAnge;
        public float arriveDistance;
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxZero>(input);
            ctx.status = CompStatus.COMPLETE; //立即执行，不播放动画
            // Both loads must succeed in order. If the mid prefab is missing, the end prefab is
            // never read.
            var gObj=AssetUtils.Read<GameObject>(midePrefab);
            if (!gObj)
            {
                GlobalLogger.Error($"Guid Dash Line Mid Prefab {midePrefab} lost");
                return;
            }
            var endObj= AssetUtils.Read<GameObject>(endPrefab);
            if (!endObj)
            {
                GlobalLogger.Error($"Guid Dash Line End Prefab {endPrefab} lost");
                return;
            }
            // The distance and the three retry values go to Aux_GuideDash in the order it takes
            // them: interval, threshold, then angle.
            input.GetEntity<IModelEntity>().Attach
                (new Aux_GuideDash(gObj,endObj,distance,retryInterval,retryThreshold,retryAnge));
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
