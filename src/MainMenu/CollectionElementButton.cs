/*
 * Each instance is one hero avatar in the collection grid. PresentHeroButton sets its id, type and
 * avatar, shows it full-colour when owned or grey when not, links it to its manager and places it
 * under a layout. The manager later shows or hides it by type and receives its clicks.
 */
namespace MainMenu
{
    using Hero.Data;
    using Hero.Models;
    using UnityEngine;
    using UnityEngine.UI;

    public class CollectionElementButton : MonoBehaviour
    {
        [SerializeField] private RectTransform myRect = default;

        [Tooltip("ID cua hero ma button se check info")]
        [SerializeField] private HeroId heroID;

        [SerializeField] private HeroType heroType;

        [SerializeField] private Image imageAvatar = default;

        /// The Data of main manager object.
        private CollectionPanelManager manager;

        /* DATA */
        public HeroId HeroID
        {
            get { return heroID; }
        }

        public void PresentHeroButton(
            HeroId heroID,
            HeroType heroType,
            Sprite avatar,
            bool isOwned,
            CollectionPanelManager collectionPanelManager,
            RectTransform parentRect)
        {
            this.heroID = heroID;
            this.heroType = heroType;
            imageAvatar.sprite = avatar;

            // Not-owned heroes are tinted to RGB 150, so their avatars show darker than owned
            // ones.
            var usingColor = isOwned ? new Color32(255, 255, 255, 255) : new Color32(150, 150, 150, 255);

            imageAvatar.color = usingColor;
            manager = collectionPanelManager;
            // SetParent keeps the world transform by default, so the scale is reset afterwards to
            // give a unit local scale under the new layout.
            myRect.SetParent(parentRect);
            myRect.localScale = new Vector3(1, 1, 1);
        }

        public bool IsHeroType(HeroType type)
        {
            return heroType == type;
        }

        /// <summary>
        /// HeroType.None matches every button, and any other value matches only its own type. The
        /// return value lets callers count the visible buttons.
        /// </summary>
        public bool ActivationWithGivenType(HeroType type)
        {
            bool isActived = type == HeroType.None || type == heroType;

            this.gameObject.SetActive(isActived);
            return isActived;
        }

        /// <summary>
        /// Relies on PresentHeroButton having set manager first.
        /// </summary>
        public void ShowDetailHeroInfo()
        {
            manager.ShowDetailHeroInfo(this.heroID);
        }
    }
}
