/// <summary>
/// Health shared by the player and the enemies.
/// </summary>
public interface IHealth
{
    float CurrentHealth { get; }
    float MaxHealth { get; }
    void TakeDamage(float amount);
    void Heal(float amount);
}
