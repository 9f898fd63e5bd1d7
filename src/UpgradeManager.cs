using System.Collections.Generic;
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    public static UpgradeManager Instance;

    [Header("All Upgrades")]
    public List<SpellUpgrade> allUpgrades;

    [Header("Player Spells")]
    public PlayerSpells playerSpells;  // Reference to your PlayerSpells component

    void Awake()
    {
        // Keeps the first instance; later duplicates destroy their whole GameObject.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    public void ShowUpgradeChoices()
	{
	    if (playerSpells == null)
	    {
	        Debug.LogError("PlayerSpells reference missing in UpgradeManager!");
	        return;
	    }

	    // Gather unlocked spells directly from PlayerSpells
	    List<SpellInstance> unlockedSpells = new List<SpellInstance>();
	    // Each of the four slots must be non-null or this throws.
	    if (playerSpells.FirstSpell.unlockedRuntime) unlockedSpells.Add(playerSpells.FirstSpell);
	    if (playerSpells.SecondSpell.unlockedRuntime) unlockedSpells.Add(playerSpells.SecondSpell);
	    if (playerSpells.ThirdSpell.unlockedRuntime) unlockedSpells.Add(playerSpells.ThirdSpell);
	    if (playerSpells.FourthSpell.unlockedRuntime) unlockedSpells.Add(playerSpells.FourthSpell);

	    if (unlockedSpells.Count == 0)
	    {
	        Debug.LogWarning("No unlocked spells to upgrade!");
	        return;
	    }

	    // Pick 3 random upgrades from the global pool
	    List<SpellUpgrade> chosenUpgrades = new List<SpellUpgrade>();
	    // Draws distinct upgrades until three are chosen or the pool runs out; duplicates in
	    // allUpgrades count as one entry.
	    while (chosenUpgrades.Count < 3 && chosenUpgrades.Count < new HashSet<SpellUpgrade>(allUpgrades).Count)
	    {
	        var randUpgrade = allUpgrades[Random.Range(0, allUpgrades.Count)];
	        if (!chosenUpgrades.Contains(randUpgrade))
	            chosenUpgrades.Add(randUpgrade);
	    }

	    // Build choices with random spells from unlocked spells
	    List<UpgradeChoice> choices = new List<UpgradeChoice>();
	    foreach (var upgrade in chosenUpgrades)
	    {
	        // Spells are picked independently per upgrade, so one spell can receive several
	        // offers.
	        var randomSpell = unlockedSpells[Random.Range(0, unlockedSpells.Count)];
	        choices.Add(new UpgradeChoice
	        {
	            upgrade = upgrade,
	            spell = randomSpell
	        });
	    }

	    // Show UI panel
	    UpgradePanelController.Instance.Show(choices);
	}

}
