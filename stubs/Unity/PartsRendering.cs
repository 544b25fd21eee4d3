// Stand-in for Unity's SpriteRenderer, Canvas and CanvasGroup (Unity is not on this machine):
// they hold their values; nothing is drawn.
namespace UnityEngine
{
    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}
