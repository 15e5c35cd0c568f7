// Part of the stand-in for the Unity engine (Unity does not run here): what Unity's serializer
// does for scripts — Instantiate copies serialized fields, and empty references get blank objects
// as a scene would have given them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Host
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields Unity serializes: instance, public or [SerializeField], not readonly or [NonSerialized].</summary>
        static FieldInfo[] SerializedFields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Declared))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) list.Add(f);
                    }
                }
                fieldCache[type] = fields = list.ToArray();
            }
            return fields;
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(object)
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t);
        }

        /// <summary>Instantiate: copies the original's whole hierarchy, then the copy is live.</summary>
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null or not a GameObject or component.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var from = new List<Component>();
            var born = new List<Component>();
            GameObject root = CopyTree(src, map, from, born);
            root.name = src.name + "(Clone)";
            if (parent == null) root.transform.localPos = src.transform.position;
            root.transform.Link(parent);
            root.SetPlace(parent == null ? Place.Scene : parent.gameObject.place);
            for (int i = 0; i < from.Count; i++)
            {
                CopyFields(from[i], born[i], map, 0);
            }
            Birth(born);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<Component> from, List<Component> born)
        {
            var copy = new GameObject(src.name);
            copy.SetActiveRaw(src.activeSelf);
            var st = (RectTransform)src.transform;
            var ct = (RectTransform)copy.transform;
            map[src] = copy;
            map[st] = ct;
            ct.localPos = st.localPos;
            ct.scale = st.scale;
            ct.localRot = st.localRot;
            ct.size = st.size;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component cc = copy.AddRaw(c.GetType());
                map[c] = cc;
                from.Add(c);
                born.Add(cc);
            }
            foreach (Transform child in st)
            {
                CopyTree(child.gameObject, map, from, born).transform.Link(ct);
            }
            return copy;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                if (TryCopy(f.GetValue(src), map, depth, out object value)) f.SetValue(dst, value);
            }
        }

        // Engine objects inside the copied hierarchy map to their copies; [Serializable] classes,
        // arrays and lists are copied deeply; other classes keep the new component's own value.
        static bool TryCopy(object v, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o)
            {
                if (map.TryGetValue(o, out Object mapped)) copy = mapped;
                return true;
            }
            Type t = v.GetType();
            if (v is Delegate || depth > 8) return false;
            if (v is Array a)
            {
                Array arr = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    if (TryCopy(a.GetValue(i), map, depth + 1, out object e)) arr.SetValue(e, i);
                }
                copy = arr;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    list.Add(TryCopy(e, map, depth + 1, out object ec) ? ec : null);
                }
                copy = list;
                return true;
            }
            if (!IsSerializableClass(t)) return false;
            copy = t.GetConstructor(Declared, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, map, depth + 1);
            return true;
        }

        /// <summary>Gives each empty serialized reference of `c` a blank object under a holder child, and each empty [Serializable] field a new value.</summary>
        static void Fill(Component c, List<Type> chain, int depth)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(c) != null || f.IsDefined(typeof(HideInInspector), false)) continue;
                // Unity leaves an unassigned object reference empty and never creates anything for
                // it. This stub instead adds a holder child named after the field, with a blank
                // object under it. It then assigns the blank, the blank's Transform, or a new
                // component of the field's type filled the same way, down to depth 4. A type
                // already in the chain is skipped.
                if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
                {
                    if (t.IsAbstract || depth > 4 || chain.Contains(t)) continue;
                    var holder = new GameObject(f.Name);
                    holder.transform.SetParent(c.transform, false);
                    var blank = new GameObject(f.Name);
                    blank.transform.SetParent(holder.transform, false);
                    if (t == typeof(GameObject))
                    {
                        f.SetValue(c, blank);
                    }
                    else if (typeof(Transform).IsAssignableFrom(t))
                    {
                        f.SetValue(c, blank.transform);
                    }
                    else
                    {
                        Component added = blank.AddRaw(t);
                        chain.Add(t);
                        Fill(added, chain, depth + 1);
                        chain.RemoveAt(chain.Count - 1);
                        f.SetValue(c, added);
                        if (added is MonoBehaviour m && blank.Live && blank.activeInHierarchy) Awake(m);
                    }
                }
                else if (IsSerializableClass(t) && t.GetConstructor(Declared, null, Type.EmptyTypes, null) != null)
                {
                    f.SetValue(c, Activator.CreateInstance(t, true));
                }
            }
        }
    }
}
