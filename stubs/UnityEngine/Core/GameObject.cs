// Part of the stand-in for the Unity engine (Unity does not run here): the game object, which holds
// a RectTransform and the components added to it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Where a game object lives: in the scene, kept across loads, or as a prefab asset.</summary>
    internal enum Place { Scene, Kept, Prefab }

    /// <summary>An object of the scene; its first component is always its RectTransform.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Place place;
        bool active = true;
        readonly Transform tr;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // Unity gives a new plain GameObject a Transform; this stub gives every object a
            // RectTransform.
            tr = new RectTransform();
            tr.go = this;
            components.Add(tr);
            Host.objects.Add(this);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }

        internal bool Live { get { return !destroyed && place != Place.Prefab; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Only Awake is sent on activation. Unity also sends OnEnable on activation and
            // OnDisable on deactivation, and this stub sends neither.
            if (value) Host.Wake(this); else Host.StopInactiveCoroutines();
        }

        internal void SetActiveRaw(bool value) { active = value; }

        internal void SetPlace(Place p)
        {
            place = p;
            foreach (Transform child in tr) child.gameObject.SetPlace(p);
        }

        /// <summary>Finds an active object by name anywhere in the live scenes, or by a path "A/B" from a root.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            var level = new List<Transform>();
            foreach (GameObject go in Host.objects)
            {
                if (go.Live && go.tr.parent == null && go.active) level.Add(go.tr);
            }
            if (parts.Length > 1 || name.StartsWith("/"))
            {
                Transform t = level.Find(r => r.name == parts[0]);
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    Transform parent = t;
                    t = null;
                    foreach (Transform c in parent)
                    {
                        if (c.name == parts[i] && c.gameObject.activeSelf) { t = c; break; }
                    }
                }
                return t == null ? null : t.gameObject;
            }
            while (level.Count > 0)
            {
                var next = new List<Transform>();
                foreach (Transform t in level)
                {
                    if (t.name == name) return t.gameObject;
                    foreach (Transform c in t)
                    {
                        if (c.gameObject.activeSelf) next.Add(c);
                    }
                }
                level = next;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default(T);
        }

        /// <summary>This object's own component, whatever its state, or else its active children's, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null || !activeInHierarchy) return found;
            foreach (Transform child in tr)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return tr;
            Component c = AddRaw(type);
            Host.Birth(new List<Component> { c });
            return c;
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour m) Host.behaviours.Add(m);
            return c;
        }

        public void SendMessage(string methodName)
        {
            // If no behaviour has a method of that name, nothing happens here. Unity's SendMessage
            // logs an error by default when there is no receiver.
            Host.Send(this, methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            Host.Send(this, methodName, value, true);
        }
    }
}
