// Stand-in for the Unity engine: how Instantiate copies a GameObject tree (references into the original point at the copy's parts).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (parent == null) parent = null;
            GameObject srcRoot = original is GameObject g ? g : original is Component c ? c.gameObject : null;
            if (srcRoot == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(srcRoot, map);
            root.name = srcRoot.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Value is Component part && !(part is Transform)) CopyFields(part, map, 0);

            Transform t = root.transform, src = srcRoot.transform;
            if (parent != null) { t.parentRef = parent; parent.children.Add(t); }
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            else if (worldStays || parent == null) { t.position = src.position; t.rotation = src.rotation; }
            Host.Refresh(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag };
            go.SetActiveSilently(src.activeSelf);
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            ((RectTransform)t).sizeDelta = ((RectTransform)st).sizeDelta;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)c.ShallowCopy();
                if (copy is MonoBehaviour mb) mb.awoken = mb.enabledCalled = mb.started = false;
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children)
            {
                Transform ct = CloneTree(child.gameObject, map).transform;
                ct.parentRef = t;
                t.children.Add(ct);
            }
            return go;
        }

        /// <summary>As Unity: serialized fields (public or [SerializeField]; all fields of the engine's own
        /// types) of serializable types are copied, arrays and lists as new ones, [Serializable] classes
        /// deeply; every other field starts as in a new instance (private state, dictionaries, delegates...).</summary>
        static void CopyFields(object target, Dictionary<object, object> map, int depth)
        {
            object fresh = null;
            bool madeFresh = false;
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(target);
                    bool serialized = (t.Namespace ?? "").StartsWith("UnityEngine") || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
                        || Array.Exists(f.GetCustomAttributes(false), a => a.GetType().Name == "SerializeField");
                    // Kept looks at the value's runtime type, not the field's declared type as
                    // Unity does, so a field declared as object or as a base class keeps its value
                    // and derived type here.
                    if (serialized && (v == null || Kept(v.GetType()))) { f.SetValue(target, Copy(v, map, depth)); continue; }
                    if (!madeFresh)
                    {
                        madeFresh = true;
                        try { fresh = Activator.CreateInstance(target.GetType(), true); } catch (Exception) { fresh = null; }
                    }
                    if (fresh != null) f.SetValue(target, f.GetValue(fresh));
                }
        }

        static bool Kept(Type type)
        {
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.IsArray
                || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) || IsSerializableClass(type);
        }

        static bool IsSerializableClass(Type type)
        {
            return type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly
                && !typeof(Delegate).IsAssignableFrom(type) && (type.Namespace == null || !type.Namespace.StartsWith("System"));
        }

        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            // A null [Serializable] class field stays null here; Unity's clone holds a new default
            // instance instead.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type type = v.GetType();
            // Arrays and lists of any element type are copied, nested ones included; Unity does
            // not serialize nested lists or jagged arrays.
            if (v is Array a)
            {
                var arr = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map, depth), i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v) list.Add(Copy(item, map, depth));
                return list;
            }
            // Classes nested more than seven levels deep are shared with the original here;
            // Unity's serialization depth limit is ten levels.
            if (IsSerializableClass(type) && depth < 7)
            {
                object copy = memberwise.Invoke(v, null);
                CopyFields(copy, map, depth + 1);
                return copy;
            }
            return v;
        }
    }
}
