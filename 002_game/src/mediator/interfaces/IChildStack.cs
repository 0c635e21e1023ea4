/*
 * Child container that adds Push for stacking MediatorCore children.
 */
using game.mediator.interfaces;

namespace game.mediator.interfaces
{
    public interface IChildStack : IChildControl
    {
        void Push(MediatorCore child);
    }
}
