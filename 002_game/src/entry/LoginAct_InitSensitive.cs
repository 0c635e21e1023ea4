/*
 * Loads the sensitive-word file for the current language setting on a worker thread. The step runs
 * until the thread marks it complete.
 */
using pure.behavior;
using pure.database.structure.tree;
using pure.cpp;
using pure.lang;
using pure.stateMachine.machine;
using pure.utils.task;

namespace game.entry {
    public class LoginAct_InitSensitive : CpxLoginAction {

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

            var lang = UILangManager.GetLangSetting();
            // Any setting containing "zh", in any case, is mapped to zh_cn. For example, "ZH_TW"
            // lowercases to "zh_tw" and loads the zh_cn file.
            if (lang.ToLower().Contains("zh")) {
                lang = "zh_cn";
            }
            string file = UILangManager.GetSenstivieFile(lang);

            CppSensitive.Load(file, true);
            ctx.status = CompStatus.COMPLETE;
        }
    }
}
