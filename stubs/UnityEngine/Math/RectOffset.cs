// Stand-in for Unity's UnityEngine.RectOffset (engine not available here): edge offsets for layouts.
namespace UnityEngine
{
    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;

        public RectOffset()
        {
        }
    }
}
