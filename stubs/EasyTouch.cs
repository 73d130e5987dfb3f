// Stand-in for HedgehogTeam's EasyTouch (outside code): the two types GameCtrl names.
namespace HedgehogTeam.EasyTouch
{
    public class Gesture { }

    public class EasyTouch
    {
        public enum SwipeDirection { None, Left, Right, Up, Down }
    }
}
