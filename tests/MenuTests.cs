/*
 * Drives the main menu and the death menu through clicks on named buttons. It checks which panels
 * are active, the mixer's decibel values and which scene loads.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// GameObject.Find returns only active objects, so this tells whether a panel is showing.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void MainMenuSwitchesPanelsAndExitQuits()
    {
        Game.Load(0);
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Game.Run("click Options");
        Assert.True(Shown("OptionsPanel") && !Shown("MainPanel"));
        Game.Run("click OptionsBack", "click Credits");
        Assert.True(Shown("CreditsPanel") && !Shown("MainPanel"));
        Game.Run("click CreditsBack");
        Assert.True(Shown("MainPanel") && !Shown("CreditsPanel") && !Shown("OptionsPanel"));
        Game.Run("click Exit");
        // The handler is removed before asserting, so it cannot fire in later tests.
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void SlidersSetTheMixerInDecibelsAndOptionsShowsTheStoredVolumes()
    {
        Game.Load(0);
        Game.Run("click Options", "slider Master 0.5", "slider Music 0.1", "slider SFX 0", "slider Ambience 1", "click OptionsBack");
        Scenes.Mixer.SetFloat("AmbienceVolume", -40f);
        var state = Game.Run("click Options", "state");
        // Each level is 20·log10 of the slider value: 0.5 gives -6.02 dB and 0.1 gives -20 dB. The
        // SFX slider at 0 reads back as 0.0001, which gives -80 dB. A mixer set to -40 dB shows
        // its slider at 0.01.
        foreach (var line in new[] { "MasterVolume -6.02 dB", "MusicVolume -20.00 dB", "SFXVolume -80.00 dB", "AmbienceVolume -40.00 dB",
            "Slider Master 0.50", "Slider Music 0.10", "Slider Ambience 0.01" })
            Assert.Contains(line, state);
        Assert.Equal(0.0001f, GameObject.Find("SFX").GetComponent<Slider>().value, 5);
    }

    [Fact]
    public void DeathMenuButtonsLoadTheirSceneAfterThePressAnimation()
    {
        Game.Level();
        Game.Health.TakeDamage(1000);
        Game.Run("wait 0.1", "click Restart", "wait 0.2");
        // 0.2 s after the press no player is found; 0.2 s later the new player is at full health.
        Assert.Null(Game.Player);
        Game.Run("wait 0.2");
        Assert.Equal(100f, Game.Health.CurrentHealth);
        Assert.False(Shown("DeathMenu"));
        Game.Health.TakeDamage(1000);
        Game.Run("wait 0.1", "click MainMenu", "wait 0.4");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Shown("MainPanel"));
    }
}
