using UnityEngine;

[CreateAssetMenu(menuName = "Spells/Projectile Spell")]
public class ProjectileSpell : Spell
{
    public float speed = 10f;
    public Projectile projectilePrefab;

    /// <summary>
    /// Launches a projectile from the caster along its level forward, carrying the upgraded damage
    /// at the upgraded speed.
    /// </summary>
    public override void Cast(Transform caster, SpellInstance instance)
    {
        Vector3 forward = caster.forward;
        forward.y = 0;
        forward = forward.normalized;

        Projectile projectile = Instantiate(projectilePrefab, caster.position, Quaternion.LookRotation(forward));
        projectile.damage = instance.GetDamage();
        projectile.GetComponent<Rigidbody>().linearVelocity = forward * instance.GetSpeed(speed);
    }
}
