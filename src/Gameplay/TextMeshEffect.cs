/*
 * Floating combat text. Each Show method places the root at a world position and lifts the child
 * text by heightOffset in local space. It then sets font, material, character size and text for
 * one style (normal, crit, miss, damage over time or healing) and activates the object. Every
 * style rewrites all four properties, so one instance can be shown again in a different style
 * without leftovers. DisableGameObject hides it.
 */
using UnityEngine;

namespace Gameplay
{
    public class TextMeshEffect : MonoBehaviour
    {
        #region Variables

        [SerializeField]
        private Transform thisTrans;

        [SerializeField]
        private Transform transText;

        [SerializeField]
        private TextMesh textMesh;

        [SerializeField]
        private MeshRenderer meshRenderer;

        [Space(10)]
        [SerializeField]
        private Font fontNormalDamage;
        [SerializeField]
        private Material matNormalDamage;

        [Space(10)]
        [SerializeField]
        private Font fontCritNMiss;
        [SerializeField]
        private Material matCritNMiss;

        [Space(10)]
        [SerializeField]
        private Font fontHealing;
        [SerializeField]
        private Material matHealing;


        [Space(10)]
        [SerializeField]
        private Font fontDamageOverTime;
        [SerializeField]
        private Material matOverTime;

        /// <summary>
        /// Fixed text shown by ShowTextMiss in place of a number.
        /// </summary>
        private string textMiss = "Miss";
        #endregion
        #region Methods
        /// <summary>
        /// Moves the text onto the sorting layer named UI at order 0; the Show methods leave the
        /// sorting layer unchanged.
        /// </summary>
        public void SetTextLayer()
        {
            meshRenderer.sortingLayerName = "UI";
            meshRenderer.sortingOrder = 0;
        }
        public void ShowTextNormalDamage(int damageValue, Vector3 position, float heightOffset)
        {
            thisTrans.position = position;
            // The root sits at the hit position; only the child text is offset upward.
            transText.localPosition = new Vector3(0, heightOffset, 0);

            textMesh.font = fontNormalDamage;
            meshRenderer.material = matNormalDamage;
            textMesh.characterSize = 0.1f;
            textMesh.text = damageValue.ToString();
            gameObject.SetActive(true);
        }

        public void ShowTextCritDamage(int damageValue, Vector3 position, float heightOffset)
        {
            thisTrans.position = position;
            transText.localPosition = new Vector3(0, heightOffset, 0);

            textMesh.font = fontCritNMiss;
            meshRenderer.material = matCritNMiss;
            // Crits use character size 0.15 against 0.1 for every other style, and share their
            // font and material with Miss.
            textMesh.characterSize = 0.15f;
            // Prefixed with "!": 120 shows as !120.
            textMesh.text = string.Format("!{0}", damageValue);
            gameObject.SetActive(true);
        }

        public void ShowTextMiss(Vector3 position, float heightOffset)
        {
            thisTrans.position = position;
            transText.localPosition = new Vector3(0, heightOffset, 0);

            textMesh.font = fontCritNMiss;
            meshRenderer.material = matCritNMiss;
            textMesh.characterSize = 0.1f;
            textMesh.text = textMiss;
            gameObject.SetActive(true);
        }

        public void ShowTextDamageOverTime(int damageValue, Vector3 position, float heightOffset)
        {
            thisTrans.position = position;
            transText.localPosition = new Vector3(0, heightOffset, 0);

            textMesh.font = fontDamageOverTime;
            meshRenderer.material = matOverTime;
            textMesh.characterSize = 0.1f;
            // The value is negated for display, so 25 shows as -25 and -5 shows as 5.
            textMesh.text = (-damageValue).ToString();
            gameObject.SetActive(true);
        }

        
        public void ShowTextHealing(int value, Vector3 position, float heightOffset)
        {
            thisTrans.position = position;
            transText.localPosition = new Vector3(0, heightOffset, 0);

            textMesh.font = fontHealing;
            meshRenderer.material = matHealing;
            textMesh.characterSize = 0.1f;
            // Prefixed with "+": healing 40 shows as +40.
            textMesh.text = string.Format("+{0}", value);
            gameObject.SetActive(true);
        }

        public void DisableGameObject()
        {
            gameObject.SetActive(false);
        }
        #endregion
    }
}
