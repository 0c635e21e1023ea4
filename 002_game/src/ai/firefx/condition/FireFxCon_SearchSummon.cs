/*
 * Collects the host's summons: every active model entity in EntityManager.everyOne whose Follow
 * target slot holds the host's id and that lies within sightData of the host. These are added to
 * the targets. The outcome is judged on input.newTargets after the add, not on how many this scan
 * found, and is fixed in OnStart.
 */
using game.manager;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;

 

namespace game.ai.firefx.condition
{
    /// <summary>
    /// 搜索我召唤的怪物
    /// </summary>
    [FireFxReg("搜索召唤怪")]
    public sealed class FireFxCon_SearchSummon : core.FirefxAction
    {
        public mono.range.SightData sightData;
        protected override void OnStart(input.FireFxInput input, input.FireFxOutput output) {
            var param = sightData;

            using (var searchTargets = new RecycleListVO<entity.IModelEntity>()) {
                var follower = input.host;
                var me       = follower.id;
                foreach (var item in EntityManager.everyOne) {
                    var model = item as entity.IModelEntity;
                    // Entities that are not model entities or are inactive are skipped before the
                    // costlier checks.
                    if (model == null) continue;
                    if (!model.active)
                        continue;

                    // An entity counts as summoned when its Follow slot equals the host's id.
                    if (model.targets.GetSlot(entity.TargetType.Follow) != me)
                        continue;

                    if (!param.InSight(follower, model, mono.range.SightWork.Hit))
                        continue;

                    searchTargets.list.Add(model);
                }

                // Matches are handed over in one batch once the scan ends.
                input.AddToTargets(searchTargets.list);
            }

            var ctx = GetContext<DefaultContext>(input);
            ctx.status = input.newTargets.Count > 0 ? CompStatus.COMPLETE : CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(input.FireFxInput input, input.FireFxOutput output) {
            var ctx = GetContext<DefaultContext>(input);
            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }
}
