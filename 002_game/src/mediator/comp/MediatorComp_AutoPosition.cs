/*
 * In the show phase, passes the position argument to the first IAutoPosition found under the
 * panel, which is looked up lazily and cached. Panels without one ignore the position.
 */
using game.mediator.setting;
using game.ui;

namespace game.mediator.comp
{
    /// <summary>
    /// 自动定位component
    /// </summary>
    internal class MediatorComp_AutoPosition : MediatorCompCore
    {
        internal MediatorComp_AutoPosition(MediatorCore m, PanelCompCore s) : base(m, s) { }

        IAutoPosition _autoPosition;

        void ensure_component()
        {
            if (_autoPosition == null)
            {
                // The search runs again on each show until it succeeds, because the cache stays
                // null until then.
                _autoPosition = mediator.transform.GetComponentInChildren<IAutoPosition>();
            }
        }

        public override void OnShow(object obj, object position, enums.ShowHidePhase phase)
        {
            if (phase != showPhase) return;
            ensure_component();
            if (_autoPosition == null) return;
            _autoPosition.target = position;
        }
    }
}
