/*
 * Child panel container with show, hide, adding MediatorCore children, closure setup, destruction
 * and a name.
 */
namespace game.mediator.interfaces
{
    public interface IChildControl
    {
        void Show(object obj);
        void Hide(object obj);
        void AddChild(MediatorCore child);

        void InitClosure();
        void OnDestroy();
        string name { get; }
    }
}
