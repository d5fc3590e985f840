/*
 * Requests the serialized main-menu screen through a show-screen event and, only for the Shop and
 * ShopHero screens, also logs a matching analytics button click.
 */
using GameEvent;
using MainMenu;
using UnityEngine;

namespace CommonComponents.UiControler
{
    public class ButtonLoadScene : MonoBehaviour
    {
        [SerializeField] private ScreenMainMenu scene = ScreenMainMenu.Village;


        public void GotoScene()
        {
            EventDispatcherPortal.Dispatch(new ShowMainMenuScreenEvent(scene, null));
            // Any other screen falls through the switch without an analytics log.
            switch (scene)
            {
                case ScreenMainMenu.Shop:
                    AnalyticsManager.LogButtonClick(ButtonName.Mall);
                    break;
                case ScreenMainMenu.ShopHero:
                    AnalyticsManager.LogButtonClick(ButtonName.Heroes);
                    break;
            }
        }
    }
}
