/*
 * Three level checks on what the player sees and hears: the HUD's HP label and slot casting, the
 * audio sources and one-shot effects, and the gizmo dump. Each starts a fresh level through
 * Game.Level. The audio and gizmo checks read what the game prints, through Game.Run or
 * Game.Output.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

public class HudAudioTests
{
    [Fact]
    public void HudFollowsThePlayersHealthAndItsSlotButtonsCast()
    {
        Game.Level();
        var hp = Game.One<UIDocument>().rootVisualElement.Q<VisualElement>("HP").Q<Label>();
        Assert.Equal("HP: 100/100", hp.text);
        Game.Health.TakeDamage(25);
        Game.Run("wait 0.02");
        Assert.Equal("HP: 75/100", hp.text);
        // Picking up the mask unlocks a spell. "spell 2" then puts only Slot(1), zero-based, on
        // cooldown, while Slot(0) stays at zero.
        Game.PickUp(Game.One<SpellPickup>());
        Game.Run("spell 2");
        Assert.True(Game.Slot(1).GetRemainingCooldown() > 0);
        Assert.Equal(0f, Game.Slot(0).GetRemainingCooldown());
    }

    [Fact]
    public void EffectsPlayAsOneShotsAndMusicAndAmbienceToggle()
    {
        Game.Level();
        var music = GameObject.Find("Music").GetComponent<AudioSource>();
        var ambience = GameObject.Find("Ambience").GetComponent<AudioSource>();
        Assert.True(music.isPlaying && ambience.isPlaying);
        // Each command toggles its source, so this call stops both sources and a later "music"
        // restarts the music alone.
        var output = Game.Run("music", "ambience");
        Assert.False(music.isPlaying || ambience.isPlaying);
        Assert.Contains("Music stops MusicTrack", output);
        Game.Run("music");
        Assert.True(music.isPlaying && !ambience.isPlaying);
        var clip = new AudioClip("Chime");
        output = Game.Output(() =>
        {
            EventManager.AudioEvents.OnPlaySFX(clip);
            EventManager.AudioEvents.OnPlaySFX(clip);
        });
        // Two raised events give two printed one-shots, and the music keeps playing through them.
        Assert.Equal(2, Regex.Matches(output, "SFX plays one-shot Chime").Count);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void GizmosShowDoorRadiiEnemyRangeAndEachEquippedSpellsArea()
    {
        Game.Level();
        Game.RemoveEnemies();
        Game.Enemy(new Vector3(5, 0, 5), ranged: true);
        var output = Game.Run("gizmos");
        Assert.Contains("Gizmo sphere (0.00, 0.00, 10.00) radius 1 ", output);
        // The ranged enemy placed at (5, 0, 5) gets a red range sphere of radius 8. The other
        // shapes are centred on or ahead of the player at (0, 0, -6).
        Assert.Contains("Gizmo sphere (5.00, 0.00, 5.00) radius 8 RGBA(1.000, 0.000, 0.000", output);
        Assert.Contains("Gizmo sphere (0.00, 0.00, -6.00) radius 5 RGBA(1.000, 0.000, 0.000", output);
        Assert.Equal(21, Regex.Matches(output, @"Gizmo ray \(0.00, 0.10, -6.00\).*RGBA\(1.000, 0.922").Count);
        Assert.Contains("Gizmo sphere (0.00, 0.10, 4.00) radius 1 RGBA(0.000, 1.000, 0.000", output);
    }
}
