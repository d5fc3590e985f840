/*
 * Keeps an energy pool that refills every physics step and lets ally creeps be spawned through a
 * row of buttons, either from a player's pick or from an auto loop that cycles through the
 * buttons. InitEnergyBarStats must run first: it sets the cap, turns the per-second recharge into
 * a per-step amount, and binds one button to each creep while hiding the spare buttons. In
 * Campaign, Start subscribes to gameplay events and disables the component, so nothing recharges
 * until the Start event enables it. Win or loss disables it again. The auto loop and
 * ManualSelectTheNextCreep share the two invoke indices and the highlight sign.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    public class AllyCreepDisplayManager : MonoBehaviour
    {
        /// <summary>
        /// Energy added on each FixedUpdate, which is the per-second rate multiplied by
        /// fixedDeltaTime; currentEnergyRechargeSpeed starts as a copy of it and is the value
        /// FixedUpdate uses.
        /// </summary>
        private float originEnergyRechargeSpeed;
        private float currentEnergyRechargeSpeed;
        private float maxEnergy;
        [SerializeField] private float currentEnergy;
        [SerializeField] private AllyManager allyManager;

        [Header("UI")] [SerializeField] private Slider energyBarSlider;
        [SerializeField] private Text currentEnergyText;
        [SerializeField] private Text maxEnergyText;

        [SerializeField] private RectTransform manualSelectedSign;

        [SerializeField] private GroupButtonCreep[] listButtonCreep;
        /// <summary>
        /// Index of the button the auto loop tries next; it wraps modulo creepTypeCount.
        /// </summary>
        private int currentAutoInvokeIndex;
        /// <summary>
        /// -1 means no pending player pick; any value of 0 or more makes the auto loop try that
        /// button before resuming its own cycle.
        /// </summary>
        private int currentManualInvokeIndex = -1;
        private bool isAuto;
        /// <summary>
        /// Kept so StopCoroutine can stop this exact instance without touching the energy text
        /// coroutine.
        /// </summary>
        private IEnumerator autoGenerateCoroutine;
        /// <summary>
        /// Number of bound buttons; zero blocks game start, mode changes and the modulo in the auto
        /// loop.
        /// </summary>
        private int creepTypeCount;

        public float CurrentEnergy
        {
            get => currentEnergy;
            // Only the upper bound is enforced, so with maxEnergy 100, assigning 130 stores 100,
            // while subtractions are stored as they are.
            set
            {
                currentEnergy = value;
                if (currentEnergy > maxEnergy)
                {
                    currentEnergy = maxEnergy;
                }
            }
        }

        public bool IsAuto => isAuto;

        /// <summary>
        /// Button i receives creep i and index i, so liteCreepData must not be longer than
        /// listButtonCreep; surplus buttons are hidden.
        /// </summary>
        private void SetInvokeButton(List<CreepUnitLiteData> liteCreepData)
        {
            creepTypeCount = liteCreepData.Count;
            for (int i = 0; i < liteCreepData.Count; i++)
            {
                listButtonCreep[i].CacheManagerReference(this, liteCreepData[i], i);
            }

            for (int i = liteCreepData.Count; i < listButtonCreep.Length; i++)
            {
                listButtonCreep[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Disabling the component stops Update and FixedUpdate, so energy stays frozen until the
        /// Start event; the listed non-campaign modes remove the object, and any other mode leaves
        /// it running.
        /// </summary>
        private void Start()
        {
            switch (GameplayComponentCacher.Instance.GameplayParameters.GameMode)
            {
                case GameMode.Campaign:
                    GameplayManager.Instance.gameEvent += GameplayEventCallback;
                    enabled = false;
                    break;
                case GameMode.DailyBoss:
                case GameMode.WorldBoss:
                case GameMode.DarkTower:
                case GameMode.Arena:
                case GameMode.Event:
                case GameMode.ARAM_Campaign:
                    Destroy(gameObject);
                    break;
            }
        }

        private void Update()
        {
            // Divides by maxEnergy, which only InitEnergyBarStats sets.
            energyBarSlider.value = currentEnergy / maxEnergy;
        }

        private void FixedUpdate()
        {
            // A fixed step keeps the refill rate independent of frame rate: 5 per second with
            // fixedDeltaTime 0.02 adds 0.1 on each of 50 steps per second.
            CurrentEnergy += currentEnergyRechargeSpeed;
        }

        /// <summary>
        /// With no bound creeps the component stays disabled; otherwise it turns on recharge and
        /// the text refresh, and if auto mode was switched on before the start it begins spawning.
        /// </summary>
        private void GameStartedCallback()
        {
            if (creepTypeCount == 0)
                return;
            StartCoroutine(UpdateEnergyTextRuntime());
            enabled = true;
            if (isAuto)
                StartAutoGenerateCreep();
        }

        private void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            switch (receivedEvent)
            {
                case EGameplayEvents.Start:
                    GameStartedCallback();
                    // Activating the highlights effect for the first creep
                    HightlightTheNextIndexCreep(currentAutoInvokeIndex);
                    break;
                // Win and loss are handled the same way, freezing energy and ending every
                // coroutine on this component.
                case EGameplayEvents.AllyWin:
                    StopRechargingEnergyBar();
                    break;
                case EGameplayEvents.AllyLose:
                    StopRechargingEnergyBar();
                    break;
            }
        }

        /// <summary>
        /// Energy changes on every physics step, so the text is refreshed twice a second rather
        /// than on each change; the cast truncates, so 12.9 shows as 12.
        /// </summary>
        private IEnumerator UpdateEnergyTextRuntime()
        {
            while (true)
            {
                yield return CommonStaticFields.WaitForSeconds(0.5f);
                currentEnergyText.text = CommonStaticFields.NumberToString((int) currentEnergy);
            }
        }

        /// <summary>
        /// With no creeps or outside Campaign the object is hidden and creepTypeCount stays 0, so
        /// later calls return early.
        /// </summary>
        public void InitEnergyBarStats(int maxEnergy, float startEnergy, float energyRechargedPerSecond,
            List<CreepUnitData> listCreep)
        {
            if (listCreep.Count == 0 ||
                GameplayComponentCacher.Instance.GameplayParameters.GameMode != GameMode.Campaign)
            {
                gameObject.SetActive(false);
                return;
            }

            // The cap must be set before CurrentEnergy is assigned, because the setter clamps
            // against it; a start of 150 with a cap of 100 becomes 100.
            this.maxEnergy = maxEnergy;
            float fixedDeltaTime = Time.fixedDeltaTime;
            CurrentEnergy = startEnergy;
            energyBarSlider.value = currentEnergy / maxEnergy;
            // For example, 2 energy per second with fixedDeltaTime 0.02 gives 0.04 per step.
            originEnergyRechargeSpeed = energyRechargedPerSecond * fixedDeltaTime;
            currentEnergyRechargeSpeed = originEnergyRechargeSpeed;


            currentEnergyText.text = CommonStaticFields.NumberToString((int) currentEnergy);

            maxEnergyText.text = "/" + maxEnergy;

            var liteCreepData = CreateLiteCreepData(listCreep);

            SetInvokeButton(liteCreepData);
        }


        /// <summary>
        /// No check happens here, so energy can drop below zero; IsEnoughEnergyToCallCreep is the
        /// check. The text updates at once instead of waiting for the half-second refresh.
        /// </summary>
        public void UseEnergy(int value)
        {
            CurrentEnergy -= value;
            currentEnergyText.text = CommonStaticFields.NumberToString((int) currentEnergy);
        }

        public void InvokeCreep(int creepIndex, int energyToCall)
        {
            UseEnergy(energyToCall);
            allyManager.SpawnCreep(creepIndex);
        }

        /// <summary>
        /// Both the energy cost and the army size cap have to allow the spawn.
        /// </summary>
        public bool IsEnoughEnergyToCallCreep(int energyNeed)
        {
            return currentEnergy >= energyNeed &&
                   allyManager.IsNotReachMaxArmyCount();
        }

        /// <summary>
        /// Stores a pending pick that the auto loop consumes, and moves the sign onto the pressed
        /// button. SetAsFirstSibling draws the sign behind the button's other children, and the
        /// position and scale are reset because reparenting keeps the old world placement.
        /// </summary>
        public void ManualSelectTheNextCreep(int index, RectTransform buttonRectTransform)
        {
            currentManualInvokeIndex = index;
            manualSelectedSign.SetParent(buttonRectTransform);
            manualSelectedSign.SetAsFirstSibling();
            manualSelectedSign.anchoredPosition3D = Vector3.zero;
            manualSelectedSign.localScale = Vector3.one;
        }

        /// <summary>
        /// Places the sign the same way as a manual pick, but on the button at the given index.
        /// </summary>
        private void HightlightTheNextIndexCreep(int index)
        {
            manualSelectedSign.SetParent(listButtonCreep[index].MyRectTransform);
            manualSelectedSign.SetAsFirstSibling();
            manualSelectedSign.anchoredPosition3D = Vector3.zero;
            manualSelectedSign.localScale = Vector3.one;
        }

        /// <summary>
        /// Copies three fields per creep in list order, so button index i always refers to creep i.
        /// </summary>
        private List<CreepUnitLiteData> CreateLiteCreepData(List<CreepUnitData> listCreep)
        {
            var liteCreepData = new List<CreepUnitLiteData>();
            for (int i = 0; i < listCreep.Count; i++)
            {
                var liteData = new CreepUnitLiteData
                {
                    cooldownTime = listCreep[i].CooldownTime,
                    creepAvatar = listCreep[i].creepAvatar,
                    energyToCall = listCreep[i].EnergyToCall
                };
                liteCreepData.Add(liteData);
            }

            return liteCreepData;
        }

        /// <summary>
        /// Flips auto mode and starts or stops the loop; it is ignored when no creep types are
        /// bound.
        /// </summary>
        public void ChangeHandleMode()
        {
            if (creepTypeCount == 0)
                return;
            isAuto = !isAuto;

            if (isAuto)
                StartAutoGenerateCreep();
            else
                StopAutoGenerateCreep();
        }

        private void StartAutoGenerateCreep()
        {
            autoGenerateCoroutine = AutoGenerateAllyCreep();
            StartCoroutine(autoGenerateCoroutine);
        }

        private void StopAutoGenerateCreep()
        {
            // Null when auto mode was never started, for example when it is switched off first.
            if (autoGenerateCoroutine != null)
                StopCoroutine(autoGenerateCoroutine);
        }

        /// <summary>
        /// Disabling the component freezes the bar and the recharge, and StopAllCoroutines ends
        /// both the text refresh and the auto loop.
        /// </summary>
        private void StopRechargingEnergyBar()
        {
            enabled = false;
            StopAllCoroutines();
        }

        /// <summary>
        /// Runs every half second. A pending pick always takes priority: if that button is
        /// unavailable, the pick stays pending and no auto spawn happens. Once the pick succeeds,
        /// the auto cycle continues from the button after it, for example pick 2 of 3 sets the next
        /// index to 0.
        /// </summary>
        private IEnumerator AutoGenerateAllyCreep()
        {
            yield return CommonStaticFields.WaitForSeconds(0.5f); //Avoid lag at the beginning
            while (true)
            {
                //if player pressed a creep button, use that creep first
                if (currentManualInvokeIndex >= 0)
                {
                    if (listButtonCreep[currentManualInvokeIndex].IsAvailable())
                    {
                        listButtonCreep[currentManualInvokeIndex].InvokeCreep();
                        currentAutoInvokeIndex = (currentManualInvokeIndex + 1) % creepTypeCount;
                        HightlightTheNextIndexCreep(currentAutoInvokeIndex);
                        currentManualInvokeIndex = -1;
                    }

                    yield return CommonStaticFields.WaitForSeconds(0.5f);
                    continue;
                }

                //Auto Generate Creep
                if (listButtonCreep[currentAutoInvokeIndex].IsAvailable())
                {
                    listButtonCreep[currentAutoInvokeIndex].InvokeCreep();
                    // With 3 creep types the index goes 0, 1, 2, 0; it only advances when a spawn
                    // succeeds, so an unavailable creep blocks the cycle until it is ready.
                    currentAutoInvokeIndex = (currentAutoInvokeIndex + 1) % creepTypeCount;
                    HightlightTheNextIndexCreep(currentAutoInvokeIndex);
                }

                yield return CommonStaticFields.WaitForSeconds(0.5f);
            }
        }
    }
}
