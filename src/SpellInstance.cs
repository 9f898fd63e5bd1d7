/*
 * Runtime state for one slot, pairing a Spell asset with its upgrade list. Each Get method starts
 * from a base value and passes it through every upgrade in list order, and CanCast compares
 * Time.time with the last cast time plus that cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SpellInstance
{
    public Spell spell;

    [HideInInspector] public bool unlockedRuntime;
    /// <summary>
    /// Negative infinity lets the first cast pass the cooldown check at once.
    /// </summary>
    [HideInInspector] public float lastCastTime = Mathf.NegativeInfinity;

    public List<SpellUpgrade> upgrades = new();

    public void Initialize()
    {
        lastCastTime = Mathf.NegativeInfinity;
        unlockedRuntime = false;
        upgrades.Clear();
    }

    public bool CanCast()
    {
        return spell != null &&
               unlockedRuntime &&
               Time.time >= lastCastTime + GetCooldown();
    }

    public void SetCastTime()
    {
        lastCastTime = Time.time;
    }

    public float GetDamage()
    {
        float value = spell.baseDamage;
        foreach (var upgrade in upgrades)
            value = upgrade.ModifyDamage(value);
        return value;
    }

    public float GetCooldown()
    {
        float value = spell.baseCooldown;
        foreach (var upgrade in upgrades)
            value = upgrade.ModifyCooldown(value);
        // Floor of 0.1 seconds: base 1 with QuickDraw, RapidStrike and AdaptiveStrike sums to 0.0
        // and is returned as 0.1.
        return Mathf.Max(0.1f, value);
    }

    public float GetRange(float baseRange)
    {
        float value = baseRange;
        foreach (var upgrade in upgrades)
            value = upgrade.ModifyRange(value);
        return value;
    }

    public float GetSpeed(float baseSpeed)
    {
        float value = baseSpeed;
        foreach (var upgrade in upgrades)
            value = upgrade.ModifySpeed(value);
        return value;
    }

    public float GetRemainingCooldown()
    {
        return Mathf.Max(0f, lastCastTime + GetCooldown() - Time.time);
    }

}
