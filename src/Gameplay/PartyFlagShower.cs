/*
 * Shows party flags by filling the serialized images in list order, giving each call the next
 * image's sprite and making it visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    public class PartyFlagShower : MonoBehaviour
    {
        [SerializeField] private List<Image> flags;

        public int sign;
        public float offsetX;

        private int flagIndex;
        
        public void AddFlags(Sprite flagSprite)
        {
            // flagIndex only grows, so calling this more times than there are images throws.
            flags[flagIndex].sprite = flagSprite;
            
            flags[flagIndex].gameObject.SetActive(true);
            
            flagIndex++;
        }
    }
}
