/*
 * Runs the quit confirmation popup and forwards its three buttons to the Home screen controller.
 * Each time the popup opens, the backup-then-quit button is dimmed to half alpha and stops taking
 * clicks unless the player is signed in. Only signed-in players can choose that button.
 */
using UnityEngine;

namespace Home
{
    public class QuitGamePopup : MonoBehaviour
    {
        #region Attributes

        [SerializeField] private Home homeController;
        [SerializeField] private CanvasGroup btnBackupThenQuit;
        #endregion

        #region Unity lifecyle

        private void OnEnable()
        {
            if (!GameSingleton.Instance.AuthenticationManager.IsSignedIn)
            {
                btnBackupThenQuit.blocksRaycasts = false;
                btnBackupThenQuit.alpha = 0.5f;
            }
            else
            {
                btnBackupThenQuit.blocksRaycasts = true;
                btnBackupThenQuit.alpha = 1f;
            }
        }

        #endregion

        #region UI event methods

        public void CancelQuit()
        {
            homeController.CancelQuit();
        }

        public void Quit()
        {
            homeController.QuitOnly();
        }

        public void BackupThenQuit()
        {
            homeController.BackupThenQuit();
        }

        #endregion
    }
}
