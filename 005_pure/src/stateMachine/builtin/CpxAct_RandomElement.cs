/*
 * Weighted random picking of actions. Each element node wraps one action as its first child and
 * carries a weight, and RandomList turns a list of such elements into the actions chosen for a
 * run. Full mode draws each element on its own. List mode draws a count between min and max and
 * then picks that many elements, weighted and without repeats. The element itself is never started
 * or updated.
 */
using System;
using System.Collections.Generic;
using pure.behavior;
using pure.database.structure;
using pure.database.structure.tree;
using pure.stateMachine.machine;
using pure.utils.memory;
using UnityEngine;

namespace pure.stateMachine.builtin
{
    public class CpxAct_RandomElement : CpxAction
    {
        private static readonly System.Random random = new System.Random();
        /// <summary>
        /// Chance of inclusion in full mode, and relative weight in list mode.
        /// </summary>
        public float possible;
        public int mode;
        
        public int postEnd;
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            throw new Exception("should not call");
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            throw new Exception("should not call");
        }
        // mode
        //    0. 独立随机， 完全的随机
        //    1. 列狐随机，给定一个固定范围，定范围内的随机
        internal static void RandomList(IList<CpxAction> src, IList<CpxAction> dst, CpxRandomMode mode,
            int min, int max, bool shuffle)
        {
            // dst is cleared first, so it holds only the result of this call; the shuffle
            // afterwards changes only the order.
            dst.Clear();
            switch (mode)
            {
                case CpxRandomMode.FullRandom:
                    full_random(src, dst);
                    break;
                case CpxRandomMode.ListRandom:
                    list_random(src, dst, min, max);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
            }

            if (shuffle)
                ArrayUtils.Shuffle(dst, random);
        }

        // mode0
        static void full_random(IList<CpxAction> src, ICollection<CpxAction> dst)
        {
            // Each entry must be a CpxAct_RandomElement with at least one child, or the call
            // throws. A weight of 0.3 includes the child when NextDouble falls below 0.3; a weight
            // of 1 or more always includes it, and 0 or less never does.
            for (int i = 0; i < src.Count; i++)
            {
                var node = src[i] as CpxAct_RandomElement;
                if (node == null)
                    throw new ArrayTypeMismatchException();
                if (node.children.Length == 0)
                    throw new ArgumentOutOfRangeException();
                if (random.NextDouble() < node.possible)
                    dst.Add(node.children[0]);
            }
        }


        // mode 1
        static void list_random(IList<CpxAction> src, IList<CpxAction> dst, int min, int max)
        {
            // Elements are copied into a pooled list, so picks can remove them without touching
            // src.
            using (RecycleListVO<CpxAct_RandomElement> array = default)
            {
                var list = array.list;
                for (int i = 0; i < src.Count; i++)
                {
                    var node = src[i] as CpxAct_RandomElement;
                    if (node == null)
                        throw new ArrayTypeMismatchException();
                    if (node.children.Length == 0)
                        throw new ArgumentOutOfRangeException();
                    list.Add(node); 
                }

                // For example, min 1, max 3 and a draw of 0.6 give 1 + 2 × 0.6 = 2.2, which rounds
                // to 2.
                var number = Mathf.RoundToInt(min + (max - min) * (float) random.NextDouble());
                // When there are no more elements than the count, all of them are taken in source
                // order without any draw.
                if (list.Count <= number)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        dst.Add(list[i].children[0]);
                    }
                    return;
                }

                while (dst.Count < number && list.Count > 0)
                {
                    var item = pick(list);
                    dst.Add(item.children[0]);
                }
            }
        }

        /// <summary>
        /// Roulette pick that removes the chosen element. With weights 1, 2, 1 the total is 4, and
        /// a seed of 2.5 passes the running sums 1 and 3, so the second element is chosen. A lone
        /// element is taken whatever its weight, and a zero total throws.
        /// </summary>
        static CpxAct_RandomElement pick(IList<CpxAct_RandomElement> list)
        {
            if (list.Count == 1)
            {
                var first = list[0];
                list.Clear();
                return first;
            }

            if (list.Count == 0)
                throw new ArgumentOutOfRangeException();

            // make table
            var total = 0.0f;
            for (int i = 0; i < list.Count; i++)
            {
                total += list[i].possible;
            }

            if (total <= 0)
                throw new Exception("all possible is zero");
            var seed = total * (float) random.NextDouble();
            var sum = 0.0f;
            for (int i = 0; i < list.Count; i++)
            {
                sum += list[i].possible;
                if (seed <= sum)
                {
                    var select = list[i];
                    list.RemoveAt(i);
                    return select;
                }
            }

            return null;
        }
    }
}
