using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    // Scene-wide battle effects: health bars, head marks, floating texts, hit fx, screen shake and darkening.
    public class GameplayEffector : MonoBehaviour
    {
        [SerializeField] private HealthBarPresentation allyHealthBarPrefab;
        [SerializeField] private HealthBarPresentation enemyHealthBarPrefab;
        [SerializeField] private OnHeadEffectMarks headMarksPrefab;
        [SerializeField] private TextMeshEffect textMeshPrefab;
        [SerializeField] private int textMeshCount = 20;

        [Header("Mark prototypes")]
        [SerializeField] private GeneralPoolMember stunMark;
        [SerializeField] private GeneralPoolMember charmMark;
        [SerializeField] private GeneralPoolMember poisonMark;
        [SerializeField] private GeneralPoolMember moveSlowMark;
        [SerializeField] private GeneralPoolMember silentMark;

        [Header("Fx")]
        [SerializeField] private ParticleSystem meleeHitFx;
        [SerializeField] private ParticleSystem healingFx;
        [SerializeField] private GameObject lightningEffect;
        [SerializeField] private SpriteRenderer darkScreen;
        [SerializeField] private Transform shakeRoot;

        private readonly List<TextMeshEffect> textMeshes = new List<TextMeshEffect>();
        private int textMeshIndex = -1;

        public static GameplayEffector Instance { get; private set; }

        public int StunMarkInstanceID => Prototype(stunMark);
        public int CharmMarkInstanceID => Prototype(charmMark);
        public int PoinsonMarkInstanceID => Prototype(poisonMark);
        public int MoveSlowMarkInstanceID => Prototype(moveSlowMark);
        public int SilentMarkInstanceID => Prototype(silentMark);

        // Each read hands out the next text of a small ring, so successive numbers do not overwrite each other.
        public TextMeshEffect TextMesh
        {
            get
            {
                textMeshIndex = (textMeshIndex + 1) % textMeshCount;
                if (textMeshIndex >= textMeshes.Count) textMeshes.Add(Instantiate(textMeshPrefab));
                return textMeshes[textMeshIndex];
            }
        }

        private void Awake()
        {
            Instance = this;
            StatsManager.OnCharacterHealthText += ShowHealthText;
        }

        private void OnDestroy()
        {
            StatsManager.OnCharacterHealthText -= ShowHealthText;
            if (Instance == this) Instance = null;
        }

        private static int Prototype(GeneralPoolMember prototype)
        {
            GeneralObjectPool.Current.PushPrototype(prototype);
            return prototype.PrototypeId;
        }

        // Text styles: 0 miss, 1 normal, 2 crit, 3 true or over-time damage, 4 healing.
        private void ShowHealthText(Transform target, int textType, int value, float offsetY)
        {
            if (textMeshPrefab == null || target == null) return;
            switch (textType)
            {
                case 0: TextMesh.ShowTextMiss(target.position, offsetY); break;
                case 1: TextMesh.ShowTextNormalDamage(value, target.position, offsetY); break;
                case 2: TextMesh.ShowTextCritDamage(value, target.position, offsetY); break;
                case 3: TextMesh.ShowTextDamageOverTime(value, target.position, offsetY); break;
                default: TextMesh.ShowTextHealing(value, target.position, offsetY); break;
            }
        }

        public HealthBarPresentation GetAvailableHealthBar(bool isAlly)
        {
            var prefab = isAlly ? allyHealthBarPrefab : enemyHealthBarPrefab;
            return prefab == null ? null : Instantiate(prefab);
        }

        public GameObject GetHealthBar(bool isAlly)
        {
            return GetAvailableHealthBar(isAlly).gameObject;
        }

        public OnHeadEffectMarks GetHeadMarksInstance()
        {
            if (headMarksPrefab == null) return null;
            var prototype = headMarksPrefab.GetComponent<GeneralPoolMember>();
            return GeneralObjectPool.Current.TakeInstance(Prototype(prototype), true).GetComponent<OnHeadEffectMarks>();
        }

        public void ShowMeleeHitFx(Vector3 position, Vector2 offset)
        {
            PlayFx(meleeHitFx, position, offset);
        }

        public void ShowHealingFx(Vector3 position, Vector2 offset)
        {
            PlayFx(healingFx, position, offset);
        }

        private static void PlayFx(ParticleSystem fx, Vector3 position, Vector2 offset)
        {
            if (fx == null) return;
            fx.transform.position = position + (Vector3)offset;
            fx.Play();
        }

        public void DoLightningEffect(float duration)
        {
            if (lightningEffect != null) StartCoroutine(ShowForSeconds(lightningEffect, duration));
        }

        private static IEnumerator ShowForSeconds(GameObject target, float duration)
        {
            target.SetActive(true);
            yield return CommonStaticFields.WaitForSeconds(duration);
            target.SetActive(false);
        }

        public static void ShakeScreen(SShakeScreenEffect shake)
        {
            if (Instance != null && Instance.shakeRoot != null && shake.duration > 0)
                Instance.StartCoroutine(Instance.DoShake(shake));
        }

        private IEnumerator DoShake(SShakeScreenEffect shake)
        {
            Vector3 origin = shakeRoot.localPosition;
            float step = shake.duration / Mathf.Max(1, shake.vibrato);
            for (float t = 0; t < shake.duration; t += step)
            {
                shakeRoot.localPosition = origin + (Vector3)(Random.insideUnitCircle * shake.strength);
                yield return CommonStaticFields.WaitForSeconds(step);
            }
            shakeRoot.localPosition = origin;
        }

        public static void ShowDarkScreenEffect(SDarkScreenEffect dark)
        {
            if (Instance != null && Instance.darkScreen != null)
                Instance.StartCoroutine(Instance.DoDarkScreen(dark));
        }

        // Fades the cover in at fadeSpeed alpha a second, holds it for darkDuration, then fades it out.
        private IEnumerator DoDarkScreen(SDarkScreenEffect dark)
        {
            darkScreen.gameObject.SetActive(true);
            for (float a = 0; a < 1; a += dark.fadeSpeed * Time.deltaTime)
            {
                SetDarkAlpha(a);
                yield return null;
            }
            SetDarkAlpha(1);
            yield return CommonStaticFields.WaitForSeconds(dark.darkDuration);
            for (float a = 1; a > 0; a -= dark.fadeSpeed * Time.deltaTime)
            {
                SetDarkAlpha(a);
                yield return null;
            }
            darkScreen.gameObject.SetActive(false);
        }

        private void SetDarkAlpha(float alpha)
        {
            var color = darkScreen.color;
            color.a = alpha;
            darkScreen.color = color;
        }
    }
}
