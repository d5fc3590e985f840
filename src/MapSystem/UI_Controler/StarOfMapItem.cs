/*
 * Shows one star of a map item, swapping its icon between the complete and the default sprite each
 * time RefreshUi is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MapSystem.UI_Controler
{
	public class StarOfMapItem : MonoBehaviour {

        [SerializeField]
        private Image _starIcon;

        [SerializeField]
        private Sprite _spriteComplete;

        [SerializeField]
        private Sprite _spriteDefault;
		
		public void RefreshUi(bool isComplete)
        {
            _starIcon.sprite = isComplete ? _spriteComplete : _spriteDefault;
        }
    }
}
