using System;
using System.Reflection;
using Common.Utilities;
using PlayerData;
using UnityEngine;
using UnityEngine.UI;

namespace Tests.Heroes
{
    // Scene objects of the hero, item and quest jobs; Restart keeps the device folder, as when the
    // game is started again.
    public static class HeroesScene
    {
        public static PlayerManager Player => Singleton<PlayerManager>.Instance;

        public static void Restart() => EngineHost.Reset();

        // The GameSingleton object of the Home scene (no managers are needed from it here).
        public static GameSingleton GameSingleton() => new GameObject("GameSingleton").AddComponent<global::GameSingleton>();

        // A prefab holding one component of the given type (wired like Build), for Instantiate or TrashMan.
        public static GameObject Prefab(Type type, string name)
        {
            var go = EngineHost.CreatePrefab(name);
            Wire(go.AddComponent(type), 3);
            return go;
        }

        public static T Ui<T>(string name, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        // The scene object of a component: its unset object fields get child objects (wired the same
        // way, two levels down) before it wakes; setup runs before the wake too.
        public static T Build<T>(string name, Action<T> setup = null, Transform parent = null) where T : Component
        {
            return (T) Build(typeof(T), name, c => setup?.Invoke((T) c), parent);
        }

        public static Component Build(Type type, string name, Action<Component> setup = null, Transform parent = null)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            go.AddComponent<RectTransform>();
            if (parent != null) go.transform.SetParent(parent);
            var component = go.GetComponent(type) ?? go.AddComponent(type);
            Wire(component, 3);
            setup?.Invoke(component);
            go.SetActive(true);
            return component;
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
