/*
 * Declares an object in a scene that is movable, ticking and disposable. It carries a mission
 * symbol, a map icon generator, an entity type and nearby data, and can search its child
 * components.
 */
namespace game.ai.entity
{
    using game.mono.data;
    using game.physic;
    using game.ui;
    using pure.stateMachine.interfaces;
    using System;
    using System.Collections.Generic;

    public interface ISceneObject : IMovable, IEntity, pure.ticker.ITicker, IDisposable
    {
        int missionSymbol { get; set; }

        IMapIconGenerator mapGenerator { get; set; }

        EntityType entityType { get; set; }

        T GetComponentInChildren<T>();

        IList<T> GetComponentsInChildren<T>();

        NearbyData nearbyData { get; set; }
    }
}
