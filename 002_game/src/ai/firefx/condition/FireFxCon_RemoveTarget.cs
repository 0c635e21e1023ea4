/*
 * Filters the fire-fx input's new targets against a sight area around the host. The check covers
 * entities whose relation to the host overlaps mode and that lie inside the sight area at the
 * host's position and orientation. The list is passed to ArrayUtils.RemoveOn together with that
 * check. When rangeSource has the Buff bit, the sight data is first multiplied by the controller's
 * fireRangeMul. The result is decided once in OnStart: Success if any new targets remain, else
 * Failure, and OnUpdate replays it.
 */
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;
using pure.utils.timeScale;
 

namespace game.ai.firefx.condition
{
    /// <summary>
    /// 去除符合关系且在范围内的目标
    /// </summary>
    [FireFxReg("去除类型目标")]
    public sealed class FireFxCon_RemoveTarget : core.FirefxAction
    {
        public enums.BuffPropertySource   rangeSource;
        public mono.range.SightData       sightData;
        public entity.Relation            mode;
        private struct remove_filter : ArrayUtils.ICheck<entity.IModelEntity>
        {
            public UnityEngine.Vector3 center;
            public mono.range.SightData sd;
            public float orient;

            public entity.IModelEntity me;
            public entity.Relation     mode;
            public bool Check(entity.IModelEntity v) {
                // The relation test comes first, so the sight test runs only for entities with a
                // matching relation.
                if ((mode & me.GetRelationTo(v)) == 0)
                    return false;
                return sd.InSight(center, orient, v, mono.range.SightWork.Hit);
            }
        }

        protected override void OnStart(input.FireFxInput input, input.FireFxOutput output) {
            var param = sightData;
            if ((rangeSource & enums.BuffPropertySource.Buff) != 0) {
                // The configured sightData field is not changed; only the local copy is scaled.
                var skill = param * input.ctrl.fireRangeMul;
                param = skill;
            }

            var filter = new remove_filter
                         {
                             center = input.host.position,
                             orient = input.host.orientation,
                             sd     = param,
                             me     = input.host,
                             mode   = mode,
                         };
            ArrayUtils.RemoveOn(input.newTargets, filter);
            var ctx = GetContext<DefaultContext>(input);
            // The outcome depends on the list as a whole after filtering, not on how many entries
            // were removed.
            ctx.status = input.newTargets.Count > 0 ? CompStatus.COMPLETE :
                             CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(input.FireFxInput input, input.FireFxOutput output) {
            var ctx = GetContext<DefaultContext>(input);
            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success :
                       BehaviorStatus.Failure;
        }
    }
}
