using UnityEngine;

namespace Gameplay
{
	public class BomBi : HorizontalMoveVelocity, ISkillAffecter
	{
		ISkill iSkill;

		bool isFlyingPhase;

		[SerializeField] BoxCollider2D boxExplose;
		[SerializeField] SpineEffectAnimationEventTrigger fxExplose;
		[SerializeField] GameObject spriteVisual;

		[SerializeField] float delayDisable = 1;

		public void Init(ISkill iskill, bool isAlly, float originRange)
		{
			iSkill = iskill;
			boxExplose.size = new Vector2(originRange, boxExplose.size.y);

			// "layer apply": chú ý set layer ở đây để không phải set bằng tay từng vị trí trên inspector
			SkillAffectSender.SetGameObjectLayerBaseOnParty(gameObject, isAlly);
			SkillAffectSender.SetGameObjectLayerBaseOnParty(boxExplose.gameObject, isAlly);
			fxExplose.Init(false);
			gameObject.SetActive(false);    // chú ý vụ này
		}

		public void GetBonusExploseRange(float rangeBonus)
		{
			boxExplose.size = new Vector2(boxExplose.size.x + rangeBonus, boxExplose.size.y);
		}

		public void SetAffacterStuff(ISkill affecter)
		{

		}

		public void OnTriggerEnter2D(Collider2D col)
		{
			// dang trong qua trinh bay thi thay vi nhan hieu ung thi noking
			// nổ luôn
			if (isFlyingPhase)
			{
				Explose();
			}

			// trong luc bay neu cham vao muc tieu
			// da co hieu ứng mat tri tren attack sender
			// sau khi va cham thi no vao cac vung phat no
			// va forwar sang mot script khac cua iskill
			// de xu ly hieu ung no
			else
			{
				ISkillAffectReceiver iSkillEffectReceiver = ColliderDictionary.GetReceiver(col);
				if (iSkillEffectReceiver != null)
				{
					iSkill.AffectOnTarget(iSkillEffectReceiver);
				}
			}
		}

		public void OnFinishCausingDamage()
		{
			iSkill.OnFinishCausingDamage();
			boxExplose.gameObject.SetActive(false);
		}

		public void Explose()
		{
			if (isFlyingPhase)
			{
				isFlyingPhase = false;

				StopMoving();

				boxExplose.gameObject.SetActive(true);
				fxExplose.SetAnimation(true, "animation", false);
				spriteVisual.SetActive(false);
				Invoke("DisableGameObject", delayDisable);
			}
		}

		public override void SetMoveFromPosition(Vector3 position, float direction, float speed, float time)
		{
			base.SetMoveFromPosition(position, direction, speed, time);
			// "vision"
			spriteVisual.SetActive(true);

			// data for explose
			isFlyingPhase = true;
		}

		public override void DisableGameObject()
		{
			base.DisableGameObject();
			fxExplose.SetActive(false);
		}
	}
}
