// Part of the stand-in for the Unity engine (Unity does not run here): the base of every engine
// object, with Unity's "fake null" for destroyed objects, and the inspector attributes.
using System;

namespace UnityEngine
{
    /// <summary>The base of everything the engine owns; a destroyed one equals null.</summary>
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        string objName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : objName; }
            set { if (this is Component c) c.gameObject.name = value; else objName = value; }
        }

        public int GetInstanceID() { return id; }

        /// <summary>Destroys the object at the end of the frame, as Unity does.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Host.destroyQueue.Add(obj);
        }

        /// <summary>Keeps a root object (with its children) alive across SceneManager.LoadScene.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go && go.transform.parent == null && go.place == Place.Scene) go.SetPlace(Place.Kept);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Host.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Host.Clone(original, parent);
        }

        static bool IsNull(Object o) { return o is null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
    }

    /// <summary>Marks a private field as serialized (copied by Instantiate, filled like a scene would).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>Hides a serialized field from the inspector; it is still copied by Instantiate.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
