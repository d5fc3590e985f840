/*
 * Turret character that reacts to death by switching to a dead sprite, spawning a pooled
 * explosion, turning off its light and shaking the screen. Setting IsTargetable raises both the
 * character and the building targetable events.
 */
using Common.Pooling;
using UnityEngine;

namespace Gameplay.Combat
{
    public class Turret : Character
    {
        [SerializeField]
        GameObject light;
        [SerializeField]
        SpriteRenderer turetVisual;
        [SerializeField]
        Sprite deadSprite;
        [SerializeField]
        ObjectPoolItem exploseItem;
        [SerializeField]
        SShakeScreenEffect shakeOnDead;

        public override bool IsTargetable
        {
            get => isTargetable;
            set
            {
                isTargetable = value;
                // Both events fire on every assignment, even when the value does not change.
                Character.OnCharacterTargetableChanged.Invoke(this);
                Character.OnBuildingTargetableChanged.Invoke(this);
            }
        }
        protected override void OnCharacterDead()
        {
            base.OnCharacterDead();
            turetVisual.sprite = deadSprite;
            var explosePrefab = ObjectPooler.Instance.GetPooledObject(exploseItem);
            // The explosion is placed three units above the turret.
            explosePrefab.transform.position = trans.position + Vector3.up * 3;
            explosePrefab.SetActive(true);
            light.SetActive(false);
            GameplayEffector.ShakeScreen(shakeOnDead);
        }
    }
}
