/*
 * Each start marks the context complete and attaches a new Aux_Visibility whose setting is copied
 * from this action; the auxiliary only carries that setting for other code to read. OnUpdate
 * always returns Success.
 */
using pure.stateMachine.machine;
using UnityEngine;

namespace dl.sequence.entity {
    /// <summary>
    /// Attaches an Aux_Visibility that starts with this action's setting.
    /// </summary>
    public class AIAct_AddVisibilityAux : CpxAction {
        public VisibleSetting setting;
        
        protected override void OnStart(CpxInput input, CpxOutput output) {
            var entity = input.GetEntity<game.ai.entity.IModelEntity>();
            base.GetContext<RpxZero>(input).status =
                pure.database.structure.tree.CompStatus.COMPLETE;
            
            entity.Attach(new Aux_Visibility { setting = setting });
        }

        protected override pure.behavior.BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            return pure.behavior.BehaviorStatus.Success;
        }
    }
    
    /// <summary>
    /// A plain data holder attached to the entity, with no behaviour of its own.
    /// </summary>
    public class Aux_Visibility : game.ai.entity.DataAuxilary {
        public VisibleSetting setting;
    }
    
    
}
