using System;
using System.IO;
using System.Reflection;
using MainMenu;
using MainMenu.MagicShop;
using Services;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UIControlder;
using Object = UnityEngine.Object;

namespace Tests.Shops
{
    // The GameSingleton object with the shop managers on a fresh device folder, and panels built as their prefabs hold them.
    public sealed class ShopsScene : GameTest
    {
        public string Folder => DataPath;
        public GameSingleton Singleton { get; private set; }

        public ShopsScene()
        {
            Environment.SetEnvironmentVariable("GAME_REMOTE_SETTINGS", Path.Combine(Folder, "remote.json"));
            Restart();
        }

        // Clears the engine and builds the GameSingleton again on the same device folder, as a new start would.
        public void Restart()
        {
            EngineHost.Reset();
            var go = new GameObject("GameSingleton");
            go.SetActive(false);
            Singleton = go.AddComponent<GameSingleton>();
            EngineHost.Set(Singleton, "inappPurchaseManager", go.AddComponent<InappPurchaseManager>());
            EngineHost.Set(Singleton, "gameSettingManager", go.AddComponent<GameSettingManager>());
            EngineHost.Set(Singleton, "screenCoverManager", go.AddComponent<ScreenCoverManager>());
            EngineHost.Set(Singleton, "magicShopManager", EngineHost.Set(go.AddComponent<MagicShopManager>(), "magicShopDatabase",
                Resources.Load<MagicShopDatabase>("Assets/MagicShopDatabase")));
            go.SetActive(true);
            // The store controller is static: point it at this start's manager.
            foreach (var name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
                typeof(InappPurchaseManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Singleton.InappPurchaseManager.InitUnityIAP();
            Settle();
        }

        // The remote settings' values from now on (a new file, so the stand-in reads them again).
        public void Remote(string json)
        {
            var path = Path.Combine(Folder, "remote-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(path, json);
            Environment.SetEnvironmentVariable("GAME_REMOTE_SETTINGS", path);
        }

        public static void Settle(int frames = 5) => SceneBuilder.Frames(frames);

        // A component on its own object with the given fields set and every other UI reference wired to a child, then enabled.
        public static T Build<T>(params object[] fields) where T : Component => (T)Build(typeof(T), fields);

        public static Component Build(Type type, params object[] fields)
        {
            var go = new GameObject(type.Name);
            go.AddComponent<RectTransform>();
            go.SetActive(false);
            var c = go.AddComponent(type);
            for (int i = 0; i < fields.Length; i += 2) EngineHost.Set(c, (string)fields[i], fields[i + 1]);
            Wire(c, new System.Collections.Generic.List<Type> { type });
            go.SetActive(true);
            return c;
        }

        static void Wire(Component c, System.Collections.Generic.List<Type> path)
        {
            for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue; // a prefab wires serialized fields only
                    var v = f.GetValue(c);
                    if (v is Object o ? (bool)o : v != null) continue;
                    var ft = f.FieldType;
                    bool engine = ft.Namespace != null && ft.Namespace.StartsWith("UnityEngine");
                    if (ft == typeof(GameObject))
                        f.SetValue(c, Child(c, f.Name));
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && (engine || path.Count < 3 && !path.Contains(ft) && typeof(MonoBehaviour).IsAssignableFrom(ft)))
                    {
                        var go = Child(c, f.Name);
                        var child = ft == typeof(RectTransform) ? go.GetComponent<RectTransform>() : go.AddComponent(ft);
                        if (ft == typeof(RectTransform) && f.Name.Contains("btn")) go.AddComponent<Button>();
                        f.SetValue(c, child);
                        if (!engine) Wire(child, new System.Collections.Generic.List<Type>(path) { ft });
                    }
                }
        }

        static GameObject Child(Component parent, string name)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            go.transform.SetParent(parent.transform);
            return go;
        }

        // An object holding the given components' objects as children.
        public static RectTransform Box(params Component[] children)
        {
            var box = new GameObject("Box").AddComponent<RectTransform>();
            foreach (var c in children) c.transform.SetParent(box);
            return box;
        }

        // A scroll content with its layout groups and size updater, as the shops' lists use.
        public static UpdateScrollSize Scroll()
        {
            var go = new GameObject("Scroll");
            go.AddComponent<RectTransform>();
            go.AddComponent<HorizontalLayoutGroup>();
            go.AddComponent<VerticalLayoutGroup>();
            go.AddComponent<GridLayoutGroup>();
            return go.AddComponent<UpdateScrollSize>();
        }

        // count components of T, each built on its own object, as a prefab's list holds them (Box puts them under one parent).
        public static T[] Many<T>(int count) where T : Component
        {
            var list = new T[count];
            for (int i = 0; i < count; i++) list[i] = Build<T>();
            return list;
        }

        public override void Dispose()
        {
            StandInStore.Paid = false;
            base.Dispose();
            Environment.SetEnvironmentVariable("GAME_REMOTE_SETTINGS", null);
        }
    }
}
