/*
 * Three message kinds. Alarm and help messages are delivered only to an active receiver that is in
 * Idle or IdleSelected mode and has the matching think phase. Delivery queues the message with
 * MessageManager and switches the receiver into ReceiveAlarm or ReceiveHelp mode. That switch
 * makes later alarms and help requests fail until its mode is Idle or IdleSelected again. Attack
 * messages only require both sides to be active.
 */
using game.ai.entity;
using game.mono.data;
using UnityEngine;

namespace game.ai.personality.message 
{

    public sealed class Message_Alarm : MessageEvent
    {
        public IModelEntity caller;
        public IModelEntity receiver;
        public IModelEntity wanted;
        public Vector3      location;
        /// <summary>
        /// Set to Accept or Deny by Personality_IterAlarmMessage after its children have evaluated
        /// the alarm.
        /// </summary>
        public Status       status = Status.Idle;

        public override bool Notify() {
            if (!caller.active) { return false; }
            if (!receiver.active) { return false; }
            // Alarms also require an NPC receiver whose think collection exists and contains
            // ReceiveAlarm.
            if ((receiver.entityType & EntityType.Npc) == EntityType.None) return false;
            var receiverThinks = receiver.thinkCollection;
            if (receiverThinks == null) return false;
            if (!receiverThinks.Contains(ThinkPhase.ReceiveAlarm)) return false;

            if (receiver.mode != ActionMode.Idle && receiver.mode != ActionMode.IdleSelected) {
                return false;
            }

            MessageManager.AddEvent(this);
            // The mode change comes after queuing, so the message is waiting for the receiver's
            // next tick.
            receiver.mode = ActionMode.ReceiveAlarm;
            return true;
        }
    }

    public sealed class Message_Attack : MessageEvent {
        /// <summary>
        /// Private setters mean the sides change only through Set and Clear, which lets one
        /// instance be reused.
        /// </summary>
        public IModelEntity sideA { get; private set; }

        public IModelEntity sideB { get; private set; }

        /// <summary>
        /// sideA is the attacker and sideB the victim, which is how the condition and loop nodes
        /// read them.
        /// </summary>
        public Message_Attack Set(IModelEntity a, IModelEntity b) {
            sideA = a;
            sideB = b;
            return this;
        }

        public void Clear() {
            sideA = null;
            sideB = null;
        }

        public override bool Notify() {
            if (!sideA.active) { return false; }
            if (!sideB.active) { return false; }
            MessageManager.AddEvent(this);
            return true;
        }
    }

    public sealed class Message_Help : MessageEvent {
        public IModelEntity caller;
        public IModelEntity receiver;
        public IModelEntity wanted;

        /// <summary>
        /// Set to Deny or Accept by Personality_IterHelpMessage.
        /// </summary>
        public Status status = Status.Idle;

        public override bool Notify() {
            if (!caller.active) { return false; }
            if (!receiver.active) { return false; }
            if (!receiver.thinkCollection.Contains(ThinkPhase.ReceiveHelp)) {
                return false;
            }

            if (receiver.mode != ActionMode.Idle && receiver.mode != ActionMode.IdleSelected) return false;
            MessageManager.AddEvent(this);
            receiver.mode = ActionMode.ReceiveHelp;
            return true;
        }
    }
}
