/*
 * Damages enemies inside a horizontal cone in front of the caster. A sphere overlap at the scaled
 * range collects candidates, and each one carrying EnemyHealth is kept only if its direction lies
 * within half the cone angle of the flattened forward vector. The gizmo draws the cone as a fan of
 * rays plus its bounding sphere.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Spells/Cone Spell")]
public class ConeSpell : Spell
{
    public float range = 5f; 
    public float angle = 45f;

    public override void Cast(Transform caster, SpellInstance instance)
    {
        Vector3 origin = caster.position + Vector3.up * 0.1f;     
        Vector3 forward = GetHorizontalForward(caster);
        Collider[] hits = Physics.OverlapSphere(origin, instance.GetRange(range));

        foreach (var hit in hits)
        {
            if (hit.TryGetComponent<EnemyHealth>(out var health))
            {
                Vector3 toTarget = (hit.transform.position - origin).normalized;
                // With angle 45 the half angle is 22.5, so a target 30 degrees off forward is
                // skipped. toTarget keeps its vertical part, so a height difference also adds to
                // the measured angle.
                if (Vector3.Angle(forward, toTarget) <= angle * 0.5f)
                {
                    health.TakeDamage(instance.GetDamage()); // scaled damage
                }
            }
        }
    }

    public override void DrawGizmos(Transform caster, SpellInstance instance)
    {
        Gizmos.color = Color.yellow;
        Vector3 origin = caster.position + Vector3.up * 0.1f;
        Vector3 forward = GetHorizontalForward(caster);

        int segments = 20;
        float halfAngle = angle * 0.5f;

        // Draw cone ray edges
        for (int i = 0; i <= segments; i++)
        {
            // With 20 segments the loop runs 21 times, sweeping t evenly from -halfAngle to
            // +halfAngle (e.g. -22.5, -20.25 … 22.5) and rotating forward about world up.
            float t = Mathf.Lerp(-halfAngle, halfAngle, i / (float)segments);
            Vector3 rayDir = Quaternion.Euler(0, t, 0) * forward;
            Gizmos.DrawRay(origin, rayDir * instance.GetRange(range));
        }

        // Draw a sphere at origin to visualize range
        Gizmos.DrawWireSphere(origin, instance.GetRange(range));
    }

    /// <summary>
    /// Drops the vertical part of the caster's facing, so tilting the caster does not raise or
    /// lower the cone. If the caster faces straight up or down, the result is zero-length.
    /// </summary>
    private Vector3 GetHorizontalForward(Transform t)
    {
        Vector3 f = t.forward;
        f.y = 0f;
        return f.normalized;
    }
}
