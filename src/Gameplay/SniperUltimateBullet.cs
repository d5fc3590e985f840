/*
 * Moving bullet for a Sniper skill. Init detaches it and stores the owner skill, speed and life
 * time. SetMoveFromPosition places it and launches it horizontally, and Update counts the life
 * down until the bullet stops and hides itself. Any registered receiver its trigger touches goes
 * to the owning skill, which applies the effect.
 */
using UnityEngine;

namespace Gameplay
{
	public class SniperUltimateBullet : MonoBehaviour
	{
		ISkill skillSource;

		[SerializeField] Rigidbody2D rigid2D;
		[SerializeField] protected Transform trans;
		[SerializeField] protected BoxCollider2D box2D;
		[SerializeField] protected ParticleSystem fxExplose;

		protected float timeLife;
		float currentTimeLife;
		protected float speed;

		public void Init(ISkill iSkill, float bulletSpeed, float bulletTimeLife, bool isAllyAttacker)
		{
			trans.SetParent(null);    // fix bug cho nó trượt theo parent

			skillSource = iSkill;
			timeLife = bulletTimeLife;
			speed = bulletSpeed;
			// "layer apply": chú ý set layer ở đây để không phải set bằng tay từng vị trí trên inspector
			gameObject.layer = isAllyAttacker ? CommonStaticFields.allyAttackerLayer : CommonStaticFields.enemyAttackerLayer;
		}

		protected virtual void Update()
		{
			currentTimeLife -= Time.deltaTime;
			// When life runs out, the component disables itself so this branch runs once. The
			// collider also stops, and the object hides four seconds later.
			if (currentTimeLife < 0)
			{
				enabled = false;
				StopMoving();
				box2D.enabled = false;
				Invoke("DisableGameObject", 4f);
			}
		}

		// call this by animation event
		void OnReachTimeLife()
		{
			skillSource.OnFinishCausingDamage();
		}

		void RotateVisualInDirection(int rotation)
		{
			// The sign of the direction mirrors the visual on x. For example, direction -2.5 gives
			// -1. The y scale is kept and z is forced to 1.
			trans.localScale = new Vector3(rotation, trans.localScale.y, 1);
		}

		void StopMoving()
		{
			rigid2D.velocity = Vector2.zero;
		}

		public void SetMoveFromPosition(Vector3 position,float direction)
		{
			trans.position = position;
			box2D.enabled = true;
			gameObject.SetActive(true);
			rigid2D.velocity = new Vector2(direction * speed, 0);
			RotateVisualInDirection((int)Mathf.Sign(direction));
			// The life counter restarts on every launch, so the same bullet can be fired again
			// after it hides.
			currentTimeLife = timeLife;
			enabled = true;
		}

		public void ExploseOnHitHero()
		{
			StopMoving();

			box2D.enabled = false;
			fxExplose.Play();
			Invoke("DisableGameObject", 4f);
		}

		public void DisableGameObject()
		{
			gameObject.SetActive(false);
		}
		public virtual void OnTriggerEnter2D(Collider2D col)
		{
			ISkillAffectReceiver iSkillEffectReceiver;

			// Only colliders registered in the dictionary count; all others are ignored.
			if (ColliderDictionary.skillAffectReceiver.TryGetValue(col, out iSkillEffectReceiver))
			{
				skillSource.AffectOnTarget(iSkillEffectReceiver);
			}
		}
	}
}
