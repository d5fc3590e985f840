/*
 * Keeps a single MapManager alive across scene loads. The Instance getter builds a host GameObject
 * on first use, and Awake keeps the first instance and destroys any later copy. Init runs once,
 * only on the instance that is kept. The current map and stage ids both start at -1.
 */
using UnityEngine;
using MapSystem.Model;
using Scene_Main_Menu.Special_Shop.Data;

namespace MapSystem.LogicManager
{
    public class MapManager : MonoBehaviour
    {
        private static MapManager _instance;

        private MapDatabaseManager _mapDatabaseManager;

        public static MapManager Instance
        {
            get
            {
                // In Unity, AddComponent runs Awake right away, and Awake registers the new
                // component. So _instance is already this object when the next line assigns it
                // again.
                if (_instance == null)
                {
                    GameObject gameObject = new GameObject();
                    _instance = gameObject.AddComponent<MapManager>();
                    gameObject.name = "Singleton - MapManager";
                }

                return _instance;
            }
        }

        private int _currentMapId = -1;
        private int _currentStageId = -1;

        void Awake()
        {
            #region SINGLETON PATTERN
            // Instance ids are compared so that a second MapManager arriving with a loaded scene
            // destroys its whole GameObject, while the first one keeps running.
            if (_instance != null && _instance.GetInstanceID() != this.GetInstanceID())
            {
                Destroy(this.gameObject);
            }
            else
            {
                // Marks the object to survive scene loads, so the kept instance outlives the scene
                // that created it.
                DontDestroyOnLoad(this);
                _instance = this;
                Init();
            }
            #endregion
        }

        private void Init()
        {

        }

        void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
