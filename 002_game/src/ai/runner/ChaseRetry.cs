/*
 * Reasons a chase is retried; IDestinyCaculator.Caculate takes one as input.
 */
namespace game.ai.runner
{
    public enum ChaseRetry
    {
        None,
        Start,
        TargetMove,
        BlockOut
    }
}
