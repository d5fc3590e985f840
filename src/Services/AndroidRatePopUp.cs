/*
 * Implements IRatePopup's two parameterless methods and keeps a prompt text and a store address in
 * private string fields.
 */
using UnityEngine;

namespace Services
{
    public class AndroidRatePopUp : IRatePopup
    {
        private string rateText = "Please take a moment to rate it. Thanks for your support!";
        private string rateUrl = "market://details?id=com.Pelvetro.LegendWarrior.Heroes";

        #region IRatePopup

        public void ShowDefaultRatePanel()
        {
        }

        public void ToRatePage()
        {
        }

        #endregion
    }
}
