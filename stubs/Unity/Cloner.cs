// Part of the Unity stand-in (not a Unity type): Instantiate's copy of a GameObject tree or asset by Unity's serialization rules, references inside the tree pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = original is ScriptableObject so ? ScriptableObject.CreateInstance(so.GetType()) : original.ShallowClone();
                if (original is ScriptableObject) CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            var root = CloneTree(srcGo, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            root.name = srcGo.name + "(Clone)";
            var t = root.transform;
            if (parent != null)
            {
                t.parentT = parent;
                parent.children.Add(t);
            }
            EngineHost.Adopt(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { layer = src.layer, activeSelfFlag = src.activeSelfFlag };
            if (src.transform is RectTransform sr) go.ReplaceTransform(new RectTransform { sizeDelta = sr.sizeDelta, anchorMin = sr.anchorMin, anchorMax = sr.anchorMax });
            var t = go.transform;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = t;
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                    go.Attach(copy);
                    map[c] = copy;
                }
            foreach (var child in src.transform.children)
            {
                var cc = CloneTree(child.gameObject, map).transform;
                cc.parentT = t;
                t.children.Add(cc);
            }
            return go;
        }

        static readonly Assembly engine = typeof(Cloner).Assembly;

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var type = src.GetType(); type != null && !IsBase(type); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (type.Assembly == engine ? !f.IsNotSerialized && !f.IsInitOnly : IsSerializedField(f))
                        f.SetValue(dst, CloneValue(f.GetValue(src), map));
        }

        static bool IsBase(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CloneValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in list) copy.Add(CloneValue(x, map));
                    return copy;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum) return v;
            var n = New(type);
            CopyFields(v, n, map);
            return n;
        }

        // Unity's serializer leaves no serialized string, array, list or [Serializable] class field null.
        internal static void FillNulls(object target, int depth = 0)
        {
            if (depth > 7) return;
            for (var type = target.GetType(); type != null && !IsBase(type); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (type.Assembly == engine || !IsSerializedField(f) || f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType) || f.GetValue(target) != null) continue;
                    var t = f.FieldType;
                    object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : New(t);
                    f.SetValue(target, v);
                    if (!IsList(t) && t != typeof(string)) FillNulls(v, depth + 1);
                }
        }

        static object New(Type type)
        {
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(CompilerGeneratedAttribute))) return false;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (IsList(t))
            {
                var e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                return (!t.IsArray || t.GetArrayRank() == 1) && !IsList(e) && IsSerializableType(e);
            }
            if (t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.IsGenericType && typeof(IDictionary).IsAssignableFrom(t));
        }

        static bool IsList(Type t) => t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
    }
}
