// Part of the stand-in for the Unity engine (Unity does not run here): the transform hierarchy.
// World position is the sum of local positions (rotation and scale do not move children here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, rotation, scale and the parent/child links of a game object.</summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Vector3 scale = new Vector3(1f, 1f, 1f);
        internal Quaternion localRot = Quaternion.Euler(0f, 0f, 0f);

        public Transform parent { get { return parentTr; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }

        public Vector3 position
        {
            get { return parentTr == null ? localPos : parentTr.position + localPos; }
            set { localPos = parentTr == null ? value : value - parentTr.position; }
        }

        public Quaternion rotation
        {
            get { return parentTr == null ? localRot : Compose(parentTr.rotation, localRot, 1f); }
            set { localRot = parentTr == null ? value : Compose(value, parentTr.rotation, -1f); }
        }

        static Quaternion Compose(Quaternion a, Quaternion b, float sign)
        {
            Vector3 e = a.eulerAngles + b.eulerAngles * sign;
            return Quaternion.Euler(e.x, e.y, e.z);
        }

        public void Rotate(Vector3 eulers)
        {
            localRot = Compose(localRot, Quaternion.Euler(eulers.x, eulers.y, eulers.z), 1f);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        /// <summary>Reparents, keeping the world position, as Unity's SetParent(parent) does.</summary>
        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Link(p);
            if (worldPositionStays) position = world;
            Host.Wake(gameObject);
            Host.StopInactiveCoroutines();
        }

        /// <summary>Moves this under `p` (last child) and into p's place, with no engine messages.</summary>
        internal void Link(Transform p)
        {
            if (parentTr != null) parentTr.children.Remove(this);
            parentTr = p;
            if (p != null)
            {
                p.children.Add(this);
                gameObject.SetPlace(p.gameObject.place);
            }
        }

        public Transform GetChild(int index) { return children[index]; }

        public void SetAsFirstSibling() { MoveSibling(0); }

        public void SetAsLastSibling() { MoveSibling(-1); }

        void MoveSibling(int index)
        {
            if (parentTr == null) return;
            parentTr.children.Remove(this);
            if (index < 0) parentTr.children.Add(this); else parentTr.children.Insert(index, this);
        }

        /// <summary>A child by name or "a/b" path, inactive ones included.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    /// <summary>The transform of every object here: a size around a centred pivot, positioned by localPosition.</summary>
    public class RectTransform : Transform
    {
        internal Vector2 size = new Vector2(100f, 100f);

        public Vector2 sizeDelta { get { return size; } set { size = value; } }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPos.x, localPos.y); }
            set { localPos = new Vector3(value.x, value.y, localPos.z); }
        }

        public Rect rect { get { return new Rect(-size.x / 2f, -size.y / 2f, size.x, size.y); } }

        // With the pivot in the middle, as Unity computes them from anchoredPosition and sizeDelta.
        public Vector2 offsetMin
        {
            get { return anchoredPosition - size * 0.5f; }
            set
            {
                Vector2 offset = value - offsetMin;
                size = size - offset;
                anchoredPosition = anchoredPosition + offset * 0.5f;
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + size * 0.5f; }
            set
            {
                Vector2 offset = value - offsetMax;
                size = size + offset;
                anchoredPosition = anchoredPosition + offset * 0.5f;
            }
        }
    }
}
