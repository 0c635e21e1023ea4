/*
 * A FireFxOutput for bullets. It adds the bullet's per-target hit map, and the sum of those
 * counts, to the Lua table sent to the fight.
 */
namespace game.ai.firefx.input
{
    using game.ai.entity;
    using XLua;

    public class BulletOutput : FireFxOutput
    {
        public override FireFxOutput Clone()
        {
            BulletOutput copy = new BulletOutput();
            CopyTo(copy);
            return copy;
        }

        /// <summary>
        /// make_hitvo calls this only when the input is a BulletInput.
        /// </summary>
        protected override void BulletResult(BulletInput input, IModelEntity target)
        {
            hitInput.Set("bulletTargetHit", MapToLua(input.bullet.targetHit));
            hitInput.Set("bulletTotalTargets", TotalHitCount(input.bullet.targetHit));
        }
    }
}
