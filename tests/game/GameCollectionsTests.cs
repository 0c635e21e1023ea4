using pure.database.structure;
using pure.utils.timeScale;
using pure.utils.tween;
using Xunit;

namespace tests.game
{
    // Rules of the game's own helpers that its jobs rest on: the log queue keeps the newest
    // entries, owner-driven tweens loop and pause on the owner's clock, and pushed time scales
    // expire or pop.
    public class GameCollectionsTests
    {
        [Fact]
        public void RepeatQueue_keeps_newest_and_removes_matches_in_order()
        {
            var q = new RepeatQueue<object>(3);
            foreach (var v in new object[] { 1, "a", 2, "b" }) q.Enqueue(v);
            // Full at 3: the oldest (1) was overwritten.
            Assert.Equal(new object[] { "a", 2, "b" }, q);
            Assert.Equal(2, q.Remove<string>(s => true));
            Assert.Equal(2, q.Dequeue());
            Assert.Equal(0, q.Count);
        }

        [Fact]
        public void TweenStruct_pingpongs_and_pause_does_not_count()
        {
            var t = new TweenStruct<float>().SetStartValue(0).SetEndValue(10).SetDuration(1)
                .SetLoopType(TweenWrapMode.PingPong).SetLoopCount(2).Play(100);
            Assert.Equal(5f, t.Update(100.5), 3);
            t.Pause();
            t.Resume(200);
            // Second cycle runs backwards: 0.25 into it is 7.5.
            Assert.Equal(7.5f, t.Update(200.75), 3);
            Assert.Equal(TweenState.PLAYING, t.state);
            Assert.Equal(0f, t.Update(202), 3);
            Assert.Equal(TweenState.STOPPED, t.state);
        }

        [Fact]
        public void TimeScaleList_multiplies_live_entries_until_due_or_popped()
        {
            var list = new TimeScaleList();
            list.Add(new TimeScaleData { scale = TimeScale.one.SetScale(TimeScaleType.Animation, 0.5f) });
            list.Add(new TimeScaleData { scale = TimeScale.one.SetScale(TimeScaleType.Animation, 0.5f), duetime = 10 });
            Assert.Equal(0.25f, list.GetScale(5, 1).animation, 3);
            Assert.Equal(0.5f, list.GetScale(11, 2).animation, 3);
            list.Pop();
            list.Pop();
            Assert.Equal(1f, list.GetScale(12, 3).animation, 3);
        }
    }
}
