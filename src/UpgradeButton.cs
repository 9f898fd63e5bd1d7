/*
 * Drives one upgrade-choice button. SetChoice fills the title and a before/after preview of the
 * stats and rebinds the click, and the click applies the upgrade through UpgradeManager's
 * PlayerSpells, logs the resulting stats and hides the panel. The preview applies only the offered
 * upgrade on top of the instance's current values, so nothing changes until the click.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeButton : MonoBehaviour
{
    public TMP_Text titleText;
    public TMP_Text descriptionText;

    private Button button;
    private UpgradeChoice choice;

    private void Awake()
    {
        // Needs a Button on the same GameObject; SetChoice uses it to rebind clicks.
        button = GetComponent<Button>();
    }

    public void SetChoice(UpgradeChoice newChoice)
    {
        choice = newChoice;

        // Reads through choice.spell.spell, so the instance must hold a Spell asset.
        titleText.text = choice.upgrade.upgradeName + " (" + choice.spell.spell.spellName + ")";

        // Compute current stats
        string desc = "";
        float damage = choice.spell.GetDamage();
        float newDamage = choice.upgrade.ModifyDamage(damage);

        float cooldown = choice.spell.GetCooldown();
        float newCooldown = choice.upgrade.ModifyCooldown(cooldown);

        // For example, an instance already holding ExtendedReach shows 3.0, and a FocusedAim offer
        // previews 3.0 -> 2.5.
        float range = choice.spell.GetRange(1f); // baseRange=1 for ratio
        float newRange = choice.upgrade.ModifyRange(range);

        float speed = 0f;
        float newSpeed = 0f;

        if (choice.spell.spell is ProjectileSpell projectileSpell)
        {
            // The preview starts from the spell's own speed with the earlier upgrades applied.
            speed = choice.spell.GetSpeed(projectileSpell.speed);
            newSpeed = choice.upgrade.ModifySpeed(speed);
            if (speed != newSpeed)
                desc += $"Speed: {speed} -> {newSpeed}\n";
        }

        // Only changed stats get a line; an offer that touches none of them leaves the description
        // empty.
        if (damage != newDamage) desc += $"Damage: {damage} -> {newDamage}\n";
        if (cooldown != newCooldown) desc += $"Cooldown: {cooldown:F1} -> {newCooldown:F1}\n";
        if (range != newRange) desc += $"Range: {range:F1} -> {newRange:F1}\n";

        descriptionText.text = desc;

        // Removing the old listener first keeps repeated SetChoice calls from stacking OnClick and
        // applying the upgrade several times per click.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(OnClick);
    }


    private void OnClick()
    {
        UpgradeManager.Instance.playerSpells.ApplyUpgrade(
            choice.spell,
            choice.upgrade
        );

        // Runs after ApplyUpgrade, so the logged values reflect whatever ApplyUpgrade changed.
        DebugUpgradeEffect(choice.spell, choice.upgrade);

        // Hide the panel after selecting an upgrade
        UpgradePanelController.Instance.Hide();
        Debug.Log("Applied " + choice.upgrade.upgradeName + " to " + choice.spell.spell.spellName);
    }
    public void DebugUpgradeEffect(SpellInstance instance, SpellUpgrade upgrade)
    {
        if (instance == null || upgrade == null || instance.spell == null)
        {
            Debug.LogWarning("Invalid inputs for DebugUpgradeEffect");
            return;
        }

        // Store base stats for comparison
        Spell baseSpell = instance.spell;
        // The before values are the asset's base stats, so the log shows the total effect of all
        // upgrades, not just this one.
        float baseDamage = baseSpell.baseDamage;
        float baseCooldown = baseSpell.baseCooldown;

        float baseRange = 1f; // placeholder if you don't know base range
        if (baseSpell is ProjectileSpell) baseRange = 10f; // example
        else if (baseSpell is RaySpell rs) baseRange = rs.length;

        float baseSpeed = 0f;
        if (baseSpell is ProjectileSpell projectileSpell) baseSpeed = projectileSpell.speed;

        // Compute new stats
        float newDamage = instance.GetDamage();
        float newCooldown = instance.GetCooldown();
        float newRange = instance.GetRange(baseRange);
        float newSpeed = instance.GetSpeed(baseSpeed);

        // Log to console
        Debug.Log($"=== Upgrade '{upgrade.upgradeName}' Applied to Spell '{baseSpell.spellName}' ===");
        Debug.Log($"Damage: {baseDamage} -> {newDamage}");
        Debug.Log($"Cooldown: {baseCooldown} -> {newCooldown}");
        Debug.Log($"Range: {baseRange} -> {newRange}");
        if (baseSpell is ProjectileSpell)
            Debug.Log($"Speed: {baseSpeed} -> {newSpeed}");
        Debug.Log($"====================================");
    }

}
