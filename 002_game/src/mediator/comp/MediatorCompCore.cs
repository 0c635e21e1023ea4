/*
 * Base for mediator components. It keeps the owning mediator and the show and hide phases copied
 * from the setting at construction. Every IMediatorComponent callback defaults to a no-op, so
 * subclasses override only what they need; Call ends at once and TryReturn returns false.
 */
using System.Collections;
using game.mediator.setting;
using game.mediator.enums;

using pure.utils.debug;
using XLua;

namespace game.mediator.comp
{
    public abstract class MediatorCompCore : interfaces.IMediatorComponent
    {
        /// <summary>
        /// Subclasses compare the phase argument of each callback with these, so they act in one
        /// phase per show or hide.
        /// </summary>
        protected readonly ShowHidePhase showPhase;
        protected readonly ShowHidePhase hidePhase;

        protected MediatorCompCore(MediatorCore m, PanelCompCore p)
        {
            mediator = m;
            showPhase = p.showPhase;
            hidePhase = p.hidePhase;
        }

        #region interface IMediatorComponent
        public virtual IEnumerator Call(LuaTable data)
        { yield break; }
        public MediatorCore mediator { get; private set; }

        public virtual void OnShow(object obj, object position, ShowHidePhase phase) { }
        public virtual void OnHide(object obj, ShowHidePhase phase) { }
        public virtual void OnInit() { }
        public virtual void OnDestroy() { }
        public virtual void OnPause() { }
        public virtual void OnResume() { }
        public virtual bool TryReturn() { return false; }
        #endregion
    }
}
