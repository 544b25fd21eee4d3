// Stand-in for UnityEngine.Object.Instantiate (Unity is not on this machine): deep-copies a
// GameObject hierarchy and its components' fields, re-pointing references into the copied hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable SYSLIB0050 // the [NonSerialized] / [Serializable] flags are what Unity reads too

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool inWorldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CopyAsset(original);

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (var kv in map)
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, 0);
            copy.name = source.name + "(Clone)";

            Transform t = copy.transformRef, st = source.transformRef;
            if (position.HasValue)
            {
                if (parent != null) t.SetParentSilently(parent);
                t.rotation = rotation.Value;
                t.position = position.Value;
            }
            else if (parent != null)
            {
                t.SetParentSilently(parent);
                if (inWorldSpace)
                {
                    t.rotation = st.rotation;
                    t.position = st.position;
                }
            }
            else
            {
                t.localRot = st.rotation;
                t.localPos = st.position;
            }

            if (Engine.building == 0) Engine.Activate(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.activeSelfFlag = source.activeSelfFlag;
            map[source] = copy;
            Transform st = source.transformRef;
            Transform t = st is RectTransform ? Engine.MakeRectTransform(copy) : copy.transformRef;
            t.localPos = st.localPos;
            t.localRot = st.localRot;
            t.localScl = st.localScl;
            if (st is RectTransform srt)
            {
                var rt = (RectTransform)t;
                rt.sizeDelta = srt.sizeDelta;
                rt.anchorMin = srt.anchorMin;
                rt.anchorMax = srt.anchorMax;
                rt.pivot = srt.pivot;
            }
            map[st] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.isDestroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)cc).enabledFlag = b.enabledFlag;
                Engine.Attach(copy, cc);
                map[c] = cc;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transformRef.parentT = t;
                t.children.Add(cc.transformRef);
            }
            return copy;
        }

        static Object CopyAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance), 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // The fields a copy gets: instance fields declared below the engine's base classes,
        // not [NonSerialized], not delegates or events.
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                // Every instance field found here is copied, private and readonly ones too,
                // whereas Unity copies only what it serializes (public or [SerializeField] fields
                // of serializable types), so in Unity a plain private field of the copy keeps the
                // value its initializer gives.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            found = list.ToArray();
            fieldCache[type] = found;
            return found;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                // A null field stays null in the copy here, while Unity fills a null field of a
                // [Serializable] class type with a new instance.
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                {
                    Type elementType = array.GetType().GetElementType();
                    if (elementType.IsPrimitive || elementType.IsEnum) return array.Clone();
                    Array copy = Array.CreateInstance(elementType, array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                    return copy;
                }
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var source = (IList)value;
                var copy = (IList)Activator.CreateInstance(type, source.Count);
                foreach (object item in source) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            // A [Serializable] class is held by value in Unity: a new instance with its fields copied.
            if (type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && depth < 8 && !typeof(Delegate).IsAssignableFrom(type)
                && !type.IsGenericType && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            // Values of any other type, such as a Dictionary, a HashSet or a class without
            // [Serializable], go to the copy as the same reference, so original and copy share one
            // instance; Unity does not serialize such fields and leaves the copy with its own
            // initial value.
            return value;
        }
    }
}
