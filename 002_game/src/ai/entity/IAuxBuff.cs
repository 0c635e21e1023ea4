/*
 * An auxiliary that has a long buffId and an ExpendTime(double) call.
 */
namespace game.ai.entity
{
    public interface IAuxBuff : pure.entity.interfaces.IAuxiliary
    {
        long buffId { get; }

        void ExpendTime(double due);
    }
}
