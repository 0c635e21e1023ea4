/*
 * Loads one tree asset named by file on a worker thread and passes every PanelSetting_Root tree in
 * it to PanelManager.ParseRoot. OnUpdate reports running until the thread marks the context
 * complete.
 */
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using pure.utils.debug;
using pure.utils.task;
using static game.mediator.PanelManager;

namespace game.entry {
    public class LoginAct_InitMediator : CpxLoginAction {
        public string file;

        protected override void OnStart(CpxInput input, CpxOutput output) {
            var ctx = this.GetContext<RpxZero>(input);
            ctx.status = CompStatus.RUNING;
            // file is passed as an argument, so the thread uses the value the field held when the
            // step started.
            ThreadSystem.Run<RpxZero, string>(start, ctx, file);
        }
        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            var ctx = this.GetContext<RpxZero>(input);
            return ctx.status.Get();
        }

        private static void start(RpxZero ctx, string file) {
            // The file path is turned into the asset ID used as the key in the tree sheet.
            string fileId = Asset_Tree.FileToID(file);
            var af = AssetDB.instance.SelectOne<Asset_Tree>(AssetType.Tree, fileId);
            // On every early return the error is logged and the step is marked finished.
            if (af==null) {
                GlobalLogger.Error($"{fileId} lost ");
                ctx.status = CompStatus.COMPLETE;
                return;
            }
            // The asset is read only if it is not done yet, so a tree that was already loaded is
            // reused.
            if (!af.isDone) {
                af.Read();
            }
            if (af.error) {
                GlobalLogger.Error($"{fileId} parse error ");
                ctx.status = CompStatus.COMPLETE;
                return;
            }

            var trees = af.GetTrees();
            foreach (var t in trees) {
                // Trees of any other type in the same file are ignored.
                if (t is game.mediator.setting.PanelSetting_Root ts) {
                    ParseRoot(ts);
                }
            }
            ctx.status = CompStatus.COMPLETE;
        }
    }
}
