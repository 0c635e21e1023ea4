// Unity stand-in: UnityEngine.UI.Scrollbar. It keeps the direction it is given; ScrollRect shows or
// hides it.
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        public enum Direction
        {
            LeftToRight,
            RightToLeft,
            BottomToTop,
            TopToBottom
        }

        [SerializeField] Direction m_Direction = Direction.LeftToRight;

        public Direction direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }
    }
}
