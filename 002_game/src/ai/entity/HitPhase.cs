/*
 * Three hit phases, listed as search, before-hit and damage.
 */
namespace game.ai.entity
{
    public enum HitPhase
    {
        OnSearch,
        OnBeforeHit,
        OnDamage,
    }
}
