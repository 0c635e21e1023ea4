/*
 * Gives the resolved target entity a temporary antiHit bonus, keyed by the controlling vo's uuid
 * and expiring at now + duration. The step completes in OnStart. A lost target, or one without
 * data, is logged as an error, and a missing ctrl or vo adds nothing.
 */
using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.ai.machine.vo;
using game.ai.scenetree;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.firefx.action
{
    /// <summary>
    /// 令目标获得一个ahti加成
    /// </summary>
    public sealed class FireFxAct_TempAntiHit: FirefxAction
    {
        public TargetObject target;
        public float duration;
        public int antiHit;
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = CompStatus.COMPLETE;
            if (!target.TryGet(input.host, out IModelEntity en) || en.data == null)
            {
                pure.utils.debug.GlobalLogger.Error($"target :{target.mode}, {target.id} is lost");
                return;
            }
            var data = input.ctrl?.vo;
            if(data!=null)
                en.antiHit.Add(data.uuid, antiHit, input.now + duration);
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
