using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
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
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void SlidersSetTheMixerInDecibelsAndOptionsShowsTheStoredVolumes()
    {
        Game.Load(0);
        Game.Run("click Options", "slider Master 0.5", "slider Music 0.1", "slider SFX 0", "slider Ambience 1", "click OptionsBack");
        Scenes.Mixer.GetFloat("MasterVolume", out float master);
        Scenes.Mixer.GetFloat("MusicVolume", out float music);
        Scenes.Mixer.GetFloat("SFXVolume", out float sfx);
        Assert.Equal(-6.02f, master, 2);
        Assert.Equal(-20f, music, 3);
        Assert.Equal(-80f, sfx);
        Scenes.Mixer.SetFloat("AmbienceVolume", -40f);
        Game.Run("click Options");
        float Slider(string name) => GameObject.Find(name).GetComponent<Slider>().value;
        Assert.Equal(0.5f, Slider("Master"), 3);
        Assert.Equal(0.1f, Slider("Music"), 3);
        Assert.Equal(0.0001f, Slider("SFX"), 5);
        Assert.Equal(0.01f, Slider("Ambience"), 3);
        Scenes.Mixer.GetFloat("AmbienceVolume", out float ambience);
        Assert.Equal(-40f, ambience);
    }

    [Fact]
    public void DeathMenuButtonsLoadTheirSceneAfterThePressAnimation()
    {
        Game.Level();
        Game.Health.TakeDamage(1000);
        Game.Run("wait 0.1", "click Restart", "wait 0.2");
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
