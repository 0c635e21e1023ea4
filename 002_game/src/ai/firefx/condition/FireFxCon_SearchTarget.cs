/*
 * Searches for targets around the host in one pass at start. When rangeSource has the Buff bit,
 * the sight data is multiplied by the controller's fireRangeMul first. The found entities are
 * filtered by hit-proof and dodge checks and added to the targets. The outcome is Success if
 * newTargets is non-empty after the add, else Failure, and OnUpdate replays it.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;
using pure.utils.timeScale;
 

namespace game.ai.firefx.condition
{
    /// <summary>
    /// 检索释放者的敌人
    /// </summary>
    [FireFxReg("搜索使用者目标")]
    public sealed class FireFxCon_SearchTarget : core.FirefxAction
    {
        public enums.BuffPropertySource   rangeSource;
        public mono.range.SightData       sightData;
        public entity.Relation            mode;
        public bool                       isExecute;

        protected override void OnStart(input.FireFxInput input, input.FireFxOutput output) {
            var param = sightData;
            if ((rangeSource & enums.BuffPropertySource.Buff) != 0) {
                var skill = param * input.ctrl.fireRangeMul;
                param = skill;
            }
            search(input, param, mode, isExecute);
            var ctx = GetContext<DefaultContext>(input);
            ctx.status = input.newTargets.Count > 0 ? CompStatus.COMPLETE :
                             CompStatus.FAILURE;
        }

        /// <summary>
        /// The order matters: the search fills the list, the hit-proof and dodge checks prune it,
        /// and only the survivors are added to targets.
        /// </summary>
        private static void search(input.FireFxInput input, mono.range.SightData sight, entity.Relation r, bool isExecute) {
            using (var searchTargets = new RecycleListVO<entity.IModelEntity>()) {
                var me = input.host;
                var _entityList = searchTargets.list;
                // 搜索
                input.SearchTarget(me.position, me.orientation, sight, r, isExecute, _entityList);
                // 检查击中
                var area = new entity.HitSearchArea
                           {
                               position = me.position,
                               orient   = me.orientation,
                               sight    = sight,
                           };
                input.CheckHitProof(_entityList, r, area);
                input.CheckDodge(_entityList, r);
                input.AddToTargets(_entityList);
                // DestroyBullet is called with the same sight data after the targets are added.
                input.DestroyBullet(sight);
            }
        }

        protected override BehaviorStatus OnUpdate(input.FireFxInput input, input.FireFxOutput output) {
            var ctx = GetContext<DefaultContext>(input);
            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success :
                       BehaviorStatus.Failure;
        }
    }
}
