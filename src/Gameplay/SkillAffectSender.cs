/*
 * A trigger that applies its skill to any collider found in ColliderDictionary.skillAffectReceiver
 * and then raises a UnityEvent. Colliders not in the dictionary are ignored, and the event does
 * not fire for them. Helper methods set its physics layer by side, its parent, and its box
 * collider's width.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
	/// <summary>
	/// Skill affect sender.
	/// </summary>
	public class SkillAffectSender : MonoBehaviour, ISkillAffecter
	{
		private ISkill affecter;
		[SerializeField]
		private UnityEvent onTriggerEvent = new UnityEvent();
		
		public virtual void Init(ISkill skill = null, Transform parent = null)
		{
			// Both arguments default to null, so a bare Init() clears the skill and makes this
			// object a root.
			this.affecter = skill;
			transform.SetParent(parent);
		}

		public virtual void SetActive(bool isActive)
		{
			gameObject.SetActive(isActive);
		}

		public void SetParent(Transform parent)
		{
			transform.parent = parent;
		}
		
		public void SetAffacterStuff(ISkill affecter)
		{
			this.affecter = affecter;
		}

		public virtual void OnTriggerEnter2D(Collider2D col)
		{
			// affecter is called without a null check, so it has to be set through Init or
			// SetAffacterStuff before a registered collider enters.
			if (ColliderDictionary.skillAffectReceiver.TryGetValue(col, out var targetManager))
			{
				affecter.AffectOnTarget(targetManager);
			}
			else
			{
				return;
			}

			if (onTriggerEvent != null)
			{
				onTriggerEvent.Invoke();
			}
		}

		public virtual void SetLayerOnParty(bool isAllyAttacker)
		{
			if (isAllyAttacker)
			{
				// The layer is chosen by side; true selects the ally layer and false the enemy
				// layer.
				gameObject.layer = (int) ELayerIndex.AllyAffect;
			}
			else
			{
				gameObject.layer = (int) ELayerIndex.EnemyAffect;
			}
		}
		
		public virtual void SetLayerAsWorldAffecter()
		{
			gameObject.layer = (int) ELayerIndex.WorldFrontier;
		}
		
		public static void SetGameObjectLayerBaseOnParty(GameObject target, bool isAlly)
		{
			if (isAlly)
			{
				target.layer = (int) ELayerIndex.AllyAffect;
			}
			else
			{
				target.layer = (int) ELayerIndex.EnemyAffect;
			}
		}

		public virtual void SetRangeCollider(float range)
		{
			BoxCollider2D col = GetComponent<BoxCollider2D>();
			if (col != null)
			{
				// Only the width changes. For example, range 4 on a size of (1,2) gives (4,2), and
				// without a BoxCollider2D nothing happens.
				col.size = new Vector2(range, col.size.y);
			}
		}
	}
}
