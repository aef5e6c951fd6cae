// Stand-in for the Unity engine: Instantiate. Copies an object, its children and their components with every
// serialized field, and points references into the copied hierarchy at their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is GameObject || original is Component)
            {
                GameObject src = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                GameObject copy = CopyObject(src, map);
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                copy.name = src.name + "(Clone)";
                copy.transform.localPosition = position ?? src.transform.position;
                copy.transform.localRotation = rotation ?? src.transform.rotation;
                Engine.Wake(copy);
                return original is GameObject ? copy : (Object)map[original];
            }
            // An object that is neither a GameObject, a Component nor ICloneable comes back as the
            // very same instance in this stub, whereas Unity's Instantiate returns a new copy of
            // it.
            if (original is ICloneable cl) return (Object)cl.Clone();
            return original;
        }

        static GameObject CopyObject(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag };
            g.activeSelfValue = src.activeSelfValue;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.go = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var child in src.transform.children)
            {
                var cg = CopyObject(child.gameObject, map);
                cg.transform.parentValue = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static bool Serialized(FieldInfo f, bool engine) =>
            !f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !f.IsLiteral
            && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField)))
            && !typeof(Delegate).IsAssignableFrom(f.FieldType);

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f, engine) && Copyable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static bool Copyable(Type t)
        {
            // Any struct counts as copyable here, while Unity copies a custom struct field only
            // when its type is marked Serializable.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Copyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IDictionary).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) list.Add(CopyValue(e, map));
                    return list;
            }
            Type t = v.GetType();
            if (t.IsValueType) return v;
            var copy = RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
