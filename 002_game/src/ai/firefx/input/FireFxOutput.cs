/*
 * Collects what a fire-effect run produces (damage parameters, hit phase, added hit power,
 * equipment buff bits) and turns it into one fight resolution. EndFight fills the hitInput Lua
 * table through make_hitvo, passes it to BridgeSkillUtils.Fight and stores the FightResult.
 * _resultDone guards this, so it happens once per output until ResetForHitRunner clears it. CopyTo
 * and CopyResultFrom move result state between outputs.
 */
namespace game.ai.firefx.input
{
    using System;
    using System.Collections.Generic;
    using game.ai.firefx.enums;
    using game.ai.machine.vo;
    using game.lua;
    using pure;
    using pure.behavior;
    using game.ai.entity;
    using pure.lua;
    using pure.stateMachine.interfaces;
    using XLua;

    public class FireFxOutput : IBehaviorOutput, IDisposable
    {
        public LuaTable hitInput = LuaManager.NewTable();
        public int actionIndex;
        public DamageCalc damageCalc;
        public SkillHitPhase hitPhase;
        public HitInfo hitInfo;

        /// <summary>
        /// Set in EndFight's finally block. A fight that throws or is skipped for a null host or
        /// target still blocks later attempts.
        /// </summary>
        private bool _resultDone;
        private FightResult _result;
        public int hitPowerAdded;
        /// <summary>
        /// Bits combined by OR: adding 1 then 4 gives 5, and adding 4 again leaves 5.
        /// </summary>
        private long _equipBuffPos;

        public float targetDistance;

        public FightResult result
        {
            get{return _result;}
        }

        public void AddEquipBuffPos(long val)
        {
            _equipBuffPos |= val;
        }

        public void EndFight(FireFxInput input, IModelEntity target)
        {
            if (_resultDone) return;
            try
            {
                IModelEntity host = input.host;
                if (host == null || target == null) return;

                //战斗需要的参数
                make_hitvo(input, target);
                BridgeSkillUtils.Fight(hitInput, out _result);
            }
            finally
            {
                _resultDone = true;
            }
        }

        private void make_hitvo(FireFxInput input, IModelEntity target)
        {
            IModelEntity host = input.host;
            IAttackSource src = input.fxSource;
            // Set before damageCalc is stored in the table, so the stored value includes the
            // airborne flag.
            damageCalc.targetOnAir = target.hitCollection.onAir;
            hitInput.Set("src", src as LuaBase);
            hitInput.Set("damageCalc", damageCalc);
            hitInput.Set("hostId", host.id);
            hitInput.Set("targetId", target.id);
            hitInput.Set("newTargets", input.newTargets.Count);
            hitInput.Set("totalTargets", input.ctrl.totalHitCount); //Incloud new targets
            hitInput.Set("hitPhase", (int)hitPhase);
            hitInput.Set("equipBuffPos", _equipBuffPos);
            hitInput.Set("bulletLife", input.bulletLife);
            // Measured from the positions at fight time.
            hitInput.Set("targetDistance", (host.position - target.position).magnitude);
            hitInput.Set("targetHit", MapToLua(input.ctrl.targetHit));
            // A fresh table keyed by entity id, holding each side's antiHit.Temp() value.
            LuaTable tempAntiHit = LuaManager.NewTable();
            tempAntiHit.Set(host.id, host.antiHit.Temp());
            tempAntiHit.Set(target.id, target.antiHit.Temp());
            hitInput.Set("tempAntiHit", tempAntiHit);

            BulletInput _BulletInput = input as BulletInput;
            if (_BulletInput != null)
            {
                BulletResult(_BulletInput, target);
            }
        }

        protected virtual void BulletResult(BulletInput input, IModelEntity target)
        {
        }

        /// <summary>
        /// Copies each id-count pair into a new Lua table. An empty map yields an empty table.
        /// </summary>
        protected static LuaTable MapToLua(IDictionary<long, int> map)
        {
            LuaTable dst = LuaManager.NewTable();
            foreach (var pair in map)
            {
                dst.Set(pair.Key, pair.Value);
            }
            return dst;
        }

        /// <summary>
        /// Sums all counts: {7:2, 9:1} gives 3, and an empty map gives 0.
        /// </summary>
        protected static int TotalHitCount(IDictionary<long, int> map)
        {
            int total = 0;
            foreach (var pair in map)
            {
                total += pair.Value;
            }
            return total;
        }

        #region Methods

        /// <summary>
        /// Copies the result, hit info and hit power, but not damageCalc, hitPhase, equipBuffPos or
        /// the hitInput entries. A clone gets its own new Lua table from the field initializer.
        /// </summary>
        protected void CopyTo(FireFxOutput dst)
        {
            dst.actionIndex = this.actionIndex;
            dst._result = this._result;
            dst._resultDone = this._resultDone;
            dst.hitInfo = hitInfo;
            dst.hitPowerAdded = hitPowerAdded;
        }

        /// <summary>
        /// Unlike CopyTo, this also copies the equipment buff bits.
        /// </summary>
        internal void CopyResultFrom(FireFxOutput src)
        {
            _result = src._result;
            _resultDone = src._resultDone;
            _equipBuffPos = src._equipBuffPos;
        }

        public virtual FireFxOutput Clone()
        {
            var copy = new FireFxOutput();
            CopyTo(copy);
            return copy;
        }

        /// <summary>
        /// Clears only result state. damageCalc, hitPowerAdded and the hitInput entries stay as
        /// they are, and a rerun overwrites the keys it sets again.
        /// </summary>
        public virtual void ResetForHitRunner()
        {
            _result = new FightResult();
            _resultDone = false;
            _equipBuffPos = 0;
        }

        public void Dispose()
        {
            
        }

        #endregion
    }
}
