/*
 * Child container that also exposes a settable selected index.
 */
namespace game.mediator.interfaces
{
    public interface IChildSelector : IChildControl
    {
        int selectedIndex { get; set; }
    }
}
