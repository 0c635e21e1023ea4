/*
 * Serializable entry that maps an entity type and a relation to a color.
 */
using System;
using game.ai.entity;
using UnityEngine;

namespace game.manager
{
    [Serializable]
    public struct Outline
    {
        public EntityType type;
        public Relation relation;
        public Color color;
    }
}
