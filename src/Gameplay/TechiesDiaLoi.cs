/*
 * Techies' land mine. The skill stores the level's fuse delay, and BonusExploseRange initialises
 * its single DiaLoi with range and delay. Each activation drops that mine in front of the hero.
 * The mine tracks receivers inside its trigger and arms once any is present. After the delay it
 * passes every receiver still listed to the skill, then plays the explosion and hides itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
	public class TechiesDiaLoi : HeroSkillDamage
	{
		[SerializeField] private SingleValueConfig countToExploseData;
		[SerializeField] private DiaLoi diaLoi;
		[SerializeField] private float offsetDropDiaLoi = 5f;
		[SerializeField] private float originExploseRange = 10f;
		[SerializeField] private float delayToExplose = 2f;

		public override void GetSkillStatsOnLevel(int level)
		{
			base.GetSkillStatsOnLevel(level);
			// BonusExploseRange reads this value, so the mine gets the level delay only if this
			// runs before that call.
			delayToExplose = countToExploseData.GetIndexValue(level);
		}

		public void BonusExploseRange(float rangeBonus)
		{
			float exploseRange = originExploseRange + rangeBonus;
			// This is the only place in this skill that calls Init, so it must run before the
			// first Drop.
			diaLoi.Init(this, controller.isAlly, exploseRange, delayToExplose);
		}

		public override void ActivateTheFirstAffecter()
		{
			// For example, a hero at x=2 with Direction -1 and offset 5 drops the mine at x=-3.
			diaLoi.Drop(trans.position + Vector3.right * offsetDropDiaLoi * controller.Direction);
		}
	}

	public class DiaLoi : MonoBehaviour, ISkillAffecter
	{
		ISkill iSkill;

		float exploseRange;
		float delayToExplose;
		float exploseTimeCounter;

		bool isExplosePhase;

		[SerializeField] BoxCollider2D boxRange;
		[SerializeField] SpineEffectAnimationEventTrigger mine;
		[SerializeField] SpineEffectAnimationEventTrigger fxExplose;
		[SerializeField] float exploseDuraion;

		List<ISkillAffectReceiver> inRangeTargets = new List<ISkillAffectReceiver>();

		public void Init(ISkill iSkill, bool isAlly, float exploseRange, float delayToExplose)
		{
			transform.SetParent(null);    // fix bug cho nó trượt theo parent

			this.iSkill = iSkill;
			this.exploseRange = exploseRange;
			this.delayToExplose = delayToExplose;
			boxRange.size = new Vector2(exploseRange, boxRange.size.y);
			SkillAffectSender.SetGameObjectLayerBaseOnParty(gameObject, isAlly);
			mine.Init(false);
			fxExplose.Init(false);
			gameObject.SetActive(false);    // chú ý vụ này
		}

		public void Drop(Vector3 position)
		{
			// A fresh list per drop discards the targets from the previous drop.
			inRangeTargets = new List<ISkillAffectReceiver>();
			isExplosePhase = false;
			exploseTimeCounter = 0;

			transform.position = position;
			boxRange.enabled = true;

			gameObject.SetActive(true);
			enabled = true;
			mine.SetAnimation(true, "animation", true);
		}

		void Update()
		{
			// The mine arms once and then keeps counting even if every target leaves. The blast
			// then hits whoever is listed at that moment, possibly nobody.
			if (isExplosePhase is false)
			{
				if (inRangeTargets.Count > 0)
				{
					isExplosePhase = true;
				}
			}
			else
			{
				exploseTimeCounter += Time.deltaTime;
				// For example, with a 2 s delay the blast fires on the first frame where the
				// accumulated time exceeds 2.
				if (exploseTimeCounter > delayToExplose)
				{
					AffectOnTarget();
					enabled = false; // stop update
				}
			}
		}

		public void SetAffacterStuff(ISkill affecter)
		{
		}

		public void OnTriggerEnter2D(Collider2D col)
		{
			ISkillAffectReceiver iSkillEffectReceiver = ColliderDictionary.GetReceiver(col);
			if (iSkillEffectReceiver != null)
			{
				inRangeTargets.Add(iSkillEffectReceiver);
			}
		}

		public void OnTriggerExit2D(Collider2D col)
		{
			ISkillAffectReceiver iSkillEffectReceiver = ColliderDictionary.GetReceiver(col);
			if (iSkillEffectReceiver != null)
			{
				// Remove takes out only one occurrence of the receiver.
				if (inRangeTargets.Contains(iSkillEffectReceiver))
				{
					inRangeTargets.Remove(iSkillEffectReceiver);
				}
			}
		}

		private void AffectOnTarget()
		{
			// animation explose, effect tia nổ từ tâm,
			// danh sach cac target bi anh huong, ,
			foreach (var target in inRangeTargets)
			{
				iSkill.AffectOnTarget(target);
			}

			// The box and mine visual go off before the explosion effect plays; the whole object
			// hides exploseDuraion seconds later in DoneExplose.
			boxRange.enabled = false;
			mine.SetActive(false);
			fxExplose.SetAnimation(true, "animation", false);
			Invoke("DoneExplose", exploseDuraion);
		}

		public void DoneExplose()
		{
			fxExplose.SetActive(false);
			gameObject.SetActive(false);
		}
	}
}
