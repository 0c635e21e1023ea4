/*
 * On each enable, uses the assigned Animator or else the first one found on this object or its
 * children. It then either plays the state named by anim or sets one controller parameter through
 * AnimatorUtils. Nothing happens when no Animator is found.
 */
using System;
using UnityEngine;
using pure.utils.animation;

namespace game.mono.data
{
    public abstract class AnimatorStarter_Dll : MonoBehaviour
    {
        public Animator animator;
        public AnimatorActionType actionType = AnimatorActionType.Play;
        public string anim = String.Empty;
        public string paramName = String.Empty;
        public AnimatorControllerParameterType paramType = AnimatorControllerParameterType.Bool;
        public float paramValue = 0;

        protected void OnEnable()
        {
            if (!animator)
                animator = GetComponentInChildren<Animator>();
            if (animator)
                if (actionType == AnimatorActionType.Play)
                    animator.Play(anim);
                else
                {
                    AnimatorUtils.SetParameter(animator, paramName, paramType, paramValue);
                }
        }
    }
}
