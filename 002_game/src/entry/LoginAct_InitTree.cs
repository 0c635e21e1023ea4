/*
 * Reads every tree asset that is not yet available on a worker thread, then marks the context
 * complete. Updates report the context status until then.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using pure.utils.task;

namespace game.entry {
    public class LoginAct_InitTree : CpxLoginAction {

        protected override void OnStart(CpxInput input, CpxOutput output) {
            var ctx = this.GetContext<RpxZero>(input);

            ctx.status = CompStatus.RUNING;
            ThreadSystem.Run(start, ctx);
        }
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            var ctx = this.GetContext<RpxZero>(input);

            return ctx.status.Get();
        }
        private static void start(IBTContext ctx) {

            var sheet = pure.assetdb.AssetDB.instance.Sheet(pure.assetdb.AssetType.Tree);
            // The sheet is copied to an array of Asset_Tree, which is then walked by index.
            var trees = sheet.ToArray<pure.assetdb.Asset_Tree>();

            for (int i = 0; i < trees.Length; ++i) {
                if (!trees[i].available) {
                    trees[i].Read();
                }
            }
            ctx.status = CompStatus.COMPLETE;
        }
    }
}
