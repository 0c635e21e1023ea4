/*
 * Per-evaluation input for the personality tree. It carries the clock, the host and its Aux_Npc
 * data, the selected and extra messages, and work data borrowed from a PersonalityRoot. Set(root)
 * must come first, so that Reset or Dispose can return the work data to that same root.
 */
using System;
using System.Collections.Generic;
using game.ai.entity;
using game.ai.personality.message;
using pure.behavior;
using pure.utils.timeScale;
using UnityEngine;

namespace game.ai.personality.core {
    public class PersonalityInput : IBehaviorInput, IDisposable {
        public double                            now { get; set; }
        public IModelEntity                      host { get; private set; }
        public Aux_Npc                           npc { get; private set; }
        /// <summary>
        /// Caller-supplied messages that the reading nodes merge with MessageManager's frame
        /// events.
        /// </summary>
        public IList<MessageEvent> extraMessage;
        /// <summary>
        /// Slot where nodes hand the selected message to later nodes; release leaves it as is.
        /// </summary>
        public MessageEvent      message;
        private PersonalityRoot _root;
        public bool debuging;

        public TimeScale GetTimeScale() { return new TimeScale(1f, 1f); }

        public PersonalityInput Set(PersonalityRoot value) {
            _root = value;
            workData = _root.GetWorkData();
            return this;
        }

        public PersonalityInput Set(IModelEntity value) {
            host = value;
            // npc is null when the host's data is not Aux_Npc.
            npc = host.data as Aux_Npc;
            return this;
        }

        public BtWorkData workData { get; set; }

        public ProcessMode mode => ProcessMode.Normal;



        public void Reset() { release(); }

        /// <summary>
        /// Work data goes back to _root before _root is dropped, because BackWorkData needs it.
        /// </summary>
        private void release() {
            if (workData != null) {
                _root.BackWorkData(workData);
                workData = null;
            }
            host = null;
            npc = null;
            debuging = false;
            _root = null;
        }

        public void Dispose() {
            release();
        }
    }
}
