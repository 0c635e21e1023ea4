/*
 * Sets animator parameters by hash and parameter type with a float value, and exposes an active
 * flag and a settable speed.
 */
using UnityEngine;

namespace game.ai.entity
{
    public interface IAnimatorController
    {
        void SetValue(int hash, AnimatorControllerParameterType type, float val);

        bool active { get; }

        float speed { get; set; }
    }
}
