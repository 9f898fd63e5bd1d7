/*
 * Turns typed lines into the game's input. Each command calls a player script's input handler with
 * a built callback context, clicks a uGUI or HUD button, sets a slider or the aimed mouse
 * position, raises an audio event, passes seconds to PlayerLoop, or prints a text snapshot of the
 * scene. Run is called once per line and returns true until `quit`. A bad command, a missing
 * argument or an unparsable number prints Usage. Lookups that find nothing throw
 * InvalidOperationException, and Run prints its message instead of stopping.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UIElements;
using TMPro;
using Button = UnityEngine.UI.Button;
using Object = UnityEngine.Object;

/// <summary>
/// The typed commands of the start: each line becomes the input, click or wait that Unity's host would give.
/// </summary>
public static class Commands
{
    public const string Usage =
        "commands: click NAME | slider NAME VALUE | move X Y | aim X Y | dash | attack | shoot | spell N | music | ambience | wait SECONDS | state | gizmos | quit";

    /// <summary>Runs one command line; false once it is `quit`.</summary>
    public static bool Run(string line)
    {
        // Repeated spaces give no empty words, so "move  1   2" still has its numbers at positions
        // 1 and 2. A blank line gives no words and is ignored.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        // Parses with the invariant culture, so "0.5" reads the same on any locale. A missing word
        // throws IndexOutOfRangeException and a bad one throws FormatException; both are caught
        // below.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            switch (words[0])
            {
                case "quit": return false;
                case "click": Click(words[1]); break;
                case "slider": Find<Slider>(words[1]).value = Number(2); break;
                // Once no object is tagged Player, the ?. makes move, dash, attack and shoot do
                // nothing.
                case "move": Input<PlayerMovement>()?.OnMove(Context(new Vector2(Number(1), Number(2)))); break;
                case "aim": Scenes.Mouse.Set(new Vector2(Number(1), Number(2))); break;
                case "dash": Input<PlayerMovement>()?.OnDash(Context(null)); break;
                case "attack": Input<PlayerMeleeAttack>()?.OnAttack(Context(null)); break;
                case "shoot": Input<PlayerRangedAttack>()?.OnSecondaryAttack(Context(null)); break;
                // N is joined to "Spell" to name the HUD element, so 1 gives Spell1, the same
                // numbering State prints for the first slot.
                case "spell": SpellButton(int.Parse(words[1])).Click(); break;
                case "music": EventManager.AudioEvents.OnToggleMusic?.Invoke(); break;
                case "ambience": EventManager.AudioEvents.OnToggleAmbience?.Invoke(); break;
                case "wait": PlayerLoop.Run(Number(1)); break;
                case "state": Console.Write(State()); break;
                case "gizmos": PlayerLoop.DrawGizmos(); break;
                default: Console.WriteLine(Usage); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException or FormatException)
        {
            Console.WriteLine(Usage);
        }
        catch (InvalidOperationException e)
        {
            Console.WriteLine(e.Message);
        }
        catch (Exception e)
        {
            // Any other exception, such as one from game code inside a handler, is logged, and Run
            // still returns true.
            Debug.LogException(e);
        }
        return true;
    }

    static InputAction.CallbackContext Context(object value) => new(value, true);

    /// <summary>
    /// GameObject.Find sees only active objects, so a button on a hidden panel counts as missing. A
    /// found object without a T gives the same error.
    /// </summary>
    static T Find<T>(string name) where T : Component =>
        GameObject.Find(name)?.GetComponent<T>() ?? throw new InvalidOperationException($"No active {typeof(T).Name} named {name}");

    static void Click(string name)
    {
        var button = Find<Button>(name);
        if (!button.enabled) throw new InvalidOperationException($"{name} is not clickable");
        button.onClick.Invoke();
    }

    /// <summary>The player's script that PlayerInput would hand the input to; none once the player is gone.</summary>
    static T Input<T>() where T : Component => GameObject.FindGameObjectWithTag("Player")?.GetComponent<T>();

    /// <summary>
    /// Takes the first element named SpellN in the HUD document, then the first Button inside it. A
    /// missing document, element or button all end in the same error.
    /// </summary>
    static UnityEngine.UIElements.Button SpellButton(int slot) =>
        Object.FindFirstObjectByType<UIDocument>()?.rootVisualElement.Q<VisualElement>("Spell" + slot)?.Q<UnityEngine.UIElements.Button>()
        ?? throw new InvalidOperationException($"No HUD button Spell{slot}");

    /// <summary>What the scene shows: the player, the room and its doors, enemies, pickups, spells, upgrade choices, the uGUI buttons and sliders on screen and, on the menu, the mixer's volumes.</summary>
    public static string State()
    {
        var text = new System.Text.StringBuilder();
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            var health = player.GetComponent<PlayerHealth>();
            text.AppendLine($"Player at {player.transform.position} facing {player.transform.forward} HP {health.CurrentHealth}/{health.MaxHealth}");
        }
        var hp = Object.FindFirstObjectByType<UIDocument>()?.rootVisualElement.Q<VisualElement>("HP")?.Q<Label>();
        if (hp != null) text.AppendLine($"HUD {hp.text}");
        var level = Object.FindFirstObjectByType<LevelGeneration>();
        if (level != null)
        {
            // Reads LevelGeneration's currentCoordinates and doors by field name, so renaming
            // either field there needs the same change here.
            text.AppendLine($"Room {level.Get<Vector2>("currentCoordinates")}");
            foreach (var door in level.Get<System.Collections.Generic.List<Door>>("doors"))
                text.AppendLine($"{door.name} {(door.IsOpen() ? "open" : "closed")}");
        }
        foreach (var enemy in Object.FindObjectsByType<EnemyHealth>())
            text.AppendLine($"Enemy {enemy.name} at {enemy.transform.position} HP {enemy.CurrentHealth}/{enemy.MaxHealth}");
        foreach (var pickup in Object.FindObjectsByType<SpellPickup>())
            text.AppendLine($"Pickup {pickup.name} at {pickup.transform.position}");
        var spells = player?.GetComponent<PlayerSpells>();
        // Stops after four slots, the ones GetSpellInSlot fills. Printing i + 1 makes slot 0 read
        // Spell1, the name the spell command uses.
        for (int i = 0; spells != null && i < 4; i++)
        {
            var slot = spells.GetSpellInSlot(i);
            if (slot.unlockedRuntime)
                text.AppendLine($"Spell{i + 1} {slot.spell.spellName} upgrades: {string.Join(", ", slot.upgrades.Select(u => u.upgradeName))}");
        }
        foreach (var button in Object.FindObjectsByType<UpgradeButton>())
            text.AppendLine($"{button.name}: {button.titleText.text} | {button.descriptionText.text.Trim().Replace("\n", "; ")}");
        var buttons = Object.FindObjectsByType<Button>();
        if (buttons.Length > 0) text.AppendLine($"Buttons: {string.Join(", ", buttons.Select(b => b.name))}");
        foreach (var slider in Object.FindObjectsByType<Slider>())
            text.AppendLine($"Slider {slider.name} {slider.value.ToString("F2", CultureInfo.InvariantCulture)}");
        // Build index 0 is the main menu, where the volume sliders live. Each of the four Volumes
        // is exposed on Mixer, so GetFloat finds each of them.
        if (SceneManager.GetActiveScene().buildIndex == 0)
            foreach (var volume in Scenes.Volumes)
                if (Scenes.Mixer.GetFloat(volume, out float dB)) text.AppendLine($"{volume} {dB.ToString("F2", CultureInfo.InvariantCulture)} dB");
        return text.ToString();
    }
}
