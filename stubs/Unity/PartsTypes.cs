// Stand-in for Unity's small value and asset types (Unity is not on this machine): Rect, RectOffset,
// Sprite, AudioClip. Assets are empty placeholders that only carry a name.
namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }
    }

    [System.Serializable] // as in Unity: an instantiated copy gets its own padding
    public class RectOffset
    {
        public int top, bottom;
        public RectOffset() { }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }
}
