/*
 * Moves a random subset of living NPCs to shuffled positions. OnSceneStart registers the component
 * as the static instance, and the static Execute runs Run on that instance when one is set. Run
 * keeps only units whose NPC has an entity that isn't dead. It passes those units and qty to
 * ArrayRandom_ListMode.Random to fill a picked list, pairs each pick with a point from a shuffled
 * copy of positions, and moves the NPC there, making it idle, visible and interactive.
 */
using System;
using game.mono.data.npc;
using game.mono.mono;
using pure.database.structure;
using pure.utils.memory;
using UnityEngine;


namespace game.mono.data {
    public abstract class RandomEventGroup_Dll : AwakableMono {
        [Serializable]
        public class RandomEventUnit : IRandomElement {
            public NpcInstance_Dll npc;
            public float weight = 1f;

            public float GetWeight() {
                return weight;
            }
        }

        /// <summary>
        /// Holds the component whose OnSceneStart ran last; Execute does nothing until one has run.
        /// </summary>
        private static RandomEventGroup_Dll s_instance;

        public int qty = 2;
        public RandomEventUnit[] units = new RandomEventUnit[0];
        public GameObject[] positions = new GameObject[0];

        public static void Execute() {
            if (!s_instance) return;
            s_instance.Run();
        }

        public override void OnSceneStart() {
            s_instance = this;
        }

        public void Run() {
            // Both lists are disposed when the using blocks end, including on the early return
            // below.
            using (var candidates = new RecycleListVO<RandomEventUnit>()) {
                using (var selected = new RecycleListVO<RandomEventUnit>()) {
                    var alive = candidates.list;
                    foreach (var unit in units) {
                        var npc = unit.npc;
                        if (!npc) continue;
                        var en = npc.entity;
                        if (en == null || en.mode == ActionMode.Dead) continue;
                        alive.Add(unit);
                    }
                    if (alive.Count == 0) return;

                    var picked = selected.list;
                    ArrayRandom_ListMode.Random(alive, picked, qty);
                    // The positions array itself keeps its set order, because only a copy is
                    // shuffled.
                    var points = new GameObject[positions.Length];
                    Array.Copy(positions, points, positions.Length);
                    ArrayUtils.Shuffle(points);
                    // Only as many NPCs as there are points are placed: with 3 picked and 2
                    // points, the third NPC stays where it is.
                    var count = Math.Min(picked.Count, points.Length);
                    for (var i = 0; i < count; i++) {
                        var npc = picked[i].npc;
                        if (!npc) continue;
                        var en = npc.entity;
                        // The same liveness check is repeated here; a skipped NPC leaves its
                        // paired point unused.
                        if (en == null || en.mode == ActionMode.Dead) continue;
                        var pos = points[i].transform.position;
                        var euler = points[i].transform.eulerAngles;
                        en.MoveTo(pos);
                        // Only the point's yaw becomes the facing.
                        en.orientation = euler.y;
                        en.mode = ActionMode.Idle;
                        en.visible = true;
                        en.interactive = true;
                    }
                }
            }
        }
    }
}
