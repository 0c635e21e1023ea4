/*
 * Skill aiming indicator contract: set its position and aborting state, reset it, and expose its
 * GameObject.
 */
using UnityEngine;

namespace game.ui.skill
{
    public interface ISkillLocateIndicator
    {
        void SetPosition(Vector3 position, Vector3 location, bool aborting);
        void Reset();
        GameObject gameObject { get; }
    }
}
