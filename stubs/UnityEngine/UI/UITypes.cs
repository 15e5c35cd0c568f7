// Stand-in for the UI types Unity keeps in the UnityEngine namespace: UIVertex and
// HorizontalWrapMode. Unity does not run here.

namespace UnityEngine
{
    /// <summary>One vertex of a UI mesh.</summary>
    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
        public Vector2 uv0;
    }

    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1,
    }
}
