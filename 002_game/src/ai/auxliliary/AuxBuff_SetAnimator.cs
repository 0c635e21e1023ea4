/*
 * Applies an Animator parameter as a timed buff. OnEnter adds the type, name and value to the
 * entity's buffCollection, and OnExit removes the entry by the same type and name pair.
 */
using game.ai.entity;
using UnityEngine;

namespace game.ai.auxliliary
{
    public class AuxBuff_SetAnimator:TimeoutAuxiliary,IAuxBuff
    {
        public long buffId { get; private set; }

        private readonly int _name;
        private readonly AnimatorControllerParameterType _type;
        private readonly float _value;

        public AuxBuff_SetAnimator(long id,int name,int type,float value,double due)
        :base(due)
        {
            buffId = id;
            _name = name;
            // The int is cast directly, so callers must pass the numeric value of a Unity
            // AnimatorControllerParameterType member.
            _type = (AnimatorControllerParameterType) type;
            _value = value;
        }

        protected override void OnEnter()
        {
            entity.buffCollection.Add(_type,_name,_value);
        }

        protected override void OnExit()
        {
            entity.buffCollection.Remove(_type,_name);
        }
    }
}
