/*
 * Runs another machine file as a nested controller inside this action. On start it loads the
 * machine named by the file's base name and binds a fresh controller to the same entity, machine
 * and parent control. Each update then ticks that controller while the node is running. A missing
 * file logs an error and fails the node.
 */
using System.IO;
using pure.assetdb;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.interfaces;
using pure.stateMachine.machine;

namespace pure.stateMachine.builtin
{
    //子control
    public class CpxAct_SubControl : CpxAction
    {
        public string file; // machine file

        /// <summary>
        /// The context owns the nested controller, and Clean exits it.
        /// </summary>
        class Context : RpxContext
        {
            protected override void Clean()
            {
                base.Clean();
                control.Exit();
            }

            public RpxController control = new RpxController();
        }

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = this.GetContext<Context>(input);
            ctx.status = CompStatus.RUNING;
            // Only the name without folder or extension is used as the key; for example,
            // a/b/boss.machine looks up boss.
            var key = Path.GetFileNameWithoutExtension(this.file);
            if (!MachineFileUtils.TryGet(key, out var machine))
            {
                utils.debug.GlobalLogger.Error($"{input.control.source.baseFile} sub {this.file} is nil");
                ctx.status = CompStatus.FAILURE;
                return;
            }

            // start
            ctx.control.Set(input.entity as IComplexEntity, input.machine, input.control);
            ctx.control.instanceID = input.control.instanceID;
            ctx.control.ChangeSource(machine);
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = this.GetContext<Context>(input);

            if (ctx.status == CompStatus.RUNING)
                ctx.control.UpdateNow(input.now);
            return ctx.status.Get();
        }
    }
}
