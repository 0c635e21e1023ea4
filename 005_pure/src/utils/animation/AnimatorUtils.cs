/*
 * Extension helpers for Animator that set parameters from a single float value, play states,
 * change speed, and reach an Animator under a named FbxBone_Dll child. Every parameter setter ends
 * in push_name_value, which converts the float to the parameter's type. The typed overloads trust
 * the caller's type, while the hash-only overload looks the type up in the controller and does
 * nothing when the name is absent.
 */
using System;
using pure.scene.asset;
using UnityEngine;

namespace pure.utils.animation
{
    public static class AnimatorUtils
    {
        /// <summary>
        /// The name is hashed with Animator.StringToHash, so it must match the controller's
        /// parameter name exactly.
        /// </summary>
        public static void SetParameter(this Animator animator, string name, AnimatorControllerParameterType type, float value)
        {
            SetParameter(animator, Animator.StringToHash(name), type, value);
        }

        public static void SetParameter(this Animator animator, int hash, AnimatorControllerParameterType type, float value)
        {
            // An inactive or disabled animator is skipped; no check is made that the parameter
            // exists.
            if (!animator || !animator.isActiveAndEnabled) return;
            // 强制参数
            push_name_value(animator, type, hash, value);
        }

        public static void SetParameter(this Animator animator, int nameHash, float value)
        {
            AnimatorControllerParameter p;
            // Does nothing when the animator is missing or inactive, or has no parameter with this
            // hash.
            if (animator.try_get_parameter(nameHash, out p))
                push_name_value(animator, p.type, nameHash, value);
        }

        private static void push_name_value(Animator animator, AnimatorControllerParameterType type, int hash,
            float value)
        {
            if (!animator.runtimeAnimatorController)
            {
                Debug.LogError($"{animator} has not runtime contoller", animator);
                return;
            }
            switch (type)
            {
                case AnimatorControllerParameterType.Bool:
                    // Bool is true only when the value is exactly 1.0, so 0.5 or 2 both mean
                    // false; an unchanged bool is not set again.
                    if (value.Equals(1.0f) == animator.GetBool(hash)) return;
                    animator.SetBool(hash, value.Equals(1.0f));
                    break;
                case AnimatorControllerParameterType.Int:
                    // Int truncates toward zero, so 2.9 becomes 2 and -1.7 becomes -1; an
                    // unchanged int is skipped.
                    var v = (int) value;
                    if (v == animator.GetInteger(hash)) return;
                    animator.SetInteger(hash, v);
                    break;
                case AnimatorControllerParameterType.Float:
                    // Float and Trigger are set on every call; a trigger ignores the value.
                    animator.SetFloat(hash, value);
                    break;
                case AnimatorControllerParameterType.Trigger:
                    animator.SetTrigger(hash);
                    break;
                default:
                    // Any other parameter type throws ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        private static bool try_get_parameter(this Animator a, int hash, out AnimatorControllerParameter p)
        {
            p = null;
            if (!a || !a.isActiveAndEnabled) return false;

            var ps = a.parameters;
            // Linear scan; the first parameter with a matching hash wins.
            for (int i = 0, n = ps.Length; i < n; i++)
            {
                if (ps[i].nameHash != hash) continue;
                p = ps[i];
                return true;
            }

            return false;
        }

        public static void PlayAnimator(Animator animator, string stateName)
        {
            // The state is checked on layer 0 only.
            if (animator && animator.isActiveAndEnabled && animator.HasState(0, Animator.StringToHash(stateName)))
                animator.Play(stateName);
        }

        public static void SetSpeed(Transform transform, float speed)
        {
            SetSpeed(transform, speed, true);
        }

        public static void SetSpeed(Transform transform, float speed, bool recruisive)
        {
            if (recruisive)
            {
                // GetComponentsInChildren includes this transform and skips inactive objects by
                // default.
                var animators = transform.GetComponentsInChildren<Animator>();
                for (int i = 0, n = animators.Length; i < n; i++) animators[i].speed = speed;
            }
            else
            {
                // Only the first Animator found is changed.
                var animator = transform.GetComponentInChildren<Animator>();
                if (animator)
                    animator.speed = speed;
            }
        }

        public static void SetSpeed(Animator animator, float speed)
        {
            if (animator) animator.speed = speed;
        }

        public static void PlayAuxAnimator(GameObject o, string bone, string stateName)
        {
            Animator animator;
            if (try_get_animator(o, bone, out animator)) PlayAnimator(animator, stateName);
        }

        public static void SetAuxParameter(GameObject o, string bone, string param, AnimatorControllerParameterType type,
            float val)
        {
            Animator animator;
            if (try_get_animator(o, bone, out animator)) SetParameter(animator, param, type, val);
        }

        public static void RewindAux(GameObject o, string bone)
        {
            Animator animator;
            if (try_get_animator(o, bone, out animator))
                animator.Rebind();
        }

        private static bool try_get_animator(GameObject o, string bone, out Animator animator)
        {
            animator = null;
            return o && try_get_animator(o.transform, bone, out animator);
        }

        private static bool try_get_animator(Transform o, string bone, out Animator animator)
        {
            animator = null;
            if (!o) return false;

            // The first bone whose object name matches decides the result; if it has no Animator
            // below it, the search stops and returns false.
            var bones = o.GetComponentsInChildren<FbxBone_Dll>();
            for (int i = 0, n = bones.Length; i < n; i++)
            {
                if (bones[i].name != bone) continue;
                animator = bones[i].GetComponentInChildren<Animator>();
                // Unity's object-to-bool conversion makes this false when no Animator was found.
                return animator;
            }

            return false;
        }
    }
}
