using UnityEngine;

/// <summary>
/// The player's four spell slots. Each run starts with every slot locked and without upgrades.
/// </summary>
public class PlayerSpells : MonoBehaviour
{
    public SpellInstance FirstSpell;
    public SpellInstance SecondSpell;
    public SpellInstance ThirdSpell;
    public SpellInstance FourthSpell;

    SpellInstance[] Slots => new[] { FirstSpell, SecondSpell, ThirdSpell, FourthSpell };

    void Awake()
    {
        foreach (SpellInstance slot in Slots)
        {
            slot.Initialize();
        }
    }

    /// <summary>
    /// The slot that holds this Spell asset, or null.
    /// </summary>
    public SpellInstance GetSpellInstance(Spell spell)
    {
        foreach (SpellInstance slot in Slots)
        {
            if (slot.spell == spell)
            {
                return slot;
            }
        }
        return null;
    }

    public void ApplyUpgrade(SpellInstance instance, SpellUpgrade upgrade)
    {
        instance.upgrades.Add(upgrade);
    }

    /// <summary>
    /// Zero-based, as the HUD counts its slots; null past the fourth.
    /// </summary>
    public SpellInstance GetSpellInSlot(int slot)
    {
        return slot >= 0 && slot < Slots.Length ? Slots[slot] : null;
    }

    /// <summary>
    /// Casts from the player only when the slot's spell is unlocked and off cooldown.
    /// </summary>
    public void CastSpell(int slot)
    {
        SpellInstance instance = GetSpellInSlot(slot);
        if (instance == null || !instance.CanCast()) { return; }

        instance.spell.Cast(transform, instance);
        instance.SetCastTime();
    }

    void OnDrawGizmosSelected()
    {
        foreach (SpellInstance slot in Slots)
        {
            if (slot.spell != null)
            {
                slot.spell.DrawGizmos(transform, slot);
            }
        }
    }
}
