using System;
using System.Reflection;
using UnityEngine;

namespace Tests
{
    // Scene objects as a scene or prefab holds them: a component whose unset object fields get child
    // objects (wired the same way, up to three levels down); setup runs before it wakes.
    public static class SceneBuilder
    {
        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) EngineHost.Step();
        }

        public static T Build<T>(string name, Action<T> setup = null, Transform parent = null, bool active = true) where T : Component
        {
            return (T) Build(typeof(T), name, c => setup?.Invoke((T) c), parent, active);
        }

        public static Component Build(Type type, string name, Action<Component> setup = null, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            go.AddComponent<RectTransform>();
            if (parent != null) go.transform.SetParent(parent);
            var component = go.GetComponent(type) ?? go.AddComponent(type);
            Wire(component, 3);
            setup?.Invoke(component);
            go.SetActive(active);
            return component;
        }

        // A prefab holding one component of the given type (wired like Build), for Instantiate or TrashMan.
        public static GameObject Prefab(Type type, string name)
        {
            var go = EngineHost.CreatePrefab(name);
            Wire(go.AddComponent(type), 3);
            return go;
        }

        // A field's value, looked up through base classes.
        public static T Field<T>(object target, string name)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null) return (T) field.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        static void Wire(Component owner, int depth)
        {
            for (var type = owner.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsPublic && !field.IsDefined(typeof(SerializeField))) continue;
                var fieldType = field.FieldType;
                if (fieldType.IsArray && typeof(Component).IsAssignableFrom(fieldType.GetElementType()) && field.GetValue(owner) is Array array)
                {
                    for (int i = 0; i < array.Length; i++)
                        if (array.GetValue(i) == null) array.SetValue(Child(owner, field.Name + i, fieldType.GetElementType(), depth), i);
                }
                else if (field.GetValue(owner) as UnityEngine.Object == null && !fieldType.IsAbstract &&
                         (fieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(fieldType)))
                {
                    field.SetValue(owner, Child(owner, field.Name, fieldType, depth));
                }
            }
        }

        static object Child(Component owner, string name, Type type, int depth)
        {
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform);
            if (type == typeof(GameObject)) return go;
            if (type == typeof(Transform)) return go.transform;
            var component = go.GetComponent(type) ?? go.AddComponent(type);
            if (depth > 0 && type.Assembly != typeof(GameObject).Assembly) Wire(component, depth - 1);
            return component;
        }
    }
}
