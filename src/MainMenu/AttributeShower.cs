/*
 * Fills a name label and a stat label for one attribute row. Callers can also show or hide the
 * row's whole object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu
{
    public class AttributeShower : MonoBehaviour
    {
        #region Attribute

        [SerializeField] private Text attributeName;
        [SerializeField] private Text attributeStat;

        #endregion

        #region Public methods

        public void ShowAttributeStat(string name, string stat)
        {
            attributeName.text = name;
            decimal value;
            attributeStat.text = decimal.TryParse(stat, out value) ? string.Format("{0:#,0.##}", value) : stat;
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        #endregion
    }
}
