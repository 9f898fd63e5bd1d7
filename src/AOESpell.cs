/*
 * Damages every collider that carries EnemyHealth inside a sphere around the caster, then draws
 * that sphere as a red gizmo. Both use the radius after SpellInstance scaling, so the drawing
 * matches the hit area.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Spells/AOE Spell")]
public class AOESpell : Spell
{
    public float radius = 5f;

    public override void Cast(Transform caster, SpellInstance instance)
    {
        float scaledRadius = instance.GetRange(radius); // scale AOE radius by runtime modifier
        Collider[] hits = Physics.OverlapSphere(caster.position, scaledRadius);

        // An enemy with several colliders in range is hit once per collider.
        foreach (var hit in hits)
        {
            if (hit.TryGetComponent<EnemyHealth>(out var health))
            {
                health.TakeDamage(instance.GetDamage()); // scaled damage
            }
        }
    }

    public override void DrawGizmos(Transform caster, SpellInstance instance)
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(caster.position, instance.GetRange(radius));
    }
}
