/*
 * Loop node that lets the host react to attacks between other entities that it can see. Messages
 * are sorted by how far the victim (sideB) is from the host. A message is skipped when the host is
 * on either side or when the victim is out of the NPC's sight. Each remaining message goes into
 * input.message and the children are tried in order. The first child success ends the node with
 * success.
 */
using System;
using game.ai.personality.core;
using game.ai.personality.message;
using game.mono.range;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.personality.each {
    public class Personality_IterAttackMessage : PersonalityBase {
        private static readonly MessageComparer s_comparer = new MessageComparer();

        private class MessageComparer : ArrayObjectComparer<Message_Attack> {
            public Vector3 pos;

            protected override int CompareUnit(Message_Attack a, Message_Attack b) {
                // Orders by the squared distance of the victim to pos, nearest first.
                return (a.sideB.position - pos).sqrMagnitude < (b.sideB.position - pos).sqrMagnitude ? -1 : 1;
            }
        }

        protected override void OnStart(PersonalityInput input, PersonalityOutput output) {
            GetContext<DefaultContext>(input).status = CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(PersonalityInput input, PersonalityOutput output) {
            using (var recycle = RecycleListVO<Message_Attack>.Create()) {
                var arr = recycle.list;
                MessageManager.ToList(arr, input.extraMessage);
                if (arr.Count > 1) {
                    s_comparer.pos = input.host.position;
                    arr.Sort(s_comparer);
                }

                // The host must carry Aux_Npc data, because its sight is queried for every
                // message.
                var aux = input.npc;
                for (int i = 0; i < arr.Count; i++) {
                    var inst = arr[i];
                    if (inst.sideA == input.host || inst.sideB == input.host) continue;
                    if (!aux.sight.InSight(input.host, inst.sideB, SightWork.CanSee)) continue;
                    // input.message keeps the last message tried, even when the node fails.
                    input.message = inst;
                    for (int k = 0; k < numChildren; k++) {
                        var r = GetChildAt(k).Update(input, output);
                        if (r == BehaviorStatus.Success) {
                            return r;
                        }
                    }
                }
                return BehaviorStatus.Failure;
            }
        }
    }
}
