using System;
using System.Linq;
using System.Reflection;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Tests.Services
{
    /// <summary>Stands in for a panel prefab's wiring: gives each unset serialized GameObject/Component field (and array slot) of a component a child object, down to a few levels.</summary>
    public static class UiWiring
    {
        public static T Wire<T>(T component, int depth = 3) where T : Component
        {
            if (depth == 0) return component;
            for (var type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                    var value = field.GetValue(component);
                    if (field.FieldType.IsArray && IsPart(field.FieldType.GetElementType()) && value is Array slots)
                    {
                        for (int i = 0; i < slots.Length; i++)
                            if (!(slots.GetValue(i) is Object o) || !o) slots.SetValue(Make(component, field.FieldType.GetElementType(), field.Name + i, depth), i);
                    }
                    else if (IsPart(field.FieldType) && (!(value is Object obj) || !obj))
                        field.SetValue(component, Make(component, field.FieldType, field.Name, depth));
                }
            }
            return component;
        }

        static bool IsPart(Type type) => type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform));

        static Object Make(Component owner, Type type, string name, int depth)
        {
            var child = new GameObject(name);
            child.transform.SetParent(owner.transform);
            if (type == typeof(GameObject)) return child;
            var part = child.GetComponent(type) ?? child.AddComponent(type);
            return part is MonoBehaviour ? Wire(part, depth - 1) : part;
        }
    }
}
