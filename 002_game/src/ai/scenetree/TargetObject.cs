/*
 * Describes, as serialized data, which object a scene-tree step acts on, and resolves it at run
 * time. The mode field selects the source, and id carries a Unity instance id for the modes that
 * look one up. TryGet returns the resolved object, the generic overload also checks its type, and
 * TryGetPosition reads a world position from a GameObject or an IMovable. Equality and hashing
 * both use mode and id.
 */
using System;
using game.ai.entity;
using game.mono.data.npc;
using pure.refactor.property;
using pure.utils.memory;
using UnityEngine;

namespace game.ai.scenetree
{
    [SerializeStruct]
    public struct TargetObject
    {
        /// <summary>
        /// Selects how TryGet resolves the object.
        /// </summary>
        public TargetMode mode;

        // ReSharper disable once FieldCanBeMadeReadOnly.Global
        public int id;

        public override bool Equals(object obj)
        {
            return obj is TargetObject value && value == this;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // For example, a mode with value 2 and id 5 gives 794 ^ 5 = 799; unchecked keeps
                // an overflow in the multiply from throwing.
                return ((int) mode * 397) ^ id;
            }
        }

        public static bool operator ==(TargetObject lhs, TargetObject rhs)
        {
            return lhs.mode == rhs.mode && lhs.id == rhs.id;
        }

        public static bool operator !=(TargetObject lhs, TargetObject rhs)
        {
            return !(lhs == rhs);
        }

        public bool TryGet(IModelEntity host, out object obj)
        {
            obj = null;
            switch (mode)
            {
                // Host resolves to the scene's follow target, not to the host argument; Self is
                // the mode that returns host.
                case TargetMode.Host:
                    obj = game.manager.SceneCenter.followTarget;
                    break;
                case TargetMode.AsignObject:
                    // Looks the object up by instance id; a null result makes TryGet return false.
                    obj = GameObjectUtils.InstanceIdToObject<GameObject>(id);
                    break;
                case TargetMode.CurrentTarget:
                    obj = host.targets.Get(TargetType.Current);
                    break;
                case TargetMode.MyFollowTarget:
                    obj = host.targets.Get(TargetType.Follow);
                    break;
                case TargetMode.AsignNpc:
                    var npc = GameObjectUtils.InstanceIdToObject<NpcInstance_Dll>(id);
                    // Uses Unity's bool check, so a destroyed NPC object yields null.
                    obj = npc ? npc.entity : null;
                    break;
                case TargetMode.Self:
                    obj = host;
                    break;
                default:
                    // Any mode not handled above throws.
                    throw new ArgumentOutOfRangeException();
            }

            return obj != null;
        }

        /// <summary>
        /// Returns false when the object is missing or is not a T, and obj is then default.
        /// </summary>
        public bool TryGet<T>(IModelEntity host, out T obj)
        {
            if (TryGet(host, out var value) && value is T item)
            {
                obj = item;
                return true;
            }

            obj = default;
            return false;
        }

        public bool TryGetPosition(IModelEntity host, out Vector3 p)
        {
            p = Vector3.zero;
            if (!TryGet(host, out var target))
            {
                return false;
            }

            switch (target)
            {
                case GameObject o:
                    p = o.transform.position;
                    return true;
                // An IMovable gives its position; any other resolved type returns false with p at
                // zero.
                case game.physic.IMovable m:
                    p = m.position;
                    return true;
                default:
                    return false;
            }
        }
    }
}
