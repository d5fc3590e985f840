/*
 * A passive on the red knight. At Start it registers the shield prefab with GeneralObjectPool.
 * When the knight dies, it spawns a RedKnightShield henchman through the manager for its own side,
 * at the knight's position and with this skill's level.
 */
using UnityEngine;
using CreepSystem.Models;

namespace Gameplay
{
    public class CreepRedKnightCreateShield : CreepSkill
    {
        [SerializeField]
        private GameObject shieldPrefab;

        #region OVERRIDE
        protected override void Start()
        {
            base.Start();

            // The prototype must be registered before SpawnHenchman can produce the shield at
            // death.
            GeneralObjectPool.Current.PushPrototype(shieldPrefab.GetComponent<GeneralPoolMember>());
        }

        protected override void HandleOnCharacterDie()
        {
            base.HandleOnCharacterDie();

            CreateShield();
        } 
        #endregion OVERRIDE

        /// <summary>
        /// Create a shield to block one attack
        /// </summary>
        private void CreateShield()
        {
            CreepComponents shield = null;

            CreepId Id = CreepId.RedKnightShield;

            if (controller.isAlly)
            {
                shield = allyManager.SpawnHenchman(shieldPrefab, Id, skillLevel);
            }
            else
            {
                shield = enemyManager.SpawnHenchman(shieldPrefab, Id, skillLevel);
            }

            shield.Trans.position = trans.position;
        }
    }
}
