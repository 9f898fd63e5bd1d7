/*
 * Base for upgrade assets; each Modify method returns its input unchanged unless a subclass
 * overrides it, so upgrades chain without breaking.
 */
using UnityEngine;

public abstract class SpellUpgrade : ScriptableObject
{
    public string upgradeName;
    [TextArea]
    public string description;

    public virtual float ModifyDamage(float value) { return value; }
    public virtual float ModifyCooldown(float value) { return value; }
    public virtual float ModifyRange(float value) { return value; }
    public virtual float ModifySpeed(float value) { return value; }
}
