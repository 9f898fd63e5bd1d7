/*
 * Checks the spells: unlocking by mask and casting by slot, the reach of each shape, projectile
 * flight, how upgrades combine, and the upgrade choice after a clear. Hits places a still enemy,
 * casts from the player and removes the enemy again, so the shape checks use one enemy at a time.
 * SpellInstance objects built by Instance let the upgrade maths be checked without loading a
 * level.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class SpellTests
{
    static SpellInstance Instance(Spell spell, params SpellUpgrade[] upgrades)
    {
        var instance = new SpellInstance { spell = spell };
        instance.upgrades.AddRange(upgrades);
        return instance;
    }

    static T Upgrade<T>() where T : SpellUpgrade => ScriptableObject.CreateInstance<T>();

    /// <summary>Casts from the player, who faces up the room from (0, 0, -6); true where the enemy was hurt.</summary>
    static bool Hits(Spell spell, Vector3 enemyAt, params SpellUpgrade[] upgrades)
    {
        var enemy = Game.Enemy(enemyAt);
        spell.Cast(Game.Player.transform, Instance(spell, upgrades));
        bool hurt = enemy.CurrentHealth < enemy.MaxHealth;
        Object.Destroy(enemy.gameObject);
        // Destroying the enemy and running a frame clears it before the next call places another.
        Game.Run("wait 0.02");
        return hurt;
    }

    [Fact]
    public void AMaskUnlocksItsSpellAndEachSlotCastsOnlyWhenUnlockedAndCool()
    {
        Game.Level();
        Game.RemoveEnemies();
        var mask = Game.One<SpellPickup>();
        var slot = Game.Player.GetComponent<PlayerSpells>().GetSpellInstance(mask.Get<Spell>("spellToUnlock"));
        var enemy = Game.Enemy(new Vector3(0, 0, -3));
        Game.Run("spell 2", "wait 0.3");
        // Before the mask is picked up slot 2 is locked, so the enemy 3 units ahead keeps its 30
        // health.
        Assert.Equal(30f, enemy.CurrentHealth);
        Game.PickUp(mask);
        Assert.True(slot.unlockedRuntime);
        // Unity's == reports a destroyed object as null, so this shows the pickup removed itself.
        Assert.True(mask == null);
        Object.Destroy(enemy.gameObject);
        Game.UnlockAll();
        Game.Run("wait 0.5");
        enemy = Game.Enemy(new Vector3(0, 0, -3));
        // Damage from slots 1 to 4 against an enemy at 30 health; slot 3, for example, leaves it
        // at 10.
        var damage = new[] { 15f, 12f, 20f, 15f };
        for (int i = 0; i < 4; i++)
        {
            Game.Run($"spell {i + 1}", "wait 0.3");
            Assert.Equal(30f - damage[i], enemy.CurrentHealth);
            enemy.Heal(100);
        }
        Game.Run("spell 1", "wait 0.1");
        // Slot 1 was last cast just under a second earlier, so it is still cooling down and the
        // enemy is untouched.
        Assert.Equal(30f, enemy.CurrentHealth);
    }

    [Fact]
    public void SpellShapesKeepToTheirRadiusHalfAngleAndLength()
    {
        Game.Level();
        Game.RemoveEnemies();
        // With the player at (0, 0, -6), the nova reaches 4.4 units but not 5.6, unless
        // ExtendedReach is added.
        Assert.True(Hits(Scenes.Nova, new Vector3(-4.4f, 0, -6)));
        Assert.False(Hits(Scenes.Nova, new Vector3(-5.6f, 0, -6)));
        Assert.True(Hits(Scenes.Nova, new Vector3(-5.6f, 0, -6), Upgrade<ExtendedReach>()));
        float Rad(float degrees) => degrees * Mathf.Deg2Rad;
        // An enemy 4 units ahead at 20° off the facing is inside the frost cone and one at 25° is
        // not, so the half-angle lies between these two angles.
        Assert.True(Hits(Scenes.Frost, new Vector3(4 * Mathf.Sin(Rad(20)), 0, -6 + 4 * System.MathF.Cos(Rad(20)))));
        Assert.False(Hits(Scenes.Frost, new Vector3(4 * Mathf.Sin(Rad(25)), 0, -6 + 4 * System.MathF.Cos(Rad(25)))));
        // Measured from the player's position, the lightning hits at 9 units and misses at 15 and
        // 12.5; ExtendedReach brings 12.5 into reach.
        Assert.True(Hits(Scenes.Lightning, new Vector3(0, 0, 3)));
        Assert.False(Hits(Scenes.Lightning, new Vector3(0, 0, 9)));
        Assert.False(Hits(Scenes.Lightning, new Vector3(0, 0, 6.5f)));
        Assert.True(Hits(Scenes.Lightning, new Vector3(0, 0, 6.5f), Upgrade<ExtendedReach>()));
    }

    [Fact]
    public void AProjectileFliesForwardAtItsUpgradedSpeedCarryingItsDamage()
    {
        Game.Level();
        Game.RemoveEnemies();
        Scenes.Bolt.Cast(Game.Player.transform, Instance(Scenes.Bolt, Upgrade<AdaptiveStrike>()));
        var projectile = Assert.Single(Game.All<Projectile>());
        Assert.Equal(17f, projectile.damage);
        Game.Run("wait 0.5");
        // At the upgraded speed of 11, half a second moves the projectile from z = -6 to -0.5.
        Assert.Equal(-6f + 0.5f * 11f, projectile.transform.position.z, 1);
    }

    [Fact]
    public void UpgradesStackInOrderAndTheCooldownNeverDropsBelowATenth()
    {
        var instance = Instance(Scenes.Nova, Upgrade<AdaptiveStrike>(), Upgrade<PiercingShot>(), Upgrade<RecklessPower>());
        Assert.Equal(15f + 2f + 2f + 4f, instance.GetDamage());
        // The cooldown works out as 2 - 0.3 - 0.2 + 0.8 = 2.3 s. The range and speed checks start
        // from the base values passed in.
        Assert.Equal(2f - 0.3f - 0.2f + 0.8f, instance.GetCooldown(), 4);
        Assert.Equal(5f + 0.5f - 0.5f, instance.GetRange(5f), 4);
        Assert.Equal(10f + 1f, instance.GetSpeed(10f), 4);
        for (int i = 0; i < 6; i++) instance.upgrades.Add(Upgrade<RapidStrike>());
        Assert.Equal(0.1f, instance.GetCooldown(), 4);
        // CanCast needs both unlockedRuntime and an elapsed cooldown. It is false while locked and
        // true once unlocked, then false right after SetCastTime and true again once 0.12 s has
        // passed the 0.1 s cooldown.
        Assert.False(instance.CanCast());
        instance.unlockedRuntime = true;
        Assert.True(instance.CanCast());
        instance.SetCastTime();
        Assert.False(instance.CanCast());
        PlayerLoop.Run(0.12f);
        Assert.True(instance.CanCast());
    }

    [Fact]
    public void AfterAClearThreeDifferentUpgradesShowAndAClickAppliesOne()
    {
        Game.Level();
        Game.PickUp(Game.One<SpellPickup>());
        Game.KillAll();
        var buttons = Game.All<UpgradeButton>();
        var choices = buttons.Select(b => b.Get<UpgradeChoice>("choice")).ToArray();
        Assert.Equal(3, choices.Select(c => c.upgrade).Distinct().Count());
        for (int i = 0; i < 3; i++)
        {
            Assert.True(choices[i].spell.unlockedRuntime);
            Assert.Equal($"{choices[i].upgrade.upgradeName} ({choices[i].spell.spell.spellName})", buttons[i].titleText.text);
            Assert.Contains(" -> ", buttons[i].descriptionText.text);
        }
        var chosen = Game.All<UpgradeButton>().First(b => b.name == "Upgrade1").Get<UpgradeChoice>("choice");
        float damage = chosen.spell.GetDamage();
        Game.Run("click Upgrade1");
        Assert.Null(GameObject.Find("UpgradePanel"));
        Assert.Equal(new[] { chosen.upgrade }, chosen.spell.upgrades);
        Assert.Equal(chosen.upgrade.ModifyDamage(damage), chosen.spell.GetDamage());
        // A pool of two upgrades, one listed three times, offers both and returns.
        var manager = Game.One<UpgradeManager>();
        manager.allUpgrades = new() { Scenes.Upgrades[0], Scenes.Upgrades[0], Scenes.Upgrades[0], Scenes.Upgrades[1] };
        // Wait returns false after 5 s, so the assertion fails if ShowUpgradeChoices does not
        // finish with only two distinct upgrades to offer.
        Assert.True(Task.Run(manager.ShowUpgradeChoices).Wait(5000));
        Assert.Equal(Scenes.Upgrades.Take(2).ToHashSet(), buttons.Take(2).Select(b => b.Get<UpgradeChoice>("choice").upgrade).ToHashSet());
    }
}
