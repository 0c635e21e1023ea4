/*
 * Joins a state-machine entity, a ticker and IDisposable, and exposes an AnimCollection.
 */
using System;

namespace game.ai.entity
{
    public interface IAnimable : pure.stateMachine.interfaces.IEntity, pure.ticker.ITicker, IDisposable
    {
        AnimCollection animCollection { get; }
    }
}
