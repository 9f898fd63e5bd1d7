/*
 * Builds both scenes in code for the simulated host. Register hands SceneManager a builder for
 * index 0 (the main menu) and index 1 (the level). Each builder creates GameObjects, adds the
 * game's components and fills their serialized fields through Set, by field name. Shared assets
 * are static fields made once, so the spells, upgrades and mixer keep their state across loads
 * while every scene object is rebuilt. Level renews Mouse before the player binds to it, and
 * builds the player before the upgrade manager that takes its PlayerSpells. Object names given
 * here are the ones the click and slider commands and State use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UIElements;
using TMPro;
using Button = UnityEngine.UI.Button;

/// <summary>
/// The host's part: builds scene 0 (main menu) and scene 1 (level) from the game's classes, setting their
/// serialized fields as Unity's scene loading would. Assets (spells, upgrades, the mixer) outlive the scenes.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are layer indices: walls and door frames go on 6, door panels on 8. Masks are built as
    /// 1 &lt;&lt; layer, so 64 for walls and 256 for panels.
    /// </summary>
    public const int Walls = 6, DoorPanels = 8;

    /// <summary>The mixer's exposed volumes.</summary>
    public static readonly string[] Volumes = { "MasterVolume", "MusicVolume", "AmbienceVolume", "SFXVolume" };
    /// <summary>
    /// Static initializers run in textual order, so Volumes must stay above Mixer, which takes its
    /// exposed names from it.
    /// </summary>
    public static readonly AudioMixer Mixer = new(Volumes);
    /// <summary>
    /// Each line sets damage and cooldown, for example Fire Nova deals 15 damage on a 2 second
    /// cooldown. The player's four slots receive these spells in this order.
    /// </summary>
    public static readonly AOESpell Nova = Spell<AOESpell>("Fire Nova", 15f, 2f);
    public static readonly ConeSpell Frost = Spell<ConeSpell>("Frost Cone", 12f, 1.5f);
    public static readonly RaySpell Lightning = Spell<RaySpell>("Lightning Ray", 20f, 2f);
    public static readonly ProjectileSpell Bolt = Spell<ProjectileSpell>("Arcane Bolt", 15f, 1f);
    /// <summary>
    /// Twelve upgrades, one asset per type. Each level load hands UpgradeManager a copy of this
    /// list.
    /// </summary>
    public static readonly List<SpellUpgrade> Upgrades = new()
    {
        Upgrade<AdaptiveStrike>("Adaptive Strike"), Upgrade<EnergeticBurst>("Energetic Burst"),
        Upgrade<ExplosiveForce>("Explosive Force"), Upgrade<ExtendedReach>("Extended Reach"),
        Upgrade<FocusedAim>("Focused Aim"), Upgrade<HeavyProjectile>("Heavy Projectile"),
        Upgrade<OverchargedBlast>("Overcharged Blast"), Upgrade<PiercingShot>("Piercing Shot"),
        Upgrade<QuickDraw>("Quick Draw"), Upgrade<RapidStrike>("Rapid Strike"),
        Upgrade<RecklessPower>("Reckless Power"), Upgrade<SwiftImpact>("Swift Impact"),
    };

    /// <summary>The mouse position that PlayerMovement reads, fed by the `aim` command.</summary>
    public static InputAction Mouse { get; private set; } = new();

    public static void Register()
    {
        SceneManager.Register(0, MainMenu);
        SceneManager.Register(1, Level);
    }

    static T Spell<T>(string name, float damage, float cooldown) where T : Spell
    {
        var spell = ScriptableObject.CreateInstance<T>();
        spell.name = spell.spellName = name;
        spell.baseDamage = damage;
        spell.baseCooldown = cooldown;
        return spell;
    }

    static SpellUpgrade Upgrade<T>(string name) where T : SpellUpgrade
    {
        var upgrade = ScriptableObject.CreateInstance<T>();
        upgrade.name = upgrade.upgradeName = name;
        return upgrade;
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps local values, so at is relative to parent, or
    /// a world position when parent is null. The active flag is set last.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, Vector3 at = default, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = at;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each call makes its own GameObject, so Add&lt;Button&gt;("Play", ...) gives an object named
    /// Play, the name `click Play` looks up.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, Vector3 at = default) where T : Component =>
        Make(name, parent, at).AddComponent<T>();

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Always a trigger, so these spheres never block movement.
    /// </summary>
    static SphereCollider Sphere(GameObject go, float radius, Vector3 center = default)
    {
        var sphere = go.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.center = center;
        sphere.isTrigger = true;
        return sphere;
    }

    /// <summary>
    /// The box is centred one unit up, so a wall of height 2 spans y 0 to 2. The Walls layer puts
    /// it inside the dash and enemy obstacle masks.
    /// </summary>
    static GameObject Wall(string name, Transform parent, Vector3 at, Vector3 size)
    {
        var wall = Make(name, parent, at);
        wall.layer = Walls;
        Box(wall, new Vector3(0, 1, 0), size);
        return wall;
    }

    /// <summary>
    /// Only a source with a clip plays on awake. The SFX source starts with no clip.
    /// </summary>
    static AudioSource Source(string name, Transform parent, AudioClip clip)
    {
        var source = Add<AudioSource>(name, parent);
        source.clip = clip;
        source.playOnAwake = clip != null;
        return source;
    }

    static void MainMenu()
    {
        var menu = Make("MainMenu");
        // Set returns the component, so calls chain. Each string must equal a serialized field
        // name of that component.
        menu.AddComponent<AudioSettings>().Set("mixer", Mixer);
        var main = Make("MainPanel");
        var options = Make("OptionsPanel");
        var credits = Make("CreditsPanel");
        // The Play, Options, Credits and Exit buttons sit on the main panel. The back buttons and
        // the Master, Music, Ambience and SFX sliders sit on their own panels.
        menu.AddComponent<MainMenuManager>()
            .Set("mainMenuPanel", main).Set("optionsPanel", options).Set("creditsPanel", credits)
            .Set("playBtn", Add<Button>("Play", main.transform)).Set("optionsBtn", Add<Button>("Options", main.transform))
            .Set("creditsBtn", Add<Button>("Credits", main.transform)).Set("exitBtn", Add<Button>("Exit", main.transform))
            .Set("returnToMainMenuFromOptionsBtn", Add<Button>("OptionsBack", options.transform))
            .Set("returnToMainMenuFromCreditsBtn", Add<Button>("CreditsBack", credits.transform))
            .Set("masterVolumeSlider", Add<Slider>("Master", options.transform))
            .Set("musicVolumeSlider", Add<Slider>("Music", options.transform))
            .Set("ambienceVolumeSlider", Add<Slider>("Ambience", options.transform))
            .Set("sfxVolumeSlider", Add<Slider>("SFX", options.transform));
    }

    static void Level()
    {
        // A new action for each level load. It must exist before Player binds mousePositionAction
        // to it.
        Mouse = new InputAction();
        // At 25 units up and pitched 90 degrees about X, the camera looks straight down on the
        // room.
        var camera = Make("Main Camera", null, new Vector3(0, 25, 0));
        camera.tag = "MainCamera";
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.AddComponent<Camera>();

        var deathMenu = DeathMenu();
        var fade = Add<Image>("Fade");
        // Alpha 0 keeps the fade image fully transparent. EnterDoor receives it as fadePanel.
        fade.color = new Color(0, 0, 0, 0);
        var player = Player(deathMenu, fade);

        var shell = Make("RoomShell");
        // Two values each of side and half give four WallZ and four WallX pieces. The WallZ at x =
        // 6 with width 8 covers x 2 to 10, and its twin at x = -6 covers -10 to -2. That leaves a
        // gap from x -2 to 2 for a door 4 wide. WallX does the same along z.
        foreach (float side in new[] { -1f, 1f })
            foreach (float half in new[] { -1f, 1f })
            {
                Wall("WallZ", shell.transform, new Vector3(half * 6, 0, side * 10), new Vector3(8, 2, 1));
                Wall("WallX", shell.transform, new Vector3(side * 10, 0, half * 6), new Vector3(1, 2, 8));
            }

        // Each segment adds three enemy points and one pickup point, so the spawners get nine and
        // three across all segments.
        var enemyPoints = new List<GameObject>();
        var pickupPoints = new List<GameObject>();
        // The segments start inactive, and each carries its own obstacle walls inside the shared
        // shell.
        var segments = new[]
        {
            Segment("SegmentA", enemyPoints, pickupPoints, ("Pillar", new Vector3(4, 0, 4), new Vector3(2, 2, 2))),
            Segment("SegmentB", enemyPoints, pickupPoints, ("Bar", new Vector3(-4, 0, 0), new Vector3(1, 2, 8))),
            Segment("SegmentC", enemyPoints, pickupPoints, ("PillarLeft", new Vector3(-4, 0, 4), new Vector3(2, 2, 2)),
                ("PillarRight", new Vector3(4, 0, -3), new Vector3(2, 2, 2))),
        };

        // The doors are listed in DoorPosition order: Up, Down, Left, Right. Each exit lies 7.5
        // units from the centre on the far side. For example, DoorUp at z = 10 leads to (0, 0,
        // -7.5), just inside the down wall.
        var doors = new List<Door>
        {
            MakeDoor("DoorUp", new Vector3(0, 0, 10), 0, new Vector3(0, 0, -7.5f)),
            MakeDoor("DoorDown", new Vector3(0, 0, -10), 180, new Vector3(0, 0, 7.5f)),
            MakeDoor("DoorLeft", new Vector3(-10, 0, 0), -90, new Vector3(7.5f, 0, 0)),
            MakeDoor("DoorRight", new Vector3(10, 0, 0), 90, new Vector3(-7.5f, 0, 0)),
        };
        // i ^ 1 pairs 0 with 1 and 2 with 3, so Up and Down are each other's opposite, and so are
        // Left and Right. This depends on the list order above.
        for (int i = 0; i < 4; i++) doors[i].oppositeDoor = doors[i ^ 1];
        Make("LevelGeneration").AddComponent<LevelGeneration>().Set("screens", segments).Set("doors", doors);

        var enemyBullet = Make("EnemyBullet");
        enemyBullet.AddComponent<Rigidbody>();
        Sphere(enemyBullet, 0.2f);
        enemyBullet.AddComponent<EnemyBullet>()
            .Set("hitParticle", Add<ParticleSystem>("HitParticle", enemyBullet.transform))
            .Set("trailParticle", Add<ParticleSystem>("TrailParticle", enemyBullet.transform));
        // The object itself, not the ToPrefab result, is handed to the ranged enemy below as its
        // projectile.
        enemyBullet.ToPrefab();
        var spawnEffect = Make("SpawnEffect");
        spawnEffect.AddComponent<ParticleSystem>();
        // The spawn count is bounded by 2 and 4. The spawn points are the nine collected from
        // every segment.
        Make("EnemySpawning").AddComponent<EnemySpawning>()
            .Set("enemyPrefabsMelee", new[] { Enemy("MeleeEnemy", null) })
            .Set("enemyPrefabsRanged", new[] { Enemy("RangedEnemy", enemyBullet) })
            .Set("spawnPoints", enemyPoints.ToArray()).Set("spawnCountMin", 2).Set("spawnCountMax", 4)
            .Set("VFX", spawnEffect.ToPrefab());

        var projectile = Make("ArcaneBolt");
        projectile.AddComponent<Rigidbody>();
        Sphere(projectile, 0.3f);
        // Bolt is a shared asset, so each level load points it at that load's projectile.
        Bolt.projectilePrefab = projectile.AddComponent<Projectile>();
        projectile.ToPrefab();
        var masks = new List<GameObject>();
        // One pickup per spell, each with a trigger box and the spell it unlocks.
        foreach (var spell in new Spell[] { Nova, Frost, Lightning, Bolt })
        {
            var mask = Make("Mask " + spell.spellName);
            Box(mask, new Vector3(0, 0.5f, 0), Vector3.one, true);
            mask.AddComponent<SpellPickup>().Set("spellToUnlock", spell).Set("rotationValues", new Vector3(0, 90, 0));
            masks.Add(mask.ToPrefab());
        }
        Make("SpawnPickups").AddComponent<SpawnPickups>().Set("masks", masks).Set("spawnPoints", pickupPoints);
        Make("CheckCleared").AddComponent<CheckCleared>().Set("doorOpenSFX", new AudioClip("DoorOpen"));

        var audio = Make("AudioManager");
        audio.AddComponent<AudioManager>()
            .Set("s_Music", Source("Music", audio.transform, new AudioClip("MusicTrack")))
            .Set("s_SFX", Source("SFX", audio.transform, null))
            .Set("s_Ambience", Source("Ambience", audio.transform, new AudioClip("DungeonAmbience")));

        var upgrades = Make("UpgradeManager").AddComponent<UpgradeManager>();
        // A copy, so the manager can change its own list without altering the shared Upgrades.
        upgrades.allUpgrades = new List<SpellUpgrade>(Upgrades);
        upgrades.playerSpells = player.GetComponent<PlayerSpells>();
        var upgradeUI = Make("UpgradeUI");
        // The panel starts inactive, so GameObject.Find cannot reach Upgrade1 to Upgrade3 until
        // UpgradePanelController.Show activates it.
        var panel = Make("UpgradePanel", upgradeUI.transform, default, false);
        var buttons = new UpgradeButton[3];
        for (int i = 0; i < 3; i++)
        {
            var button = Add<Button>("Upgrade" + (i + 1), panel.transform).gameObject;
            buttons[i] = button.AddComponent<UpgradeButton>();
            buttons[i].titleText = Add<TMP_Text>("Title", button.transform);
            buttons[i].descriptionText = Add<TMP_Text>("Description", button.transform);
        }
        upgradeUI.AddComponent<UpgradePanelController>().Set("panel", panel).Set("buttons", buttons);

        var hud = Make("HUD");
        // The layout is read from PlayerHUD.uxml beside the executable. Commands finds its HP and
        // SpellN elements by name.
        hud.AddComponent<UIDocument>().visualTreeAsset = new VisualTreeAsset(Path.Combine(AppContext.BaseDirectory, "PlayerHUD.uxml"));
        hud.AddComponent<PlayerHUDController>().Set("hudDocument", hud.GetComponent<UIDocument>());
    }

    static GameObject DeathMenu()
    {
        // Built inactive, so Restart and MainMenu cannot be clicked until the menu is activated.
        var deathMenu = Make("DeathMenu", null, default, false);
        var menu = deathMenu.AddComponent<GameMenu>();
        foreach (var (name, action) in new (string, UnityAction)[] { ("Restart", menu.Restart), ("MainMenu", menu.MainMenu) })
        {
            var button = Add<Button>(name, deathMenu.transform);
            var animate = button.gameObject.AddComponent<OnButtonAnimate>();
            // The button itself calls only OnClickAnimate. The GameMenu action is attached to
            // OnButtonAnimate's OnClick event.
            button.onClick.AddListener(animate.OnClickAnimate);
            animate.Get<UnityEvent>("OnClick").AddListener(action);
        }
        return deathMenu;
    }

    static GameObject Player(GameObject deathMenu, Image fade)
    {
        // Starts at z = -6, four units inside the down wall. The Player tag is how Commands and
        // State find it.
        var player = Make("Player", null, new Vector3(0, 0, -6));
        player.tag = "Player";
        var body = player.AddComponent<Rigidbody>();
        Box(player, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        // Dashes are tested against the Walls mask, 64, which holds both the walls and the door
        // frames.
        var movement = player.AddComponent<PlayerMovement>()
            .Set("mousePositionAction", InputActionReference.Create(Mouse))
            .Set("dashBlockerMask", (LayerMask)(1 << Walls)).Set("dashSFX", new AudioClip("Dash"));
        player.AddComponent<PlayerHealth>().Set("damagedSFX", new AudioClip("PlayerHurt")).Set("deathMenu", deathMenu)
            .playerHP = Add<Image>("PlayerHPBar");

        var hand = Make("SwordHand", player.transform);
        var sword = Make("Sword", hand.transform, new Vector3(0, 1, 1.2f));
        var swordCollider = Box(sword, Vector3.zero, new Vector3(2, 1, 1.6f), true);
        // Both hit volumes start disabled. The Attack_Melee keys below switch them on at 0 seconds
        // and off at 0.2, with OnAnimationEventAttack raised at 0.05 in between.
        swordCollider.enabled = false;
        sword.AddComponent<Sword>().Set("damage", 10f);
        var trail = sword.AddComponent<TrailRenderer>();
        var swing = Make("SwingSphere", player.transform, new Vector3(0, 1, 1.5f));
        var sphere = Sphere(swing, 1f);
        sphere.enabled = false;
        swing.AddComponent<PlayerSphereDetector>().Set("damage", 5f);

        var animator = player.AddComponent<Animator>();
        animator.AddKey("Attack_Melee", 0f, _ => swordCollider.enabled = sphere.enabled = true);
        animator.AddEvent("Attack_Melee", 0.05f, "OnAnimationEventAttack");
        animator.AddKey("Attack_Melee", 0.2f, _ => swordCollider.enabled = sphere.enabled = false);
        var trigger = player.AddComponent<TriggerAttack>().Set("sphereCollider", (Collider)sphere);
        player.AddComponent<PlayerMeleeAttack>().Set("onTrigger", trigger).Set("swordHandTransform", hand.transform)
            .Set("swordCollider", swordCollider).Set("trail", trail).Set("swoosh", new AudioClip("Swoosh")).Set("animator", animator);

        var bullet = Make("PlayerBullet");
        bullet.AddComponent<Rigidbody>();
        Sphere(bullet, 0.2f);
        var bulletScript = bullet.AddComponent<PlayerBullet>().Set("moveSpeed", 20f);
        bullet.ToPrefab();
        player.AddComponent<PlayerRangedAttack>()
            .Set("muzzle", Make("Muzzle", player.transform, new Vector3(0, 1, 0.8f)).transform).Set("playerBullet", bulletScript);
        player.AddComponent<EnterDoor>().Set("input", movement).Set("rb", body).Set("fadePanel", fade);

        var spells = player.AddComponent<PlayerSpells>();
        // Fire Nova fills slot 0, shown as Spell1, through to Arcane Bolt in slot 3.
        spells.FirstSpell.spell = Nova;
        spells.SecondSpell.spell = Frost;
        spells.ThirdSpell.spell = Lightning;
        spells.FourthSpell.spell = Bolt;
        return player;
    }

    static GameObject Segment(string name, List<GameObject> enemyPoints, List<GameObject> pickupPoints,
        params (string name, Vector3 at, Vector3 size)[] walls)
    {
        var segment = Make(name, null, default, false);
        foreach (var wall in walls) Wall(wall.name, segment.transform, wall.at, wall.size);
        enemyPoints.Add(Make("EnemyPoint1", segment.transform, new Vector3(6, 0, 6)));
        enemyPoints.Add(Make("EnemyPoint2", segment.transform, new Vector3(-6, 0, 7)));
        enemyPoints.Add(Make("EnemyPoint3", segment.transform, new Vector3(7, 0, -1)));
        pickupPoints.Add(Make("PickupPoint", segment.transform, new Vector3(-5, 0, -4)));
        return segment;
    }

    /// <summary>
    /// exit is a world position, because its object is made at the root, not under the rotated
    /// door.
    /// </summary>
    static Door MakeDoor(string name, Vector3 at, float turn, Vector3 exit)
    {
        var go = Make(name, null, at);
        go.transform.rotation = Quaternion.Euler(0, turn, 0);
        go.tag = "Door";
        go.layer = Walls;
        // Two boxes of the same size, one solid and one trigger, become Door's b_collider and
        // b_trigger.
        var solid = Box(go, new Vector3(0, 1.5f, 0), new Vector3(4, 3, 1));
        var trigger = Box(go, new Vector3(0, 1.5f, 0), new Vector3(4, 3, 1), true);
        foreach (bool left in new[] { true, false })
        {
            // The panels sit 1.617414 units either side of the door's centre, on the layer that
            // Door's mask, 256, selects.
            var panel = Make(left ? "PanelLeft" : "PanelRight", go.transform, new Vector3(left ? -1.617414f : 1.617414f, 0, 0));
            panel.layer = DoorPanels;
            Box(panel, new Vector3(0, 1.5f, 0), new Vector3(4.4f, 3, 0.5f));
            panel.AddComponent<DoorAnimation>().left = left;
        }
        var door = go.AddComponent<Door>().Set("b_collider", solid).Set("b_trigger", trigger)
            .Set("layer", (LayerMask)(1 << DoorPanels));
        door.exitPos = Make(name + "Exit", null, exit).transform;
        return door;
    }

    /// <summary>
    /// A null bullet makes a melee enemy. A bullet makes a ranged one with speed 2.5, range 8 and a
    /// fire point on each side.
    /// </summary>
    static GameObject Enemy(string name, GameObject bullet)
    {
        var enemy = Make(name);
        Box(enemy, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        enemy.AddComponent<NavMeshAgent>();
        var animator = enemy.AddComponent<Animator>();
        // PlayParticle fires at 0.3 seconds into Attack_Melee and StopParticle at 0.6.
        animator.AddEvent("Attack_Melee", 0.3f, "PlayParticle");
        animator.AddEvent("Attack_Melee", 0.6f, "StopParticle");
        var ai = enemy.AddComponent<EnemyAI>().Set("obstacleMask", (LayerMask)(1 << Walls)).Set("damage", 10f)
            .Set("particleSystemRight", Add<ParticleSystem>("ParticlesRight", enemy.transform));
        if (bullet != null)
        {
            ai.Set("speed", 2.5f).Set("range", 8f).Set("enemyType", EnemyAI.EnemyType.Range).Set("projectilePrefab", bullet)
                .Set("firePointRight", Make("FirePointRight", enemy.transform, new Vector3(0.5f, 1, 0.9f)).transform)
                .Set("firePointLeft", Make("FirePointLeft", enemy.transform, new Vector3(-0.5f, 1, 0.9f)).transform)
                .Set("particleSystemLeft", Add<ParticleSystem>("ParticlesLeft", enemy.transform));
        }
        var bar = Make("HealthBar", enemy.transform, new Vector3(0, 2.5f, 0));
        bar.AddComponent<CanvasRotate>();
        // A maxHealth of 30 is three times the sword's damage of 10.
        enemy.AddComponent<EnemyHealth>().Set("maxHealth", 30f).Set("hitSFX", new AudioClip("EnemyHit"))
            .Set("deathSFX", new AudioClip("EnemyDeath")).Set("healthImage", Add<Image>("Fill", bar.transform));
        return enemy.ToPrefab();
    }
}
