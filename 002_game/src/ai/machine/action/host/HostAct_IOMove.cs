/*
 * Translates the Move operation into MOVE_MODE values and a BB_DESTINY point for the rest of the
 * machine. It never ends on its own, since nothing changes the running status set at start.
 * move_next records in Context.moving whether the previous tick was a hold, and picks a mode from
 * that and the current input flags. on_click handles a release after a hold: it targets a
 * clickable entity under the mouse, or sends the host to the clicked point.
 */
using game.ai.entity;
using game.manager;
using game.mono.data;
using pure.utils.input;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.animation;
using pure.stateMachine.machine;
using UnityEngine;


namespace game.ai.machine.action.host
{
    public class HostAct_IOMove : CpxAction
    {
        public EntityType clickTargetType;
        
        private sealed class Context : RpxContext
        {
            internal bool moving;
        }


        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            ctx.moving = false;
            ctx.status = CompStatus.RUNING;
        }

        private void on_click(OperationVO io,IModelEntity model, CpxInput input)
        {
            var en = EntityManager.entityUnderMouse;
            var controller = input.control;
            // This is a flag test, so any bit shared with clickTargetType makes the entity
            // clickable. Such an entity becomes the Current target with mode 4; otherwise mode 2
            // moves the host to io.world.
            if (en != null && (en.entityType & clickTargetType) != 0)
            {
                model.targets.Set(TargetType.Current, en);
                controller.GetParam().SetInt(AIMachineParameter.MOVE_MODE, 4);
                
            }
            else
            {
                controller.GetParam().SetInt(AIMachineParameter.MOVE_MODE, 2);
                controller.blackboard.Set(AIMachineParameter.BB_DESTINY, io.world);
            }
        }
        
        private void move_next(Context ctx, IModelEntity model, CpxInput input)
        {
            var col = model.operation;
            if (!col.TryGet(OperationCode.Move, out OperationVO io)) return;
            // Hold marks a press in progress, and moving remembers it from the previous tick.
            var clicked = (io.io & IOAction.Hold) != 0;
            // Mode 1 is set only on the first held tick; later held ticks just refresh the
            // destination.
            if (clicked)
            {
                if (!ctx.moving)
                {
                    //idle=>move
                    input.GetParam().SetInt(AIMachineParameter.MOVE_MODE,1);
                }
                input.blackboard.Set(AIMachineParameter.BB_DESTINY, io.world);
            }
            else if (ctx.moving)
            {
                // Up arriving after a press is treated as a click.
                var clickStart = (io.io & IOAction.Up) != 0;
                if (clickStart)
                {
                    on_click(io, model, input);
                }
                else
                {
                    // Reached only on the tick after a hold ended. No flags gives mode 0, and any
                    // other flags keep following io.world with mode 3.
                    if (io.io == IOAction.None)
                    {
                        //move=>idle
                        input.GetParam().SetInt(AIMachineParameter.MOVE_MODE,0);
                    }
                    else
                    {
                        // 如果是连续性中断,则继续以匀速移动
                        // 客户端输入如果在可靠的网络状态下
                        // 不允许出现这种情况
                        input.blackboard.Set(AIMachineParameter.BB_DESTINY, io.world);
                        input.GetParam().SetInt(AIMachineParameter.MOVE_MODE,3);
                    }
                }
            }
            // Set after the branches, so on each tick they compare this tick's input with the
            // previous tick's hold.
            ctx.moving = clicked;
        }


        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            IModelEntity model = input.GetEntity<IModelEntity>();
            move_next(ctx, model, input);
            return ctx.status.Get();
        }
    }
}
