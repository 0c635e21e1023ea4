/*
 * On start, sends slot and the combos array for the host to BridgeSkillUtils.SetCombo and stores
 * COMPLETE or FAILURE from its boolean result. OnUpdate then reports that status as Success or
 * Failure on every tick without calling the bridge again.
 */
namespace game.ai.firefx.io
{
    using game.ai.firefx.core;
    using game.ai.firefx.input;
    using game.ai.machine.vo;
    using pure.behavior;
    using game.lua;
    using pure.database.structure.tree;
    using UnityEngine;

    /// <summary>设置连招</summary>
    public sealed class FireFxAct_SetCombo : FirefxAction
    {
        public int slot;
        public ComboVO[] combos;

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            DefaultContext _Context = GetContext<DefaultContext>(input);
            _Context.status = BridgeSkillUtils.SetCombo(input.host.id, slot, combos) ? CompStatus.COMPLETE : CompStatus.FAILURE;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            DefaultContext _Context = GetContext<DefaultContext>(input);
            return _Context.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }
    }
}
