using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
  /// <summary>
  /// Class for displaying boss health bar and health percent
  /// </summary>
  public class BossHealthBarUI : MonoBehaviour
  {
    [SerializeField] private Text textValue;
    [SerializeField] private Slider bossHealthBar;
    [SerializeField] private Image avatar;
    
    private int maxHealth;

    /// <summary>
    /// Initialize boss health bar
    /// </summary>
    /// <param name="avaTexture">Boss's Avatar</param>
    /// <param name="maxHealth">Boss's maximum health</param>
    /// <param name="currentHealth">Boss's current health</param>
    public void Init(Sprite avaTexture, int maxHealth, int currentHealth)
    {
      avatar.sprite = avaTexture;
      this.maxHealth = maxHealth;
      PresentBossHealth(currentHealth);
    }

    /// <summary>
    /// Refresh boss current health value and its presented healthbar
    /// </summary>
    /// <param name="currentHealth">Boss's current health</param>
    public void PresentBossHealth(int currentHealth)
    {
      textValue.text = string.Format("{0}/{1}", currentHealth, maxHealth);
      bossHealthBar.value = (float)currentHealth / maxHealth;
    }
  }
}
