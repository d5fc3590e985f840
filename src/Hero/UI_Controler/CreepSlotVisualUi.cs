using CreepSystem.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Hero.UI_Controler
{
    // One creep slot of a team view.
    public class CreepSlotVisualUi : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private Text textLevel;
        [SerializeField] private HeroStarManager starManager;
        [SerializeField] private GameObject selectedMark;

        public CreepId CreepId { get; set; }

        public bool IsSelected
        {
            set
            {
                if (selectedMark != null) selectedMark.SetActive(value);
            }
        }

        public void SetVisual(BaseCreepModel creep, CreepVisual visual, bool showLevel = true, bool flip = false)
        {
            CreepId = creep.CreepId;
            icon.gameObject.SetActive(true);
            icon.sprite = visual.Icon;
            icon.transform.localScale = new Vector3(flip ? -1 : 1, 1, 1);
            if (textLevel != null)
            {
                textLevel.gameObject.SetActive(showLevel);
                textLevel.text = creep.CreepLevel.ToString();
            }
            if (starManager != null) starManager.SetStar(creep.StarLevel);
        }

        public void ClearVisual()
        {
            icon.sprite = null;
            icon.gameObject.SetActive(false);
            if (textLevel != null) textLevel.gameObject.SetActive(false);
            if (starManager != null) starManager.SetStar(0);
        }
    }
}
