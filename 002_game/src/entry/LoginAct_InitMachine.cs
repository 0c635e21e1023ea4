/*
 * Reads every machine asset except the login machine on a worker thread. OnUpdate reports the
 * context status, which the thread sets to complete when it is done.
 */
using System.Collections.Generic;

using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.task;

namespace game.entry {
    public class LoginAct_InitMachine : CpxLoginAction {

        protected override void OnStart(pure.stateMachine.machine.CpxInput input, pure.stateMachine.machine.CpxOutput output) {
            var ctx = this.GetContext<pure.stateMachine.machine.RpxZero>(input);

            ctx.status = CompStatus.RUNING;
            // The worker gets the context and the game entity. OnUpdate only reads the status that
            // the worker writes.
            ThreadSystem.Run<pure.stateMachine.machine.RpxZero, GameEntity>(load, ctx, input.GetEntity<GameEntity>());
        }
        protected override BehaviorStatus OnUpdate(pure.stateMachine.machine.CpxInput input, pure.stateMachine.machine.CpxOutput output) {
            var ctx = this.GetContext<pure.stateMachine.machine.RpxZero>(input);
            return ctx.status.Get();
        }
        private static void load(IBTContext ctx, GameEntity game) {

            // A set, so duplicate entries in the sheet are read only once.
            var tmp = new HashSet<Asset_Machine>();

            string loginAsset = game.loginAsset;

            var sheet = AssetDB.instance.Sheet(AssetType.Machine);

            foreach (Asset a in sheet) {
                if (a is Asset_Machine am) {
                    // The machine whose file equals game.loginAsset is left out of the reading.
                    if (am.file == loginAsset) continue;
                    tmp.Add(am);
                }
            }

            foreach (var a in tmp) {
                a.Read();
            }

            ctx.status = CompStatus.COMPLETE;
        }
    }
}
