/*
 * Computes a destination point from the given ChaseRetry reason.
 */
using UnityEngine;

namespace game.ai.runner
{
    public interface IDestinyCaculator
    {
        Vector3 Caculate(ChaseRetry retry);
    }
}
