/*
 * Two speed modifiers that multiply an entity's speed. SpeedMuliplier has a settable coefficient
 * that defaults to 1, meaning no change. AuxBuff_Speed has a coefficient fixed for the length of a
 * timed buff.
 */
using game.ai.entity;
using game.mono.data;
using UnityEngine;

namespace game.ai.auxliliary
{
    public class SpeedMuliplier : DataAuxilary, ISpeedModifier
    {
        public float ceoff = 1f;
        void ISpeedModifier.Modify(IModelEntity self, ref float value)
        {
            value = value * ceoff;
        }
    }

    public class AuxBuff_Speed : TimeoutAuxiliary, ISpeedModifier, IAuxBuff
    {
        public BuffControlMode type { get { return BuffControlMode.Speed; } }
        public long buffId { get; private set; }
        private readonly float _ceoff;

        public AuxBuff_Speed(long bid, double due, float muliplier)
        : base(due)
        {
            buffId = bid;
            _ceoff = muliplier;
        }
        void ISpeedModifier.Modify(IModelEntity self, ref float value)
        {
            // A multiplier of 0.5 turns a speed of 6 into 3.
            value = value * _ceoff;
        }
    }
}
