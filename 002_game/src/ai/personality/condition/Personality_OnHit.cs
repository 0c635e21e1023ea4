/*
 * Condition that succeeds when another entity has attacked the host. It gathers attack messages
 * from MessageManager's current events and from input.extraMessage. It keeps those where a valid
 * attacker hit the host and both sides are still valid. It then publishes the message whose
 * attacker is nearest to the host in input.message for later nodes such as Personality_Attack.
 * When nothing qualifies it fails and leaves input.message unchanged.
 */
using game.ai.entity;
using game.ai.personality.core;
using game.ai.personality.message;
using game.mono.data;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.personality.condition {
    public class Personality_OnHit : PersonalityBase {
        /// <summary>
        /// A single shared instance; pos is overwritten with the host position before each sort.
        /// </summary>
        private static readonly message_comparer s_comparer = new message_comparer();
        private class message_comparer : ArrayObjectComparer<Message_Attack> {
            public Vector3 pos;

            protected override int CompareUnit(Message_Attack x, Message_Attack y) {
                // Orders by the squared distance of the attacker (sideA) to pos, nearest first.
                // Ties return 1, never 0.
                return (x.sideA.position - pos).sqrMagnitude < (y.sideA.position - pos).sqrMagnitude ? -1 : 1;
            }
        }

        protected override void OnStart(PersonalityInput input, PersonalityOutput output) { }

        /// <summary>
        /// Active means the entity exists, has data, is not disposed and has its active flag set.
        /// </summary>
        private static bool is_active(IModelEntity en) {
            if (en == null) return false;
            if (en.data == null) return false;
            if (en.isDisposed) return false;
            if (!en.active) return false;
            return true;
        }

        /// <summary>
        /// A valid entity must also not be in FakeDead, Dead or InActivate mode.
        /// </summary>
        private static bool is_valid(IModelEntity en) {
            if (!is_active(en)) return false;
            switch (en.mode) {
                case ActionMode.FakeDead:
                case ActionMode.Dead:
                case ActionMode.InActivate:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// An attacker without Aux_Npc data always counts. An attacker with it counts only when its
        /// type has the NpcType.Npc bit.
        /// </summary>
        private static bool is_valid_attacker(IModelEntity en) {
            if (!is_active(en)) return false;
            var aux = en.data as Aux_Npc;
            if (aux == null) return true;
            return (aux.type & NpcType.Npc) != NpcType.None;
        }

        private static Message_Attack get_message(PersonalityInput input) {
            // The pooled list is given back when the using block ends, so the chosen message is
            // copied out into msg before returning.
            using (var recycle = RecycleListVO<Message_Attack>.Create()) {
                var host = input.host;
                var arr = recycle.list;
                MessageManager.ToList(arr, input.extraMessage);

                // Walks backwards so RemoveAt does not skip items. A message is dropped when the
                // host is the attacker or not the victim, when either side is invalid, or when the
                // attacker fails the attacker test.
                for (int i = arr.Count - 1; i >= 0; i--) {
                    var a = arr[i].sideA;
                    var b = arr[i].sideB;
                    if (a == host || b != host) {
                        arr.RemoveAt(i);
                        continue;
                    }
                    if (!is_valid(a) || !is_valid(b)) {
                        arr.RemoveAt(i);
                        continue;
                    }
                    if (!is_valid_attacker(a)) {
                        arr.RemoveAt(i);
                        continue;
                    }
                }
                if (arr.Count == 0) {
                    return null;
                }

                if (arr.Count > 1) {
                    s_comparer.pos = host.position;
                    arr.Sort(s_comparer);
                }

                Message_Attack msg = null;
                // Takes the first message, which is the nearest one, that still passes the host
                // and validity checks.
                for (int i = 0; i < arr.Count; i++) {
                    var a = arr[i].sideA;
                    var b = arr[i].sideB;
                    if (a == host || b != host) continue;
                    if (!is_valid(a) || !is_valid(b)) continue;
                    msg = arr[i];
                    break;
                }

                return msg;
            }
        }

        protected override BehaviorStatus OnUpdate(PersonalityInput input, PersonalityOutput output) {
            var msg = get_message(input);

            if (msg != null) {
                input.message = msg;
                return BehaviorStatus.Success;
            }

            return BehaviorStatus.Failure;
        }
    }
}
