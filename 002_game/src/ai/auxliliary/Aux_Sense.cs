/*
 * Holds sense settings (range 5, angle 45 and circle 0.1 by default) and a HostSenseData_Dll
 * source. On Enter it loads the source's actions into the entity's action collection.
 */
using game.ai.entity;
using game.mono.data;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using UnityEngine;


namespace game.ai.auxliliary
{
    /// <summary>
    ///对象的感知范围
    /// </summary>
    public class Aux_Sense : IAuxiliary
    {
        public float range = 5;
        public float angle = 45;
        public float circle = 0.1f;
        public HostSenseData_Dll source;

        private IModelEntity _entity;

        void IAuxiliary.SetEntity(IEntity entity)
        {
            _entity = (IModelEntity) entity;
        }

        void IAuxiliary.Enter()
        {
            // source must be assigned before Enter, because Enter reads source.actions directly.
            _entity.actionCollection.Set(source.actions);
        }

        void IAuxiliary.Exit()
        {
        }
    }
}
