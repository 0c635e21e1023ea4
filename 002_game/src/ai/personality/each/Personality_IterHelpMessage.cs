/*
 * Loop node that answers help requests sent to the host. It sorts them by caller distance and
 * first marks every eligible request Deny. It then offers them nearest first to its children and
 * turns the first one any child accepts into Accept. Requests with a missing or inactive caller,
 * or meant for another receiver, are left untouched.
 */
using System.Collections.Generic;
using game.ai.personality.core;
using game.ai.personality.message;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.personality.each {
    public class Personality_IterHelpMessage : PersonalityBase {
        private static readonly MessageComparer s_compare = new MessageComparer();

        private class MessageComparer : ArrayObjectComparer<Message_Help> {
            public Vector3 pos;

            protected override int CompareUnit(Message_Help x, Message_Help y) {
                return (x.caller.position - pos).sqrMagnitude < (y.caller.position - pos).sqrMagnitude ? -1 : 1;
            }
        }

        protected override void OnStart(PersonalityInput input, PersonalityOutput output) {
            GetContext<DefaultContext>(input).status = CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(PersonalityInput input, PersonalityOutput output) {
            using (var recycle = RecycleListVO<Message_Help>.Create()) {
                var arr = recycle.list;
                MessageManager.ToList(arr, input.extraMessage);
                if (arr.Count > 1) {
                    s_compare.pos = input.host.position;
                    arr.Sort(s_compare);
                }

                return IterTargets(arr, input, output) ? BehaviorStatus.Success : BehaviorStatus.Failure;
            }
        }

        private bool IterTargets(IList<Message_Help> arr, PersonalityInput input, PersonalityOutput output) {
            for (int i = 0; i < arr.Count; i++) {
                var inst = arr[i];
                if (inst.caller == null || !inst.caller.active) continue;
                if (inst.receiver != input.host) continue;
                // Denying up front means every eligible request ends Deny when no child succeeds,
                // and requests tried before the accepted one stay Deny.
                inst.status = Message_Help.Status.Deny;
            }

            for (int i = 0; i < arr.Count; i++) {
                var inst = arr[i];
                if (inst.caller == null || !inst.caller.active) continue;
                if (inst.receiver != input.host) continue;
                input.message = inst;
                // For example, with callers at 2 and 5 units, both requests start as Deny. If a
                // child succeeds on the 2-unit request it becomes Accept, and the 5-unit request
                // is never offered.
                for (int w = 0; w < numChildren; w++) {
                    var r = GetChildAt(w).Update(input, output);
                    if (r == BehaviorStatus.Success) {
                        inst.status = Message_Help.Status.Accept;
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
