/*
 * Measures the time since the model's last operation against a standard. The standard is duration,
 * or the root PlaceAutoModeSetting_Dll's timeBackAuto when usrPlaceSetting is set and that
 * component exists. The comparison is redone on every update.
 */
using game.ai.entity;
using game.manager;
using game.mono.mono;
using pure.behavior;
using pure.stateMachine.machine;
using pure.utils.enumeration;
using pure.database.structure.tree;
using pure.utils.mathTools;

namespace game.ai.machine.action.host
{
    public class HostAct_TimeOverIO : CpxAction
    {
        public bool usrPlaceSetting;
        public float duration;
        public ValueCompareType compare;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var context = GetContext<RpxZero>(input);
            context.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var context = GetContext<RpxZero>(input);
            // An entity that is not an IModelEntity fails here; this is the only path that writes
            // the context status.
            if (!(input.entity is IModelEntity model))
            {
                context.status = CompStatus.FAILURE;
                return BehaviorStatus.Failure;
            }

            var runtime = input.now - model.operation.lastOptTime.time;
            double standard = duration;
            if (usrPlaceSetting)
            {
                var p = SceneCenter.root.GetComponent<PlaceAutoModeSetting_Dll>();
                // If the component is missing, duration stays the standard.
                if (p)
                {
                    standard = p.timeBackAuto;
                }
            }

            // A true comparison returns Failure and a false one returns Success; the context
            // status is not updated on either path.
            return runtime.Compare(standard, compare) ? BehaviorStatus.Failure : BehaviorStatus.Success;
        }
    }
}
