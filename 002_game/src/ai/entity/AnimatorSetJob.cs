/*
 * Writes animator parameters into an entity's animation collection, either on the main layer
 * (AnimatorSetJob) or on a named bone (AnimatorPartSetJob). Each write copies the stored parameter
 * and sets its type and value. If a Bool, Int or Float value is unchanged, the write is skipped.
 * Otherwise it bumps the parameter's frame, stores the parameter back, and bumps the collection's
 * frame, so the frame counters record that something changed. Triggers are never skipped.
 */
using pure.utils.animation;
using UnityEngine;

namespace game.ai.entity
{
    public struct AnimatorSetJob
    {
        public AnimatorSetJob Call(IAnimable self, int property, AnimatorControllerParameterType type, float val)
        {
            intenal_call(self, property, type, val);
            // Returns a copy of this field-less struct, so calls can be chained.
            return this;
        }

        /// <summary>
        /// Shared by Call and the typed setters. A null or disposed entity makes it a no-op.
        /// </summary>
        private static void intenal_call(IAnimable self, int property, AnimatorControllerParameterType type, float val)
        {
            if (self == null || self.isDisposed) return;

            var col = self.animCollection.main;
            // old is kept only so the unchanged-value check below can compare it with the edited
            // copy.
            var old = col[property];

            var current = old;
            current.type = type;
            current.value = val;

            // Properties that AnimatorType.IsMandatory reports bypass the unchanged check, so they
            // are written again even with the same value.
            if (!AnimatorType.IsMandatory(property))
            {
                switch (type)
                {
                    case AnimatorControllerParameterType.Bool:
                    case AnimatorControllerParameterType.Int:
                    case AnimatorControllerParameterType.Float:
                    {
                        // Example: SetBool(true) called twice. The second call builds type Bool
                        // with value 1, which equals the stored entry, so it returns without
                        // touching either frame counter.
                        if (current == old)
                        {
                            return;
                        }

                        break;
                    }
                }
            }

            current.frame++;
            col[property] = current;
            //frame effect
            col.frame++;
        }

        /// <summary>
        /// The typed setters encode every value as a float. Bool becomes 1 or 0, and Trigger always
        /// sends 1.
        /// </summary>
        public AnimatorSetJob SetInt(IAnimable self, int property, int val)
        {
            intenal_call(self, property, AnimatorControllerParameterType.Int, val);

            return new AnimatorSetJob();
        }

        public AnimatorSetJob SetBool(IAnimable self, int property, bool val)
        {
            intenal_call(self, property, AnimatorControllerParameterType.Bool, val ? 1 : 0);

            return new AnimatorSetJob();
        }

        public AnimatorSetJob SetFloat(IAnimable self, int property, float val)
        {
            intenal_call(self, property, AnimatorControllerParameterType.Float, val);

            return new AnimatorSetJob();
        }

        public AnimatorSetJob Trigger(IAnimable self, int property)
        {
            intenal_call(self, property, AnimatorControllerParameterType.Trigger, 1);

            return new AnimatorSetJob();
        }
    }

    public struct AnimatorPartSetJob
    {
        /// <summary>
        /// Hashes the parameter name with Animator.StringToHash and forwards to the int overload,
        /// which repeats the null and disposed check.
        /// </summary>
        public void Call(IAnimable self, string bone, string property, AnimatorControllerParameterType type, float val)
        {
            if (self == null || self.isDisposed) return;

            var at = Animator.StringToHash(property);
            Call(self, bone, at, type, val);
        }

        public void Call(IAnimable self, string bone, int property, AnimatorControllerParameterType type, float val)
        {
            if (self == null || self.isDisposed) return;

            // The bone layer is looked up by name. Unlike the main-layer path, no property is
            // treated as mandatory here, so every unchanged Bool, Int or Float write is dropped.
            var col = self.animCollection[bone];
            var old = col[property];

            var current = old;
            current.type = type;
            current.value = val;

            switch (type)
            {
                case AnimatorControllerParameterType.Bool:
                case AnimatorControllerParameterType.Int:
                case AnimatorControllerParameterType.Float:
                    if (current == old)
                    {
                        return;
                    }

                    break;
                case AnimatorControllerParameterType.Trigger:
                    break;
                // Any type other than Bool, Int, Float or Trigger throws; the main-layer path
                // accepts such types instead.
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(type), type, null);
            }

            current.frame++;
            col[property] = current;
            //frame effect
            col.frame++;
        }
    }
}
