/*
 * A button for calling one ally creep. CacheManagerReference fills it from the creep's lite data
 * and index. InvokeCreep either asks AllyCreepDisplayManager to spawn the creep and starts the
 * cooldown, or, while cooling down or short of energy, asks the manager to select it as the next
 * creep. The active state of cooldownImage serves as the cooldown flag: ShowCountDown turns it on
 * and the fill tween's completion turns it off.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace Gameplay
{
    public class GroupButtonCreep : MonoBehaviour
    {
        #region Members
        [SerializeField]
        private RectTransform myRectTransform;

        public RectTransform MyRectTransform
        {
            get { return myRectTransform; }
        }
        public Image avatarCreep;

        public int energyToCall;

        public Image cooldownImage;

        public Text cooldownText;

        public Text energyText;

        private float cooldownTime;

        private AllyCreepDisplayManager allyCreepDisplayManager;

        private int creepIndex;
        #endregion

        #region Methods
        /// <summary>
        /// Sets cooldownTime and energyToCall, which InvokeCreep needs, and hides the cooldown
        /// overlay so the button starts available.
        /// </summary>
        public void CacheManagerReference(AllyCreepDisplayManager refercence, CreepUnitLiteData liteCreepData, int creepIndex)
        {
            allyCreepDisplayManager = refercence;

            cooldownTime = liteCreepData.cooldownTime;

            avatarCreep.sprite = liteCreepData.creepAvatar;
            avatarCreep.enabled = true;

            energyToCall = liteCreepData.energyToCall;
            energyText.text = CommonStaticFields.NumberToString(liteCreepData.energyToCall);

            cooldownImage.fillAmount = 0f;
            cooldownImage.gameObject.SetActive(false);

            this.creepIndex = creepIndex;
        }

        public void InvokeCreep()
        {
            // Falls back to a scene search if the reference was never cached; with no manager in
            // the scene the press is ignored.
            if (allyCreepDisplayManager == null)
            {
                allyCreepDisplayManager = FindObjectOfType<AllyCreepDisplayManager>();
                if (allyCreepDisplayManager == null)
                    return;
            }

            if (IsAvailable())
            {
                allyCreepDisplayManager.InvokeCreep(creepIndex, energyToCall);

                ShowCountDown();
            }
            else
            {
                allyCreepDisplayManager.ManualSelectTheNextCreep(creepIndex, myRectTransform);
            }
        }

        /// <summary>
        /// The text counts whole seconds from cooldownTime cast down to int, while the fill drains
        /// over the exact time. Example: 4.6 s shows 4, 3, 2, 1, 0 once a second, while the fill
        /// takes 4.6 s.
        /// </summary>
        public void ShowCountDown()
        {
            cooldownImage.gameObject.SetActive(true);
            StartCoroutine(DoTextCountDown((int)cooldownTime));

            cooldownImage.fillAmount = 1f;
            cooldownImage.DOFillAmount(0f, cooldownTime).OnComplete(this.OnSkillRefreshed);
        }

        /// <summary>
        /// Needs allyCreepDisplayManager set, since the energy check goes through it.
        /// </summary>
        public bool IsAvailable()
        {
            return !cooldownImage.gameObject.activeSelf
                && allyCreepDisplayManager.IsEnoughEnergyToCallCreep(energyToCall);
        }

        private void OnSkillRefreshed()
        {
            cooldownImage.gameObject.SetActive(false);
        }

        private IEnumerator DoTextCountDown(int time)
        {
            int tempTime = time;

            cooldownText.text = CommonStaticFields.NumberToString(tempTime);
            while (tempTime > 0)
            {
                yield return CommonStaticFields.WaitForSeconds(1f);
                tempTime--;
                cooldownText.text = CommonStaticFields.NumberToString(tempTime);
            }
        }
        #endregion
    }
}
