/*
 * Serializable shortcut descriptions that say where an item can be obtained. Each subclass opens
 * its target, gives a detail line and reports availability. A map shortcut stores the map target
 * on StackSceneManager and then dispatches a Maps screen event. A scene shortcut dispatches its
 * screen event directly, first selecting the daily boss when the target is the Boss screen.
 */
namespace Scene_Main_Menu.Collection_System.Scripts.ItemCollection
{
    using System;

    [Serializable]
    public class BaseShortcutData
    {
        [UnityEngine.SerializeField] private ShortcutType type;

        public ShortcutType Type
        {
            get => type;
            set => type = value;
        }

        /// <summary>
        /// The base shortcut opens nothing, has empty detail text and is never available.
        /// Subclasses override whichever of these they need.
        /// </summary>
        public virtual void OpenShortcut()
        {
        }

        public virtual string GetDetailString()
        {
            return string.Empty;
        }

        public virtual bool IsAvaiable()
        {
            return false;
        }
    }

    [Serializable]
    public class ShortcutMapData : BaseShortcutData
    {
        [UnityEngine.SerializeField] private int mapId = 0;

        public int MapId
        {
            get => mapId;
            set => mapId = value;
        }

        public override void OpenShortcut()
        {
            var mapDatabaseManager = Common.Utilities.Singleton<Database.DatabaseManager>.Instance.MapDatabaseManager;
            // The stage index is shifted to be 1-based. MapScreenInfo is written before the screen
            // event is dispatched.
            var stageId = mapDatabaseManager.GetStageByMapId(mapId) + 1;

            CommonComponents.Managers.StackSceneManager.Instance.MapScreenInfo =
                new CommonComponents.Managers.MapScreenInfoStruct(stageId, mapId);
            
            GameEvent.EventDispatcherPortal.Dispatch(
                new ShowMainMenuScreenEvent(MainMenu.ScreenMainMenu.Maps, null, null));
        }

        public override string GetDetailString()
        {
            var mapDatabaseManager = Common.Utilities.Singleton<Database.DatabaseManager>.Instance.MapDatabaseManager;
            var stageId = mapDatabaseManager.GetStageByMapId(mapId) + 1;
            // Both indexes are shown 1-based, so stage index 1 with in-stage index 2 gives "Map
            // 2-3".
            var trueMapID = mapDatabaseManager.GetMapIdInStage(mapId) + 1;

            return $"Map {stageId}-{trueMapID}";
        }

        public override bool IsAvaiable()
        {
            var mapDatabaseManager = Common.Utilities.Singleton<Database.DatabaseManager>.Instance.MapDatabaseManager;
            // Available once the map has at least one star.
            return mapDatabaseManager.GetStar(mapId) > 0;
        }
    }

    [Serializable]
    public class ShortcutSceneData : BaseShortcutData
    {
        [UnityEngine.SerializeField] private MainMenu.ScreenMainMenu sceneId;

        public MainMenu.ScreenMainMenu SceneId
        {
            get => sceneId;
            set => sceneId = value;
        }

        public override void OpenShortcut()
        {
            // For the Boss screen, the daily boss type is selected before the screen event is
            // sent.
            if (sceneId == MainMenu.ScreenMainMenu.Boss)
            {
                CommonComponents.Managers.StackSceneManager.Instance.BossTypeSelected =
                    BossSystem.Data.BossType.DailyBoss;
            }

            GameEvent.EventDispatcherPortal.Dispatch(
                new ShowMainMenuScreenEvent(sceneId, null, null));
        }

        public override string GetDetailString()
        {
            // The enum name is appended to the text. string.Format with no placeholders returns
            // that text unchanged.
            return string.Format("Can be acquired from " + SceneId);
        }

        public override bool IsAvaiable()
        {
            // Scene shortcuts are always reported as available.
            return true;
        }
    }

    /// <summary>
    /// Stores only a prefab path, so it keeps the base behaviour: opening does nothing, and it
    /// reports not available.
    /// </summary>
    [Serializable]
    public class ShortcutPopupData : BaseShortcutData
    {
        [UnityEngine.SerializeField] private string popupPrefabPath;

        public string PopupPrefabPath
        {
            get => popupPrefabPath;
            set => popupPrefabPath = value;
        }
    }
}
