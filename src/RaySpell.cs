/*
 * Damages every enemy inside a capsule laid flat along the caster's facing. Cast and DrawGizmos
 * build the same origin and end from the caster position, a small lift and the upgraded range from
 * SpellInstance.GetRange, so the gizmo marks the area that Cast hits.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Spells/Ray Spell")]
public class RaySpell : Spell
{
    /// <summary>
    /// Unupgraded reach that the instance's upgrades adjust through GetRange; for example, 10 with
    /// Extended Reach gives 12.
    /// </summary>
    public float length = 10f;
    public float radius = 1f;

    public override void Cast(Transform caster, SpellInstance instance)
    {
        Vector3 forward = GetHorizontalForward(caster);
        Vector3 origin = caster.position + Vector3.up * 0.1f;
        Vector3 end = origin + forward * instance.GetRange(length);

        // The capsule runs from origin to end and is not swept further, so only enemies within the
        // upgraded range are hit.
        RaycastHit[] hits = Physics.CapsuleCastAll(
            origin,
            end,
            radius,
            forward,
            0f
        );

        foreach (var hit in hits)
        {
            if (hit.collider.TryGetComponent(out EnemyHealth enemy))
            {
                // Damage is applied once per hit collider whose own GameObject carries
                // EnemyHealth.
                enemy.TakeDamage(instance.GetDamage());
            }
        }
    }

    public override void DrawGizmos(Transform caster, SpellInstance instance)
    {
        Gizmos.color = Color.green;

        Vector3 forward = GetHorizontalForward(caster);
        Vector3 origin = caster.position + Vector3.up * 0.1f;
        Vector3 end = origin + forward * instance.GetRange(length);

        // The gizmo shows the same origin-to-end capsule that Cast uses.
        DrawCapsule(origin, end, radius);
    }

    Vector3 GetHorizontalForward(Transform t)
    {
        Vector3 forward = t.forward;
        // Flattening keeps the capsule level when the caster tilts; a straight-up facing leaves a
        // zero vector after normalizing.
        forward.y = 0;
        return forward.normalized;
    }

    void DrawCapsule(Vector3 start, Vector3 end, float radius)
    {
        Gizmos.DrawWireSphere(start, radius);
        Gizmos.DrawWireSphere(end, radius);
        // The side lines sit at world-axis offsets of radius from each end.
        Gizmos.DrawLine(start + Vector3.right * radius, end + Vector3.right * radius);
        Gizmos.DrawLine(start - Vector3.right * radius, end - Vector3.right * radius);
        Gizmos.DrawLine(start + Vector3.forward * radius, end + Vector3.forward * radius);
        Gizmos.DrawLine(start - Vector3.forward * radius, end - Vector3.forward * radius);
    }
}
