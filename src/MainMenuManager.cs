/*
 * Drives the main menu by toggling three panels and wiring the buttons and four volume sliders
 * while the component is enabled. Slider changes go straight to an AudioSettings component on the
 * same GameObject. That component is fetched in Awake, which Unity runs before OnEnable subscribes
 * to it. Opening the options panel first copies the current volumes into the sliders without
 * raising change events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    [SerializeField] private GameObject mainMenuPanel;
    [SerializeField] private GameObject optionsPanel;
    [SerializeField] private GameObject creditsPanel;
    [SerializeField] private Button playBtn;
    [SerializeField] private Button optionsBtn;
    [SerializeField] private Button creditsBtn;
    [SerializeField] private Button exitBtn;
    [SerializeField] private Button returnToMainMenuFromOptionsBtn;
    [SerializeField] private Button returnToMainMenuFromCreditsBtn;
    [SerializeField] private Slider masterVolumeSlider;
    [SerializeField] private Slider musicVolumeSlider;
    [SerializeField] private Slider ambienceVolumeSlider;
    [SerializeField] private Slider sfxVolumeSlider;

    private AudioSettings audioSettings;

    private void Awake()
    {
        // If no AudioSettings sits on this GameObject the field stays null, and building the
        // slider delegates in OnEnable throws.
        audioSettings = GetComponent<AudioSettings>();
    }

    private void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        // Start runs after OnEnable, so the menu always opens on the main panel whatever state the
        // panels were saved in.
        mainMenuPanel.SetActive(true);
        optionsPanel.SetActive(false);
        creditsPanel.SetActive(false);
    }

    private void OnEnable()
    {
        playBtn.onClick.AddListener(PlayGame);
        optionsBtn.onClick.AddListener(OptionsPanel);
        creditsBtn.onClick.AddListener(CreditsPanel);
        exitBtn.onClick.AddListener(ExitGame);
        returnToMainMenuFromOptionsBtn.onClick.AddListener(ReturnToMainMenu);
        returnToMainMenuFromCreditsBtn.onClick.AddListener(ReturnToMainMenu);

        masterVolumeSlider.onValueChanged.AddListener(audioSettings.ChangeMasterVolume);
        musicVolumeSlider.onValueChanged.AddListener(audioSettings.ChangeMusicVolume);
        ambienceVolumeSlider.onValueChanged.AddListener(audioSettings.ChangeAmbienceVolume);
        sfxVolumeSlider.onValueChanged.AddListener(audioSettings.ChangeSFXVolume);
    }

    private void OnDisable()
    {
        // Removes exactly the listeners added in OnEnable, so disabling and re-enabling does not
        // register any handler twice.
        playBtn.onClick.RemoveListener(PlayGame);
        optionsBtn.onClick.RemoveListener(OptionsPanel);
        creditsBtn.onClick.RemoveListener(CreditsPanel);
        exitBtn.onClick.RemoveListener(ExitGame);
        returnToMainMenuFromOptionsBtn.onClick.RemoveListener(ReturnToMainMenu);
        returnToMainMenuFromCreditsBtn.onClick.RemoveListener(ReturnToMainMenu);

        masterVolumeSlider.onValueChanged.RemoveListener(audioSettings.ChangeMasterVolume);
        musicVolumeSlider.onValueChanged.RemoveListener(audioSettings.ChangeMusicVolume);
        ambienceVolumeSlider.onValueChanged.RemoveListener(audioSettings.ChangeAmbienceVolume);
        sfxVolumeSlider.onValueChanged.RemoveListener(audioSettings.ChangeSFXVolume);
    }

    public void PlayGame()
    {
        Debug.Log("Scene loading and starting level");
        // Loads by build index, so the level must sit at position 1 in the build settings.
        SceneManager.LoadScene(1); //Level scene
    }

    public void OptionsPanel()
    {
        mainMenuPanel.SetActive(false);
        optionsPanel.SetActive(true);
        // Runs after the panel is shown. Because the sliders are filled with
        // SetValueWithoutNotify, AudioSettings is not sent back the values it just reported.
        InitOptionsPanel();
    }

    public void CreditsPanel()
    {
        mainMenuPanel.SetActive(false);
        creditsPanel.SetActive(true);
    }

    public void ReturnToMainMenu()
    {
        // Shared by both return buttons, so it hides both sub-panels whichever one was open.
        mainMenuPanel.SetActive(true);
        optionsPanel.SetActive(false);
        creditsPanel.SetActive(false);
    }
    private void InitOptionsPanel()
    {
        masterVolumeSlider.SetValueWithoutNotify(audioSettings.GetMasterVolume());
        musicVolumeSlider.SetValueWithoutNotify(audioSettings.GetMusicVolume());
        ambienceVolumeSlider.SetValueWithoutNotify(audioSettings.GetAmbienceVolume());
        sfxVolumeSlider.SetValueWithoutNotify(audioSettings.GetSFXVolume());
    }

    public void ExitGame()
    {
        Debug.Log("Quit game");
        // Application.Quit does nothing inside the Unity editor, so only the log appears there.
        Application.Quit();
    }
}
