/*
 * Plays queued plots on an entity one at a time. Enqueu adds a plot and starts it at once when
 * nothing is playing. Tick releases the current plot once it counts as done, then starts the next
 * one. SetEntity must run before the first Enqueu, because Play receives the stored entity.
 */
using System.Collections.Generic;
using game.mono.mono;
using pure.database.structure;
using pure.entity.interfaces;
using pure.lua;
using pure.scene;
using pure.ticker;
using pure.stateMachine.interfaces;
using UnityEngine;

namespace game.ai.entity {
    public sealed class PlotCollection  : IAuxInternalTick {
        private IModelEntity _entity;
        private Queue<plot_unit> _queue = new Queue<plot_unit>();
        private plot_unit _current;

        class plot_unit {
            internal Plot_Dll plot;
            internal ILuaActionCallBack callback;
            /// <summary>
            /// A missing plot counts as done, so an empty entry never blocks the queue.
            /// </summary>
            public bool isDone {
                get {return !plot || plot.Done();}
            }
        }

        public void Enqueu(Plot_Dll plot, ILuaActionCallBack call) {
            _queue.Enqueue(new plot_unit{plot = plot , callback = call});
            play_next();
        }

        void play_next() {
            // Only one plot plays at a time; the rest wait until Tick finds the current one done.
            if (_current != null)
                return;
            if (_queue.Count == 0)
                return;
            _current = _queue.Dequeue();
            _current.plot.Play(_entity, _current.callback);
        }

        public void SetEntity(IEntity entity) {
            _entity = (IModelEntity)entity;
        }

        public void Enter() {}
        public void Tick(double now) {
            if (_current != null && _current.isDone) {
                _current = null;
            }
            play_next();
        }

        public void Exit() {}
    }
}
