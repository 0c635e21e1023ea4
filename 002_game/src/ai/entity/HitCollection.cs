/*
 * Keeps at most one active hit reaction (an IHitHandler) for the entity given through SetEntity.
 * Add turns a HitInfo into a handler unless the entity's mode rejects it or the current handler
 * blocks it. A new handler replaces the old one, which is stopped and handed to the new handler as
 * its previous one. Tick advances the handler and drops it once it reports done. Clear stops it
 * early. The state properties all read false when no handler is active.
 */
namespace game.ai.entity
{
    using entity.handler;
    using firefx.input;
    using machine;
    using mono.data;
    using personality.message;
    using pure.entity.interfaces;
    using pure.stateMachine.interfaces;
    using pure.ticker;
    using pure.utils.mathTools;

    using lua;

    /// <summary>
    ///     <para>
    ///         角色的挨打
    ///     </para>
    /// </summary>
    public class HitCollection : IAuxInternalTick, IAuxiliary, ITicker
    {
        public long breakFrame { get; set; }

        /// <summary>
        /// Falls back to false when no handler is active.
        /// </summary>
        public bool deadly => _handler?.deadly ?? false;

        public bool breakable => this._handler != null && this._handler.breakable;
        public bool running => _handler != null && !_handler.done;
        public bool onAir => _handler != null && _handler.onAir;


        public bool Add(HitInfo value, bool ignoreDeadMode = true)
        {
            var mode = this._entity.mode;
            // InActivate and Back reject every hit, whatever ignoreDeadMode says.
            if (mode == ActionMode.InActivate || mode == ActionMode.Back)
                return false;

            // With the default ignoreDeadMode a Dead entity takes no new hits; passing false lets
            // a hit through in Dead mode.
            if (mode == ActionMode.Dead && ignoreDeadMode)
                return false;;

            // The running handler can veto the new hit, and then the old reaction keeps playing.
            if (this._handler != null && this._handler.Block(value))
                return false;

            var prev = this._handler;
           
             this._handler?.Stop();

            // The old handler, already stopped, is passed to SetPrev so the new reaction can build
            // on it.
            this._handler = value.GetHandler().SetSelf(this._entity).SetPrev(prev).Start();

            return true;
        }


        void IAuxiliary.SetEntity(pure.stateMachine.interfaces.IEntity entity) { this._entity = (IModelEntity) entity; }

        void ITicker.Tick(double now)
        {
            if(this._handler == null)
                return;

            this._handler.Tick(now);
            // A finished handler is stopped and cleared in the same tick, so running turns false
            // at once.
            if (this._handler.done)
            {
                this._handler.Stop();
                this._handler = null;
            }
        }


        public void Clear()
        {
            if(this._handler == null)
                return;

            this._handler.Stop();
            this._handler = null;
        }

        void IAuxiliary.Enter() {}

        void IAuxiliary.Exit() {}


        private IModelEntity _entity;
        private IHitHandler _handler;
    }
}
