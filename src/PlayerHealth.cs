/*
 * Tracks player health between zero and maxHealth and mirrors it as the fill of a UI image. Each
 * positive damage plays a sound through the audio event. Reaching zero shows the death menu and
 * destroys the player object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour, IHealth
{
    [SerializeField] private float maxHealth = 100f; //Remember to unity inspector values to match this value if changed

    [SerializeField] private AudioClip damagedSFX;
    [SerializeField] private GameObject deathMenu;

    public float CurrentHealth { get; private set; }
    public Image playerHP;
    public float MaxHealth => maxHealth;

    private void Awake()
    {
        CurrentHealth = maxHealth;
        RefreshUI();
    }

    public void TakeDamage(float amount)
    {
        if (amount <= 0f)
            return; // Ignore invalid damage

        CurrentHealth -= amount;
        // e.g. 20 health taking 35 damage ends at 0 rather than -15, which the death check below
        // then catches.
        CurrentHealth = Mathf.Clamp(CurrentHealth, 0f, maxHealth); // Ensure health doesn't go below 0
        Debug.Log("Player current health is: " + CurrentHealth);
        EventManager.AudioEvents.OnPlaySFX?.Invoke(damagedSFX);

        RefreshUI();

        // Runs after RefreshUI, so the bar already shows empty when the death menu appears.
        if (CurrentHealth <= 0)
        {
            Die();
        }
    }

    public void Heal(float amount)
    {
        if (amount <= 0f)
            return; // Ignore invalid heal values

        CurrentHealth += amount;
        CurrentHealth = Mathf.Clamp(CurrentHealth, 0f, maxHealth); // Ensure health doesn't exceed maxHealth
        RefreshUI();
        Debug.Log("Player current health is: " + CurrentHealth);
    }

    private void Die()
    {
        deathMenu.SetActive(true);
        Destroy(gameObject);
    }

    public void RefreshUI()
    {
        // Fill is a 0 to 1 fraction: 40 of 100 health gives 0.4.
        playerHP.fillAmount = CurrentHealth / MaxHealth;
    }
}
