/*
 * Hides its panel once a set number of seconds has passed after the show phase. Showing records a
 * due time and adds the component to the scene-life main-thread ticker. Tick hides the panel once
 * the time passes, and hiding removes the component from the ticker.
 */
using game.mediator.setting;
using pure.ticker;

namespace game.mediator.comp
{
    /// <summary>
    /// 持续一段时间的消息框
    /// </summary>
    internal class MediatorComp_Duration : MediatorCompCore,ITicker
    {
        readonly float _duration;
        double _duetime;

        static TickerHeap ticker { get { return GameTicker.mainThreadSceneLife; } }
        internal MediatorComp_Duration(MediatorCore m, PanelSetting_Duration s) : base(m, s)
        {
            _duration = s.duration;
        }

        public override void OnShow(object obj, object position, enums.ShowHidePhase phase)
        {
            if (showPhase != phase) return;
            // Shown at time 100 with duration 3, the due time is 103. The check is strict, so a
            // tick at exactly 103 does not hide, but one at 103.02 does.
            _duetime = SystemTime.GetTime() + _duration;
            ticker.Add(this);
        }
        public void Tick(double now)
        {
            if (now > _duetime)
            {
                mediator.Hide();
            }
        }
        public override void OnHide(object obj, enums.ShowHidePhase phase)
        {
            if (phase != hidePhase) return;
            ticker.Remove(this);
        }
    }
}
