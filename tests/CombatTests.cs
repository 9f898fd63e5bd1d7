using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class CombatTests
{
    static bool AtAPoint(EnemyHealth e) =>
        Game.One<EnemySpawning>().GetAvailableSpawnpoints().Any(p => p.gameObject.activeInHierarchy && p.position == e.transform.position);

    [Fact]
    public void EnteringARoomSpawnsEnemiesHeldOneSecondAtActiveSpawnPoints()
    {
        Game.Level(5);
        var enemies = Game.All<EnemyHealth>();
        Assert.Equal(3, enemies.Length);
        Assert.All(enemies, e => Assert.True(AtAPoint(e)));
        Assert.Equal(3, Game.All<ParticleSystem>().Count(p => p.name == "SpawnEffect(Clone)"));
        Game.Run("wait 0.9");
        Assert.All(enemies, e => Assert.True(AtAPoint(e)));
        Game.Run("wait 0.3");
        Assert.Contains(enemies, e => !AtAPoint(e));
    }

    [Fact]
    public void SpawnCountsStayWithinMinAndMaxAndAboutOneInFiveIsRanged()
    {
        Game.Level();
        Game.RemoveEnemies();
        int counted = 0;
        Action<int> count = n => counted += n;
        EventManager.GameplayEvents.OnSetEnemyCount += count;
        for (int i = 0; i < 40; i++) EventManager.GameplayEvents.OnRoomEntered(new Room());
        EventManager.GameplayEvents.OnSetEnemyCount -= count;
        var enemies = Game.All<EnemyAI>();
        Assert.Equal(counted, enemies.Length);
        Assert.InRange(counted, 80, 120);
        Assert.InRange(enemies.Count(e => e.Get<EnemyAI.EnemyType>("enemyType") == EnemyAI.EnemyType.Range) / (float)counted, 0.1f, 0.3f);
    }

    [Fact]
    public void EachUnclearedRoomPlacesOneMaskAndNoMaskTwice()
    {
        Game.Level(2);
        var first = Assert.Single(Game.All<SpellPickup>());
        var point = Game.Rooms[0].segment.transform.Find("PickupPoint");
        Assert.Equal(point.position.x, first.transform.position.x, 3);
        EventManager.GameplayEvents.OnRoomEntered(new Room { isCleared = true });
        Assert.Single(Game.All<SpellPickup>());
        // Each new room places its mask at its own pickup point, never at one of a room left behind.
        var placed = Game.All<SpellPickup>().ToList();
        for (int i = 0; i < 3; i++)
        {
            EventManager.GameplayEvents.OnDoorEntered(Game.Doors[i == 0 ? 0 : 2]);
            var mask = Assert.Single(Game.All<SpellPickup>().Except(placed));
            placed.Add(mask);
            var at = Game.Rooms.Last().segment.transform.Find("PickupPoint").position - mask.transform.position;
            Assert.Equal(0f, new Vector3(at.x, 0, at.z).magnitude, 3);
        }
        for (int i = 0; i < 2; i++) EventManager.GameplayEvents.OnRoomEntered(new Room());
        var masks = Game.All<SpellPickup>().Select(p => p.Get<Spell>("spellToUnlock")).ToArray();
        Assert.Equal(4, masks.Length);
        Assert.Equal(4, masks.Distinct().Count());
    }

    [Fact]
    public void PlayerMovesTurnsTowardTheMouseAndDashes()
    {
        Game.Level();
        var player = Game.Player.transform;
        var output = Game.Run("move 1 0", "dash", "move 0 0", "wait 0.3");
        Assert.Contains("plays one-shot Dash", output);
        Assert.Equal(5f, player.position.x, 3);
        Game.Run("move 0 1", "wait 1", "move 0 0", "wait 0.1");
        Assert.Equal(-1f, player.position.z, 3);
        Game.Run("aim 1920 540", "wait 0.5");
        var ray = Camera.main.ScreenPointToRay(new Vector2(1920, 540));
        new Plane(Vector3.up, player.position).Raycast(ray, out float distance);
        var toMouse = ray.GetPoint(distance) - player.position;
        Assert.True(Vector3.Angle(player.forward, toMouse) < 1f);
    }

    [Fact]
    public void DashWaitsForItsCooldownAndStopsShortOfWalls()
    {
        Game.Level();
        var player = Game.Player.transform;
        Game.Run("move 0 -1", "dash", "move 0 0", "wait 0.3");
        Assert.Equal((0f, -9.2f), (player.position.y, MathF.Round(player.position.z, 3)));
        Assert.DoesNotContain("Dash", Game.Run("dash", "wait 0.8"));
        Assert.Contains("one-shot Dash", Game.Run("dash"));
        // Switched off mid-dash and on again, the player moves at once.
        var movement = Game.Player.GetComponent<PlayerMovement>();
        player.position = new Vector3(0, 0, -6);
        Game.Run("wait 1.1", "dash", "wait 0.05");
        movement.enabled = false;
        movement.enabled = true;
        Game.Run("move 1 0", "wait 0.5");
        Assert.Equal(2.5f, player.position.x, 1);
    }

    [Fact]
    public void ASwingHurtsEnemiesInFrontWithItsSwooshAndWaitsOutItsCooldown()
    {
        Game.Level();
        Game.RemoveEnemies();
        var front = Game.Enemy(new Vector3(0, 0, -4.5f));
        var behind = Game.Enemy(new Vector3(0, 0, -7.5f));
        var output = Game.Run("attack", "wait 0.3");
        Assert.Equal(15f, front.CurrentHealth);
        Assert.Equal(30f, behind.CurrentHealth);
        Assert.Contains("plays one-shot Swoosh", output);
        Game.Run("attack", "wait 0.3");
        Assert.Equal(15f, front.CurrentHealth);
        Game.Run("attack", "wait 0.3");
        Assert.True(front == null);
    }

    [Fact]
    public void ABulletLeavesTheMuzzleAndHurtsTheFirstEnemyItMeets()
    {
        Game.Level();
        Game.RemoveEnemies();
        var first = Game.Enemy(new Vector3(0, 0, 0));
        var second = Game.Enemy(new Vector3(0, 0, 3));
        Game.Run("shoot");
        var bullet = Assert.Single(Game.All<PlayerBullet>());
        Assert.Equal(GameObject.Find("Muzzle").transform.position, bullet.transform.position);
        Game.Run("wait 0.5");
        Assert.Equal(20f, first.CurrentHealth);
        Assert.Equal(30f, second.CurrentHealth);
        Assert.Empty(Game.All<PlayerBullet>());
    }

    [Fact]
    public void EnemiesChaseThenMeleeHitsThroughTheAnimationEventAndRangedFireFromEachPoint()
    {
        Game.Level();
        Game.RemoveEnemies();
        var melee = Game.Enemy(new Vector3(0, 0, 2), still: false);
        Game.Run("wait 1");
        Assert.InRange(melee.transform.position.z, -2f, -1f);
        Game.Run("wait 1.5");
        Assert.InRange(Vector3.Distance(melee.transform.position, Game.Player.transform.position), 1.9f, 2f);
        Assert.Equal(90f, Game.Health.CurrentHealth);
        Object.Destroy(melee.gameObject);
        var ranged = Game.Enemy(new Vector3(0, 0, 0), ranged: true);
        Game.Run("wait 0.04");
        var bullets = Game.All<EnemyBullet>();
        Assert.Equal(2, bullets.Length);
        Assert.Equal(0f, bullets.Sum(b => b.transform.position.x), 3);
        Assert.All(bullets, b => Assert.Equal(0.5f, Math.Abs(b.transform.position.x), 3));
        Game.Run("wait 0.5");
        Assert.Equal(70f, Game.Health.CurrentHealth);
    }

    [Fact]
    public void EnemiesAttackOnlyInRangeWithLineOfSight()
    {
        Game.Level();
        Game.RemoveEnemies();
        var wall = new GameObject("Wall") { layer = Scenes.Walls };
        wall.transform.position = new Vector3(0, 0, -3);
        var box = wall.AddComponent<BoxCollider>();
        box.size = new Vector3(4, 2, 0.5f);
        Game.Enemy(new Vector3(0, 0, 0), ranged: true);
        Game.Enemy(new Vector3(8.5f, 0, -6), ranged: true);
        Game.Run("wait 0.5");
        Assert.Empty(Game.All<EnemyBullet>());
        box.enabled = false;
        Game.Run("wait 0.04");
        Assert.Equal(2, Game.All<EnemyBullet>().Length);
    }

    [Fact]
    public void AnEnemyBulletFliesPastOtherEnemiesAndStopsAtWalls()
    {
        Game.Level();
        Game.RemoveEnemies();
        Game.Player.transform.position = new Vector3(-8, 0, -6);
        Game.Enemy(new Vector3(0, 0, 6), ranged: true).transform.rotation = Quaternion.Euler(0, 180, 0);
        Game.Enemy(new Vector3(0.5f, 0, 3));
        Game.One<EnemyAI>().Invoke("Shoot", 0);
        Game.Run("wait 0.3");
        var bullets = Game.All<EnemyBullet>();
        Assert.All(bullets, b => Assert.True(b.transform.position.z < 2f));
        Game.Run("wait 1");
        Assert.All(bullets, b => Assert.InRange(b.transform.position.z, -10f, -9.3f));
    }

    [Fact]
    public void EnemyHealthFillsItsBarFacesTheCameraAndDeathCountsTheKill()
    {
        Game.Level();
        Game.RemoveEnemies();
        var enemy = Game.Enemy(new Vector3(5, 0, 5));
        int kills = 0;
        Action kill = () => kills++;
        EventManager.GameplayEvents.OnEnemyKilled += kill;
        var hit = Game.Output(() => enemy.TakeDamage(12));
        Assert.Contains("one-shot EnemyHit", hit);
        var bar = enemy.transform.Find("HealthBar");
        Assert.Equal(0.6f, bar.Find("Fill").GetComponent<Image>().fillAmount, 4);
        Game.Run("wait 0.1");
        Assert.Equal(0f, Quaternion.Angle(bar.rotation, Camera.main.transform.rotation), 1);
        var death = Game.Output(() => enemy.TakeDamage(100));
        // A second hit before Destroy takes effect does nothing.
        var again = Game.Output(() => enemy.TakeDamage(10));
        EventManager.GameplayEvents.OnEnemyKilled -= kill;
        Assert.Contains("one-shot EnemyDeath", death);
        Assert.DoesNotContain("one-shot", again);
        Assert.Equal(1, kills);
        Game.Run("wait 0.02");
        Assert.True(enemy == null);
    }

    [Fact]
    public void NonPositiveDamageAndHealingAreIgnored()
    {
        Game.Level();
        var enemy = Game.Enemy(new Vector3(5, 0, 5));
        foreach (IHealth health in new IHealth[] { Game.Health, enemy })
        {
            health.TakeDamage(20);
            health.TakeDamage(-10);
            health.Heal(0);
            health.Heal(-5);
            Assert.Equal(health.MaxHealth - 20, health.CurrentHealth);
            health.Heal(1000);
            Assert.Equal(health.MaxHealth, health.CurrentHealth);
        }
    }

    [Fact]
    public void PlayerDamageSoundsAndFillsTheBarAndDeathShowsTheDeathMenu()
    {
        Game.Level();
        var bar = GameObject.Find("PlayerHPBar").GetComponent<Image>();
        var output = Game.Output(() => Game.Health.TakeDamage(30));
        Assert.Contains("one-shot PlayerHurt", output);
        Assert.Equal(0.7f, bar.fillAmount, 4);
        Game.Health.Heal(10);
        Assert.Equal(0.8f, bar.fillAmount, 4);
        Game.Health.TakeDamage(80);
        Assert.Equal(0f, bar.fillAmount);
        Assert.NotNull(GameObject.Find("DeathMenu"));
        Game.Run("wait 0.02");
        Assert.Null(Game.Player);
    }
}
