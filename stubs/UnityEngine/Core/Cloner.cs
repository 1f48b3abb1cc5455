// Stand-in for Unity's Instantiate: clones a GameObject hierarchy with all its components and their
// serialized field values; references to objects inside the clone point to the cloned objects, others
// stay as they are; the clone is awakened once complete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Assembly stubs = typeof(Object).Assembly;
        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject) };

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // Only a shallow copy, so arrays, lists and nested objects stay shared with the
                // original, unlike Unity, which copies such an object's serialized data in full.
                var copy = (Object)CopyObjectShallow(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            Engine.BuildDepth++;
            GameObject root;
            try
            {
                root = CloneHierarchy(srcGo, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, map);
                root.name = srcGo.name + "(Clone)";
                var t = root.transform;
                if (parent != null) t.SetParent(parent, worldSpace);
                if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
                else if (parent == null || worldSpace) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
            }
            finally { Engine.BuildDepth--; }
            Engine.AfterClone(root);
            return original is GameObject ? (Object)root : map[original];
        }

        static GameObject CloneHierarchy(GameObject src, Dictionary<Object, Object> map)
        {
            var go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.layer = src.layer;
            go.tag = src.tag;
            go.m_active = src.m_active;
            map[src] = go;
            map[src.transform] = go.transform;
            src.transform.CopyLocal(go.transform);
            if (src.transform is RectTransform sr && go.transform is RectTransform dr)
            {
                dr.sizeDelta = sr.sizeDelta; dr.pivot = sr.pivot;
            }
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                if (c is Behaviour b) ((Behaviour)nc).m_enabled = b.m_enabled;
                go.components.Add(nc);
                Engine.ComponentAdded(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CloneHierarchy(child.gameObject, map);
                cc.transform.parentInternal = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(object) && !engineBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        /// <summary>Unity's rule for the game's types; a stand-in's own components keep all their state.</summary>
        static bool Serialized(FieldInfo f)
        {
            if (f.IsLiteral || f.IsInitOnly && f.DeclaringType.Assembly != stubs) return false;
            if (f.DeclaringType.Assembly == stubs) return true;
            if (f.IsNotSerialized) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.IsValueType || t.IsSerializable;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case string _: return v;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Delegate d: return MapDelegate(d, map);
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || depth > 10) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) nl.Add(CopyValue(item, map, depth + 1));
                return nl;
            }
            // Inside a nested serializable object every instance field is copied, private or not,
            // and a null one stays null; Unity copies only its serialized fields and gives a null
            // field of a serializable class type a new instance.
            if (t.IsValueType || t.IsSerializable && !(v is IDictionary))
            {
                var copy = CopyObjectShallow(v);
                if (!t.IsValueType || t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => !f.FieldType.IsPrimitive))
                    for (var bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
                        foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (!f.IsLiteral) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
                return copy;
            }
            // A Dictionary field of a game type passes SerializableType and ends here, so the
            // clone shares the original's instance; Unity does not serialize dictionaries, so its
            // clone keeps the value its own initializer gave.
            return v;
        }

        static object CopyObjectShallow(object v) =>
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);

        static Delegate MapDelegate(Delegate d, Dictionary<Object, Object> map)
        {
            Delegate result = null;
            foreach (var inv in d.GetInvocationList())
            {
                var n = inv.Target is Object o && map.TryGetValue(o, out var m) ? Delegate.CreateDelegate(inv.GetType(), m, inv.Method) : inv;
                result = Delegate.Combine(result, n);
            }
            return result;
        }
    }
}
