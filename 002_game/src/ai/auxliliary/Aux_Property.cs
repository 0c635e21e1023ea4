/*
 * Abstract data auxiliary that exposes float properties by string key through Get and Set, leaving
 * storage and lookup to subclasses.
 */
using game.ai.entity;
using game.manager;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.ticker;

namespace game.ai.auxliliary
{
    public abstract class Aux_Property : DataAuxilary
    {
        public abstract float Get(string key);

        public abstract void Set(string key, float v);
    }
}
