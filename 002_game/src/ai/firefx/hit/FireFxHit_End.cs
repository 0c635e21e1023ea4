/*
 * Resolves the fight against the current target through output.EndFight and then completes.
 * EndFight runs at most once per output until it is reset, so later End nodes keep the first
 * result.
 */
namespace game.ai.firefx.hit
{
    using game.ai.firefx.core;
    using game.ai.firefx.input;
    using pure.behavior;
    using pure.database.structure.tree;

    public sealed class FireFxHit_End : FirefxAction
    {
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            output.EndFight(input, input.currentTarget);
            DefaultContext _Context = GetContext<DefaultContext>(input);
            _Context.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
