/*
 * Element that gets notified through OnRebuild.
 */
namespace pure.ui
{
    public interface IUIRebuildElement
    {
        void OnRebuild();
    }
}
