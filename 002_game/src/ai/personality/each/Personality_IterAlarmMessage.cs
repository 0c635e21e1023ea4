/*
 * Loop node that offers the alarm messages addressed to the host to its children, nearest caller
 * first. The first alarm for which any child succeeds is marked Accept. Every other eligible
 * alarm, whether offered and failed earlier or never offered afterwards, is marked Deny. The node
 * succeeds only if one alarm was accepted.
 */
using game.ai.personality.core;
using game.ai.personality.message;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.personality.each {
    public class Personality_IterAlarmMessage : PersonalityBase {
        private static readonly MessageComparer s_compare = new MessageComparer();

        private sealed class MessageComparer : ArrayObjectComparer<Message_Alarm> {
            public Vector3 pos;

            protected override int CompareUnit(Message_Alarm x, Message_Alarm y) {
                // Orders by the squared distance of the caller to pos, nearest first.
                return (x.caller.position - pos).sqrMagnitude < (y.caller.position - pos).sqrMagnitude ? -1 : 1;
            }
        }

        protected override void OnStart(PersonalityInput input, PersonalityOutput output) {
            GetContext<DefaultContext>(input).status = CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(PersonalityInput input, PersonalityOutput output) {
            using (var recycle = RecycleListVO<Message_Alarm>.Create()) {
                var arr = recycle.list;
                MessageManager.ToList(arr, input.extraMessage);
                if (arr.Count > 1) {
                    s_compare.pos = input.host.position;
                    arr.Sort(s_compare);
                }

                bool success = false;
                for (int i = 0; i < arr.Count; i++) {
                    var inst = arr[i];
                    // Alarms with a missing or inactive caller, or meant for another receiver, are
                    // skipped and keep their status.
                    if (inst.caller == null  || !inst.caller.active) continue;
                    if (inst.receiver != input.host) continue;
                    if (!success) {
                        // The alarm stays in input.message while children run, and stays there
                        // afterwards.
                        input.message = inst;
                        // Children are tried in order, and the first success ends this alarm's
                        // attempt.
                        for (int k = 0; k < numChildren; k++) {
                            var r = GetChildAt(k).Update(input, output);
                            if (r == BehaviorStatus.Success) {
                                success = true;
                                break;
                            }
                        }
                        inst.status = success ? Message_Alarm.Status.Accept : Message_Alarm.Status.Deny;
                    }
                    else {
                        // Once one alarm is accepted, the rest are denied without running the
                        // children. For example, with eligible alarms at 2, 4 and 6 units: if the
                        // 2-unit alarm fails and the 4-unit one succeeds, the result is Deny,
                        // Accept, Deny.
                        inst.status = Message_Alarm.Status.Deny;
                    }
                }
                return success ? BehaviorStatus.Success : BehaviorStatus.Failure;
            }
        }
    }
}
