/*
 * Runs the scene act tree registered under one ActionType on the entity it is attached to, holding
 * a SceneManager IO lock from construction until Exit. Each tick it waits for a runtime
 * controller, resolves the tree, then drives a SceneActRunner_Normal until it finishes. When the
 * runner finishes it records success and detaches itself. Exit releases the lock and reports
 * success once to the Lua callback.
 */
using System;
using game.ai.scenetree;
using pure.entity.interfaces;
using game.mono.data;
using game.mono.manager;
using XLua;

namespace game.ai.scenetree
{
    public class Aux_RunTree : IAuxInternalTick, IControlBlocker
    {
        private game.ai.entity.IModelEntity _entity;


        public Aux_RunTree(ActionType act, LuaFunction call)
        {
            _call = call;
            _act = act;
            SceneManager.AddLocker(this);
        }
               
        void IAuxiliary.SetEntity(pure.stateMachine.interfaces.IEntity entity)
        {
            _entity = (entity as game.ai.entity.IModelEntity);
        }

        void IAuxiliary.Enter()
        {
        }

        void pure.ticker.ITicker.Tick(double now)
        {
            // Nothing runs until the entity has a runtime controller, so the tree lookup is
            // retried on each tick.
            if (_entity.runtimeController == null)
                return;
            if (_root == null && !get_tree())
            {
                return;
            }

            if (_runner == null)
            {
                _runner = new SceneActRunner_Normal(_root);
                _runner.SetEntity(_entity);
                _runner.Enter();
            }

            if (_runner != null)
            {
                _runner.Tick(now);
                if (_runner.Done)
                {
                    _success = true;
                    _entity.Detach(this);
                }
            }
        }
        private SceneActRoot _root;

        private SceneActRunner_Normal _runner;

        /// <summary>
        /// An action missing from the collection detaches without success. A present action with a
        /// null root returns false and is tried again next tick.
        /// </summary>
        private bool get_tree()
        {
            SourceScene map;
            if (!_entity.actionCollection.TryGet(_act, out map))
            {
                _entity.Detach(this);
                return false;
            }

            _root = map.root;
            return _root != null;
        }


        private LuaFunction _call;

        private readonly ActionType _act;

        private bool _success;

        public SceneSpecialMode sceneMode => SceneSpecialMode.IOLock;

        void IAuxiliary.Exit()
        {
            SceneManager.RemoveLocker(this);

            if (_call != null)
            {
                _call.Action(_success);
                // Cleared after the call so a repeated Exit cannot invoke the callback twice.
                _call = null;
            }
        }
    }
}
