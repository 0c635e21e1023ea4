/*
 * Binds the library's decorators to the FireFx input and output types. The wait, random and repeat
 * decorators take their randomness from the host entity, through nextRandom or the randomSeed
 * generator, so the host must be set before they run. The until-success, until-failure and
 * never-stop decorators add nothing.
 */
using System;
using pure.behavior;
using game.ai.firefx.input;
using game.ai.firefx.enums;

namespace game.ai.firefx.core
{
    public sealed class FirefxDeco_Time : BehaviorDeco_Wait<FireFxInput, FireFxOutput>
    {
        protected override float GetRandom(FireFxInput input)
        {
            return input.host.nextRandom;
        }
    }

    public sealed class FirefxDeco_Random : BehaviorDeco_Random<FireFxInput, FireFxOutput>
    {
        protected override float GetRandom(FireFxInput input)
        {
            return input.host.nextRandom;
        }
    }

    public sealed class FirefxDeco_Repeat : BehaviorDeco_Repeat<FireFxInput, FireFxOutput>
    {
        protected override Random GetRandom(FireFxInput input)
        {
            return input.host.randomSeed;
        }
    }

    public sealed class FirefxDeco_UntilSuccess : BehaviorDeco_UntilSucess<FireFxInput, FireFxOutput>
    {
    }

    public sealed class FirefxDeco_UntilFailure : BehaviorDeco_UntilFailure<FireFxInput, FireFxOutput>
    {
    }

    public sealed class FirefxDeco_NeverStop : BehaviorDeco_NeverStop<FireFxInput, FireFxOutput>
    {
    }
}
