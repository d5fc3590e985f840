/*
 * A pooled marker that tracks a target's head each frame and shows or hides child objects marking
 * buffs and debuffs for each stat. FollowATarget stores the target and offset before activating
 * the object, so LateUpdate has a target to read once the marker is shown this way.
 * FreeHeadMarksBar returns the marker to the pool, hides every child mark and deactivates it, so a
 * reused marker starts blank.
 */
using UnityEngine;

namespace Gameplay
{
	/// <summary>
	/// On head effect marks.
	/// </summary>
	public class OnHeadEffectMarks : MonoBehaviour
	{
		[SerializeField]
		private GeneralPoolMember thisPrototype;
		private Transform targetTransform;
		private Transform trans;
		private float height;
		
		[Header("Buffs and Debuffs Marks")]
		[SerializeField]
		private GameObject buffsArmor;
		[SerializeField]
		private GameObject debuffsArmor;
		[SerializeField]
		private GameObject buffsMoveSpeed;
		[SerializeField]
		private GameObject buffsPhysicDamage;
		[SerializeField]
		private GameObject debuffsPhysicDamage;
		[SerializeField]
		private GameObject debuffsAttackSpeed;

		private void Awake()
		{
			trans = transform;
		}

		private void LateUpdate()
		{
			// Runs after the target has moved this frame. z is pinned to 0, so a target at (2,1)
			// with offset 0.5 puts the marker at (2,1.5,0).
			trans.position = new Vector3(targetTransform.position.x, targetTransform.position.y + height , 0);
		}
		
		public void FollowATarget(Transform targetTransform, float offsetY)
		{
			this.targetTransform = targetTransform;
			this.height = offsetY;
			// Snaps to the target at once, so the first visible frame is already in place before
			// LateUpdate runs.
			trans.position = new Vector3(targetTransform.position.x, targetTransform.position.y + height , 0);
			gameObject.SetActive(true);
		}
		
		public void SetActivationEffectTypeStatus(ECharacterStat stat, bool isBuff = true, bool isActiveSelf = true)
		{
			// Armor and physical damage have both buff and debuff marks. Move speed has only a
			// buff mark and attack speed only a debuff mark. Other combinations and stats change
			// nothing, and isActiveSelf false hides the chosen mark.
			switch (stat)
			{
				case ECharacterStat.Armor:
				{
					if (isBuff)
					{
						buffsArmor.SetActive(isActiveSelf);
					}
					else
					{
						debuffsArmor.SetActive(isActiveSelf);
					}
					break;
				}
				
				case ECharacterStat.MoveSpeed:
				{
					if (isBuff)
					{
						buffsMoveSpeed.SetActive(isActiveSelf);
					}
					break;
				}
				
				case ECharacterStat.PhysicDamages:
				{
					if (isBuff)
					{
						buffsPhysicDamage.SetActive(isActiveSelf);
					}
					else
					{
						debuffsPhysicDamage.SetActive(isActiveSelf);
					}
					break;
				}
				
				case ECharacterStat.AttackSpeed:
				{
					if (isBuff)
					{
						break;
					}
					else
					{
						debuffsAttackSpeed.SetActive(isActiveSelf);
					}
					break;
				}
			}
		}

		public void FreeHeadMarksBar()
		{
			GeneralObjectPool.Current.PushInstance(thisPrototype);
			
			// The child count is read once, before any child is hidden.
			var childs = trans.childCount;

			for (int i = 0; i < childs; i++)
			{
				trans.GetChild(i).gameObject.SetActive(false);
			}
			
			gameObject.SetActive(false);
		}
	}
}
