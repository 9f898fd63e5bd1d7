/*
 * Base asset for spells, holding name, base damage and cooldown; subclasses implement Cast and may
 * draw gizmos.
 */
using UnityEngine;

public abstract class Spell : ScriptableObject
{
    public string spellName;
    public float baseDamage = 10f;
    public float baseCooldown = 1f;

    public abstract void Cast(Transform caster, SpellInstance instance);
    public virtual void DrawGizmos(Transform caster, SpellInstance instance) { }
}
