using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The panel of upgrade choices shown after a room is cleared, one UpgradeButton a choice.
/// </summary>
public class UpgradePanelController : MonoBehaviour
{
    public static UpgradePanelController Instance;

    [SerializeField] GameObject panel;
    [SerializeField] UpgradeButton[] buttons;

    void Awake()
    {
        Instance = this;
    }

    public void Show(List<UpgradeChoice> choices)
    {
        // Activating first runs each button's Awake, which fetches its Button.
        panel.SetActive(true);
        for (int i = 0; i < buttons.Length && i < choices.Count; i++)
        {
            buttons[i].SetChoice(choices[i]);
        }
    }

    public void Hide()
    {
        panel.SetActive(false);
    }
}
