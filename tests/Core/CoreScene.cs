using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Tests.Core
{
    /// <summary>The shared fresh engine and device folder, with the core tests' scene-building helpers.</summary>
    public abstract class CoreScene : GameTest
    {
        public static void Frames(int count = 3)
        {
            for (int i = 0; i < count; i++) EngineHost.Step();
        }

        /// <summary>Adds T to a new object as a scene would: its serialized object fields that the
        /// given setup leaves empty get placeholder objects (components get theirs one level down).</summary>
        public static T Spawn<T>(string name, Action<T> setup = null, bool wire = true, bool active = true) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var component = go.AddComponent<T>();
            setup?.Invoke(component);
            if (wire) Wire(component, true);
            go.SetActive(active);
            return component;
        }

        private static void Wire(object target, bool deep)
        {
            for (var type = target.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                var serialized = field.IsPublic || field.GetCustomAttributes(typeof(SerializeField), true).Any();
                if (!serialized || field.GetValue(target) as UnityEngine.Object != null) continue;
                if (field.FieldType == typeof(GameObject))
                    field.SetValue(target, new GameObject(field.Name));
                else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
                {
                    var go = new GameObject(field.Name);
                    go.SetActive(false);
                    var c = field.FieldType == typeof(Transform) ? go.transform : go.AddComponent(field.FieldType);
                    if (deep) Wire(c, false);
                    go.SetActive(true);
                    field.SetValue(target, c);
                }
            }
        }

        public static T Field<T>(object target, string name)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null) return (T) field.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }
    }
}
