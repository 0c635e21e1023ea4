/*
 * Runs a fire-fx behavior tree as an auxiliary attached to one entity. SetEntity stores the
 * entity, which Enter then reads to build a FxFireRunner aimed ahead of it. Each tick advances the
 * runner. When the runner is done, the completion callback fires and the auxiliary detaches
 * itself, and Exit disposes the runner.
 */
using game.ai.runner;
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.physic;
using pure.behavior;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.utils.debug;
using pure.utils.mathTools;
using pure.ticker;
using System;
using UnityEngine;

namespace game.ai.entity
{
    public abstract class Aux_FxBranchRunner : IAuxInternalTick
    {
        public delegate void OnTreeComplete(IModelEntity entity);

        public OnTreeComplete onTreeComplete;

        private IModelEntity _entity;
        private readonly FireFxRoot _root;
        private readonly BehaviorTree<FireFxInput, FireFxOutput> _node;
        private FxFireRunner _runner;

        protected Aux_FxBranchRunner(FireFxRoot root, BehaviorTree<FireFxInput, FireFxOutput> runNode)
        {
            _root = root;
            _node = runNode;
        }


        void IAuxiliary.SetEntity(IEntity entity)
        {
            _entity = (IModelEntity) entity;
        }

        void IAuxiliary.Enter()
        {
            // Aims at a point one unit ahead of the entity along its orientation. SetEntity must
            // already have run, because _entity is read here.
            Vector3 tarPos = _entity.position + VectorMath.Rotate(Vector3.forward, _entity.orientation);
            _runner = new FxFireRunner(_entity, _root, _node);
            _runner.targetPos = tarPos;
        }

        void ITicker.Tick(double now)
        {
            _runner.Tick(now);

            // Once the runner reports Done, the callback runs with any exception logged rather
            // than thrown. The finally block detaches this auxiliary even when the callback fails.
            if (_runner.Done)
            {
                try
                {
                    onTreeComplete?.Invoke(_entity);
                }
                catch (Exception e)
                {
                    GlobalLogger.Error(e);
                }
                finally
                {
                    _entity.Detach(this);
                }
            }
        }

        /// <summary>
        /// Disposes the runner and drops the callback so nothing fires after exit. A second Exit
        /// finds _runner null and skips disposal.
        /// </summary>
        void IAuxiliary.Exit()
        {
            if (_runner != null)
            {
                _runner.Dispose();
                _runner = null;
            }

            onTreeComplete = null;

            GC.SuppressFinalize(this);
        }
    }
}
