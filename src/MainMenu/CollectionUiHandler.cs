/*
 * A collection-menu panel handler that turns on a new-hero marker whenever an AddHeroEvent is
 * dispatched. It replaces the base class's OpenPanel and InstantiatePanelWithPath with empty
 * bodies.
 */
namespace MainMenu
{
    using CommonComponents;
    using Database;
    using GameEvent;
    using GameEvent.Events.Hero;
    using UnityEngine;

    public class CollectionUIHandler : PanelUIHandler
    {
        [SerializeField] private GameObject newHeroNotify = default;

        /// <summary>
        /// base.Awake runs before the subscription. The listener is removed in OnDestroy.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            eventDispatcher.AddListener<AddHeroEvent>(UpdateVisualLayoutOnDataChanged);
        }

        private void OnDestroy()
        {
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<AddHeroEvent>(UpdateVisualLayoutOnDataChanged);
            }
        }

        /// <summary>
        /// Every acquired hero turns the marker on. Only DisableNotify turns it off.
        /// </summary>
        private void UpdateVisualLayoutOnDataChanged(AddHeroEvent @event)
        {
            newHeroNotify.SetActive(true);
        }

        /// <summary>
        /// Empty override: calling OpenPanel on this handler does nothing.
        /// </summary>
        public override void OpenPanel()
        {
        }

        protected override void InstantiatePanelWithPath()
        {
        }
        
        private void DisableNotify()
        {
            newHeroNotify.SetActive(false);
        }
    }
}
