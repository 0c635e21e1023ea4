/*
 * Which target and part an animator action applies to, and whether it plays or sets.
 */
namespace pure.utils.animation
{
    public enum AnimatorTarget
    {
        Self,
        Target,
        CurrentTarget
    }

    public enum AnimatorPart
    {
        Body,

        Bone
    }

    public enum AnimatorActionType
    {
        Play,

        Set
    }
}
