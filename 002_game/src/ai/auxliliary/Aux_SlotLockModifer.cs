/*
 * Adds one slot to a lock bitmask: slot 2 turns a value of 1 into 5.
 */
using game.ai.entity;
using game.mono.data;

namespace game.ai.auxliliary
{
    public class Aux_SlotLockModifer : DataAuxilary, ISlotLockModifier
    {
        public int slot;
        public void Modify(IModelEntity self, ref int value)
        {
            value = value | (1 << slot);
        }
    }
}
