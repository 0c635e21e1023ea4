/*
 * Three locate modes with ordinals 0, 1 and 2: FaceTo, AutoLock and ManualLocate.
 */
namespace game.ai.machine.vo
{
    public enum SkillLocateMode
    {
        FaceTo,
        AutoLock,
        ManualLocate
    }
}
