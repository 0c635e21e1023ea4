/*
 * Fills the output's DamageCalc with this node's settings, the input's hit counters and the attack
 * angle, then writes it back. It then lets the target's hit-proof collection react in the OnDamage
 * phase, adds a temporary buff to the host and completes. It only prepares data;
 * FireFxOutput.EndFight later reads damageCalc when the fight is resolved.
 */
namespace game.ai.firefx.hit
{
    using game.ai.entity;
    using game.ai.firefx.core;
    using game.ai.firefx.input;
    using game.ai.machine.vo;
    using game.lua;
    using pure.behavior;
    using pure.database.structure.tree;
    using UnityEngine;
    using mathTools = pure.utils.mathTools.VectorMath;

    public sealed class FireFxHit_Damage : FirefxAction
    {
        public int moveIndex;
        public int buff;
        public int scope;
        public int ceoffMode;
        public int elementMode;
        public int rangeMode;
        public int weaponMode;

        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            IModelEntity host = input.host;
            IModelEntity target = input.currentTarget;
            // The local is assigned back to output at the end, so the field changes reach output
            // whether DamageCalc is a value or a reference type.
            DamageCalc damageCalc = output.damageCalc;
            damageCalc.moveIndex = moveIndex;
            damageCalc.scope = scope;
            damageCalc.ceoffMode = ceoffMode;
            damageCalc.elementMode = elementMode;
            damageCalc.rangeMode = rangeMode;
            damageCalc.weaponMode = weaponMode;
            damageCalc.hitQty = input.hitCount;
            damageCalc.totalHitQty = input.totalHitCount;
            damageCalc.fxIndex = input.fxIndex;
            // attackAngle is the angle in degrees between the host-to-target direction and the
            // target's facing (forward rotated by its orientation). It is 0 when the host strikes
            // from directly behind the target and 180 from directly in front.
            Vector3 diff = (target.position - host.position).normalized;
            Vector3 vec = mathTools.Rotate(Vector3.forward, target.orientation);
            damageCalc.attackAngle = Vector3.Angle(diff, vec);
            output.damageCalc = damageCalc;

            HitContext _HitContext = new HitContext()
            {
                output = output,
                attacker = input.host
            };
            // Runs after damageCalc is stored back, so OnDamage handlers see the final values
            // through output.
            target.hitProofCollection.OnHit(HitPhase.OnDamage, ref _HitContext);

            // The buff goes to the host, not to the target.
            BridgeSkillUtils.AddTempBuff(host.id, buff);
            DefaultContext _Context = GetContext<DefaultContext>(input);
            _Context.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            return BehaviorStatus.Success;
        }
    }
}
