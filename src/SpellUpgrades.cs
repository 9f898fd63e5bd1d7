/*
 * Concrete upgrade assets, each adding fixed offsets to some of damage, cooldown, range and speed
 * and leaving the rest to the base pass-through. Because every change is an addition, a list of
 * upgrades gives the same totals in any order, apart from float rounding, and the cooldown floor
 * is applied afterwards in GetCooldown.
 */
using UnityEngine;

/// <summary>
/// Raises damage, range and speed and cuts cooldown by 0.3, for example damage 10 to 12 and
/// cooldown 1 to 0.7.
/// </summary>
[CreateAssetMenu(menuName = "Spells/Upgrades/Adaptive Strike")]
public class AdaptiveStrike : SpellUpgrade
{
    public override float ModifyDamage(float value)
    {
        return value+2f;
    }
    public override float ModifyCooldown(float value)
    {
        return value-0.3f;
    }
    public override float ModifyRange(float value)
    {
        return value+0.5f;
    }
    public override float ModifySpeed(float value)
    {
        return value+1f;
    }
}
/// <summary>
/// Trades 0.5 speed and 0.2 seconds of extra cooldown for damage and range.
/// </summary>
[CreateAssetMenu(menuName = "Spells/Upgrades/Energetic Burst")]
public class EnergeticBurst : SpellUpgrade
{
    public override float ModifyDamage(float value)
    {
        return value + 3f;
    }
    public override float ModifyRange(float value)
    {
        return value + 0.5f;
    }
    public override float ModifyCooldown(float value)
    {
        return value+0.2f;
    }
    public override float ModifySpeed(float value)
    {
        return value-0.5f;
    }
}
/// <summary>
/// Same damage gain as EnergeticBurst with twice the range gain and a longer cooldown; speed uses
/// the base pass-through.
/// </summary>
[CreateAssetMenu(menuName = "Spells/Upgrades/Explosive Force")]
public class ExplosiveForce : SpellUpgrade
{
    public override float ModifyDamage(float value)
    {
        return value + 3f;
    }
    public override float ModifyRange(float value)
    {
        return value + 1f;
    }
    public override float ModifyCooldown(float value)
    {
        return value+0.5f;
    }
    // no change on speed
}
/// <summary>
/// A RaySpell of length 10 reaches 12, at 0.2 seconds of extra cooldown.
/// </summary>
[CreateAssetMenu(menuName = "Spells/Upgrades/Extended Reach")]
public class ExtendedReach : SpellUpgrade
{
    public override float ModifyRange(float value)
    {
        return value + 2f;
    }
    public override float ModifyCooldown(float value)
    {
        return value + 0.2f;
    }
    // no change on damage or speed
}
/// <summary>
/// Damage for reach, with no cooldown cost.
/// </summary>
[CreateAssetMenu(menuName = "Spells/Upgrades/Focused Aim")]
public class FocusedAim : SpellUpgrade
{
    public override float ModifyDamage(float value)
    {
        return value + 2f;
    }
    public override float ModifyRange(float value)
    {
        return value - 0.5f;
    }
}
/// <summary>
/// Slows projectiles by 1 and trims range by 0.5 in exchange for 3 damage.
/// </summary>
[CreateAssetMenu(menuName = "Spells/Upgrades/Heavy Projectile")]
public class HeavyProjectile : SpellUpgrade
{
    public override float ModifyDamage(float value)
    {
        return value + 3f;
    }
    public override float ModifyRange(float value)
    {
        return value - 0.5f;
    }
    public override float ModifySpeed(float value)
    {
        return value - 1f;
    }
}
/// <summary>
/// Largest damage gain here, paid for with 0.5 seconds of cooldown.
/// </summary>
[CreateAssetMenu(menuName = "Spells/Upgrades/Overcharged Blast")]
public class OverchargedBlast : SpellUpgrade
{
    public override float ModifyDamage(float value)
    {
        return value + 5f;
    }
    public override float ModifyCooldown(float value)
    {
        return value + 0.5f;
    }
    // no change on range or speed
}
/// <summary>
/// Cuts cooldown with a small damage gain; two copies on a base of 1 give 0.6.
/// </summary>
[CreateAssetMenu(menuName = "Spells/Upgrades/Piercing Shot")]
public class PiercingShot : SpellUpgrade
{
    public override float ModifyDamage(float value)
    {
        return value + 2f;
    }
    public override float ModifyCooldown(float value)
    {
        return value - 0.2f;
    }
    // no change on range or speed
}
/// <summary>
/// Default base damage 10 becomes 9, while speed gains 1.5.
/// </summary>
[CreateAssetMenu(menuName = "Spells/Upgrades/Quick Draw")]
public class QuickDraw : SpellUpgrade
{
    public override float ModifyDamage(float value)
    {
        return value-1f;
    }
    public override float ModifyCooldown(float value)
    {
        return value-0.3f;
    }
    public override float ModifySpeed(float value)
    {
        return value+1.5f;
    }
}
/// <summary>
/// Largest cooldown cut here; three copies on a base of 1 give -0.2, which GetCooldown raises to
/// 0.1.
/// </summary>
[CreateAssetMenu(menuName = "Spells/Upgrades/Rapid Strike")]
public class RapidStrike : SpellUpgrade
{
    public override float ModifyCooldown(float value)
    {
        return value - 0.4f;
    }
    public override float ModifyRange(float value)
    {
        return value -1f;
    }
    // no change on damage or speed
}
/// <summary>
/// Damage +4 at the steepest cooldown cost, 0.8 seconds.
/// </summary>
[CreateAssetMenu(menuName = "Spells/Upgrades/Reckless Power")]
public class RecklessPower : SpellUpgrade
{
    public override float ModifyDamage(float value)
    {
        return value + 4f;
    }
    public override float ModifyCooldown(float value)
    {
        return value + 0.8f;
    }
    public override float ModifyRange(float value)
    {
        return value-0.5f;
    }
    // no change on speed
}
/// <summary>
/// Range +1 for one point of damage; cooldown and speed pass through.
/// </summary>
[CreateAssetMenu(menuName = "Spells/Upgrades/Swift Impact")]
public class SwiftImpact : SpellUpgrade
{
    public override float ModifyDamage(float value)
    {
        return value - 1f;
    }
    
    public override float ModifyRange(float value)
    {
        return value + 1f;
    }
    // no change on speed or cooldown
}
