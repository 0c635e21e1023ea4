/*
 * Checks two helpers with fixed inputs: hex colour strings read into Color32, written back as
 * uppercase RRGGBBAA or packed into an int, and a weighted list pick that returns each source unit
 * at most once.
 */
using System.Collections.Generic;
using pure.database.structure;
using pure.utils.color;
using UnityEngine;
using Xunit;

namespace tests.game
{
    // Rules of helpers game's files call: colour strings of rich text and Lua, and the weighted
    // pick without repeats of random event groups.
    public class GameRulesTests
    {
        [Fact]
        public void Color_strings_read_hex_with_or_without_alpha_and_write_RRGGBBAA()
        {
            Color32 c = "#FF000080".StringToColor();
            Assert.Equal(new Color32(255, 0, 0, 128), c);
            Assert.Equal("00FF00FF", "00ff00".StringToColor().ColorToString());
            // 0xFF000080 is above int.MaxValue, so the packed RRGGBBAA value is a negative int and
            // the cast needs unchecked.
            Assert.Equal(unchecked((int)0xFF000080), ((Color)c).ColorToInt());
            Assert.Equal(c, (Color32)ColorUtils.IntToColor(((Color)c).ColorToInt()));
            // Neither hex nor a known platter name.
            Assert.Equal(Color.white, "nocolor".StringToColor());
        }

        class Unit : IRandomElement
        {
            public float weight;
            public float GetWeight() => weight;
        }

        [Fact]
        public void Weighted_pick_takes_distinct_units_and_zero_weight_only_when_nothing_else_is_left()
        {
            var a = new Unit { weight = 1 };
            var zero = new Unit { weight = 0 };
            var c = new Unit { weight = 2 };
            var src = new List<Unit> { a, zero, c };
            // With weights 1, 0 and 2, a pick of two must always give the two weighted units;
            // twenty runs let the random order differ.
            for (int run = 0; run < 20; run++)
            {
                var two = new List<Unit>();
                ArrayRandom_ListMode.Random(src, two, 2);
                Assert.Equal(2, two.Count);
                Assert.DoesNotContain(zero, two);
                Assert.Contains(a, two);
                Assert.Contains(c, two);
            }
            var all = new List<Unit>();
            // Asking for five from three stops at three, with the zero-weight unit coming last.
            ArrayRandom_ListMode.Random(src, all, 5);
            Assert.Equal(3, all.Count);
            Assert.Same(zero, all[2]);
        }
    }
}
