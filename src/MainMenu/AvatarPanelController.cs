/*
 * Lets the player pick an avatar from a grid and send the choice to the cloud profile. Awake
 * builds one button per avatar in the collection, each wired back to SelectAvatar, and sizes the
 * scroll content. OnEnable registers the back-press handler and, on the first open only,
 * preselects the profile's avatar. Selecting moves a shared highlight under the chosen cell and
 * stores its index in avatarID, which UpdateAvatar later submits after closing the panel.
 */
using Hero.Models;
using MainMenu;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu
{
    public class AvatarPanelController : MonoBehaviour
    {
        AvatarCollection avatarCollection;

        [SerializeField]
        RectTransform collectionView;

        [SerializeField]
        RectTransform highlight;

        [SerializeField]
        AvatarElementButton avatarPrefab;

        [SerializeField]
        List<RectTransform> listAvatar;
        /// <summary>
        /// -1 means nothing is selected yet, so OnEnable reads the profile avatar only on the first
        /// enable; later opens keep the last selection.
        /// </summary>
        int avatarID = -1;
        int sizeOfRow = 6;

        private void Awake()
        {
            avatarCollection = GameSingleton.Instance.AvatarCollection;
            GenerateAvatarCollection();
        }
        void OnEnable()
        {
            ApplicationHandler.AddBackPressListenner(() => { Close(); }, gameObject);
            if (avatarID < 0)
            {
                if (GameSingleton.Instance.CloudDataManager.UserProfile != null)
                    avatarID = GameSingleton.Instance.CloudDataManager.UserProfile.avatarId;
                else
                    avatarID = 0;
                SelectAvatar(avatarID);
            }
        }
        void GenerateAvatarCollection()
        {
            for (int i = 0; i < avatarCollection.GetCollectionSize(); i++)
            {
                var avatarButton = Instantiate(avatarPrefab);
                avatarButton.SetAvatar(collectionView, avatarCollection.GetAvatar(i), SelectAvatar);
                listAvatar.Add(avatarButton.RectTransform);
            }
            // Height grows by 125 per row of sizeOfRow cells, and one extra row is always added:
            // 12 avatars give 12 / 6 + 1 = 3 rows, so 375.
            collectionView.sizeDelta = new Vector2(collectionView.sizeDelta.x, (listAvatar.Count / sizeOfRow + 1) * 125);
        }

        public void SelectAvatar(RectTransform rectTrans)
        {
            // The sibling index is used as the avatar index, which holds only while the cells
            // under their parent stay in collection order.
            this.avatarID = rectTrans.GetSiblingIndex();
            highlight.SetParent(rectTrans);
            // SetParent keeps the world position, so the local position is zeroed to centre the
            // highlight on the new cell.
            highlight.anchoredPosition3D = Vector3.zero;
        }
        public void SelectAvatar(int index)
        {
            this.avatarID = index;
            highlight.SetParent(listAvatar[index]);
            highlight.anchoredPosition3D = Vector3.zero;
        }

        public void UpdateAvatar()
        {
            // The panel closes before the connectivity check, so with no connection the choice is
            // dropped and nothing is sent.
            Close();
            if (!CommonStaticFields.IsInternetConnectionAvailable(true))
                return;
            GameSingleton.Instance.CloudDataManager.UpdateUserAvatarID(this.avatarID);
        }

        public void Close()
        {
            PanelHolderManager.Instance.ClosePanel(GamePanel.SelectAvatar);
        }
    }

}
