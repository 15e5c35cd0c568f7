// Stand-in for UnityEngine.Rect: a position and a size. Unity does not run here.
using System;

namespace UnityEngine
{
    /// <summary>A 2D rectangle from (x, y), width by height.</summary>
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        [SerializeField] float m_XMin;
        [SerializeField] float m_YMin;
        [SerializeField] float m_Width;
        [SerializeField] float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_XMin = x;
            m_YMin = y;
            m_Width = width;
            m_Height = height;
        }

        public float x { get { return m_XMin; } set { m_XMin = value; } }
        public float y { get { return m_YMin; } set { m_YMin = value; } }
        public float width { get { return m_Width; } set { m_Width = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        /// <summary>
        /// Read-only in this stub, while Unity's Rect.size can be assigned to set width and height.
        /// </summary>
        public Vector2 size { get { return new Vector2(m_Width, m_Height); } }

        public bool Equals(Rect other) { return x.Equals(other.x) && y.Equals(other.y) && width.Equals(other.width) && height.Equals(other.height); }
        public override bool Equals(object other) { return other is Rect r && Equals(r); }
        public override int GetHashCode() { return HashCode.Combine(x, y, width, height); }
        public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
    }
}
