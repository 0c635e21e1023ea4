/*
 * Selection callback; val carries the new selected state.
 */
namespace game.ui
{
    public interface IFocusEffect
    {
        void OnSelect(bool val);
    }
}
