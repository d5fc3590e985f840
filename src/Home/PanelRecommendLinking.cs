/*
 * Sets the linking tip to the localized "GoogleLinkingTip" string each time the panel is shown, so
 * a language chosen in the meantime is used.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Home
{
    public class PanelRecommendLinking : MonoBehaviour
    {
        #region Attribute

        [SerializeField] private GameObject buttonGoogleSignIn;
        [SerializeField] private Text txtLinkingTip;

        #endregion

        #region Unity lifecyle

        private void OnEnable()
        {
            txtLinkingTip.text = GameSettingManager.GetString("GoogleLinkingTip");
        }

        #endregion
    }
}
