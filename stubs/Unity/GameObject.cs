// Stand-in for UnityEngine.GameObject (Unity engine): components, activation and the lifecycle calls it triggers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true, isAsset, keepOnLoad;
        Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            tr = new Transform();
            tr.go = this;
            components.Add(tr);
            if (!asset) EngineHost.Register(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public int layer { get; set; }
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && activeSelfFlag && !RootAsset() && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        bool RootAsset() => tr.root.gameObject.isAsset;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            EngineHost.ActivationChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) && !(tr is RectTransform)) ReplaceTransform(new RectTransform());
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(tr is RectTransform)) ReplaceTransform(new RectTransform());
                return tr;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Cloner.FillNulls(c);
            Attach(c);
            EngineHost.ComponentAdded(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        internal void ReplaceTransform(Transform nt)
        {
            nt.go = this;
            nt.CopyFrom(tr);
            components[components.IndexOf(tr)] = nt;
            tr = nt;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(tr, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool inactive, List<T> list)
        {
            if (!inactive && !t.gameObject.activeSelf) return;
            list.AddRange(t.gameObject.GetComponents<T>());
            foreach (var child in t.children.ToArray()) Collect(child, inactive, list);
        }
    }
}
