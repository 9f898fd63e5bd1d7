using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Enemy health with a fill bar. Reaching zero destroys the object, plays the death sound and
/// reports the kill.
/// </summary>
public class EnemyHealth : MonoBehaviour, IHealth
{
    [SerializeField] float maxHealth = 100f;
    [SerializeField] AudioClip hitSFX;
    [SerializeField] AudioClip deathSFX;
    [SerializeField] Image healthImage;

    public float CurrentHealth { get; private set; }
    public float MaxHealth => maxHealth;

    void Awake()
    {
        CurrentHealth = maxHealth;
        RefreshUI();
    }
    public void TakeDamage(float amount)
    {
        // Zero or negative amounts are ignored, so damage can never heal. A hit on an enemy already
        // at zero health does nothing, so a death is reported once.
        if (amount <= 0f || CurrentHealth <= 0f) { return; }

        CurrentHealth -= amount;
        CurrentHealth = Mathf.Clamp(CurrentHealth, 0, maxHealth); // ensure it never exceeds max or drops below 0

        RefreshUI();

        if (CurrentHealth <= 0f)
        {
            // Destroy takes effect at the end of the frame, so the sound and kill event below
            // still run after Die.
            Die();
            EventManager.AudioEvents.OnPlaySFX?.Invoke(deathSFX);
            EventManager.GameplayEvents.OnEnemyKilled?.Invoke();
        }
        else
        {
            EventManager.AudioEvents.OnPlaySFX?.Invoke(hitSFX);
        }
    }
    public void Heal(float amount)
    {
        if (amount <= 0f) { return; }
        CurrentHealth += amount;
        CurrentHealth = Mathf.Clamp(CurrentHealth, 0, maxHealth); // ensure it never exceeds max or drops below 0
        RefreshUI();
    }
    //For enemies
    void Die()
    {
        Destroy(gameObject);
    }

    void RefreshUI()
    {
        // The fill is the health fraction; for example, 25 of 100 gives 0.25. maxHealth must be
        // nonzero.
        healthImage.fillAmount = CurrentHealth / MaxHealth;
    }
}
