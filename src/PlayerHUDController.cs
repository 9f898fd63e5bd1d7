/*
 * Drives a UI Toolkit HUD. Awake finds an HP element and six slot elements named Spell1 to Spell6,
 * adds an HP label, hooks the first Button that Q finds in each slot to a click handler, and looks
 * for a spell manager by type name. Each Update then reads health and spell data from other
 * components only through reflection, by property and method name, and writes it into the label
 * and the buttons. The spell manager found in Awake is shared state: slot refreshes and clicks do
 * nothing while it is null, and it is never looked up again.
 */
using UnityEngine;
using UnityEngine.UIElements;
using System;

/// <summary>
/// Controller for the Player HUD using UI Toolkit.
/// Attach this to the same GameObject as the UI Document, or a parent.
/// </summary>
public class PlayerHUDController : MonoBehaviour
{
    /// <summary>
    /// Optional; when unassigned, Awake falls back to the first UIDocument on this GameObject or
    /// its children.
    /// </summary>
    [SerializeField] private UIDocument hudDocument;
    
    private VisualElement _root;
    /// <summary>
    /// Index 0 to 5 maps to elements Spell1 to Spell6; an entry stays null where the element is
    /// missing, and Update skips it.
    /// </summary>
    private VisualElement[] _spellSlots = new VisualElement[6];
    /// <summary>
    /// Parallel to _spellSlots; an entry is null when its slot is missing or contains no Button.
    /// </summary>
    private Button[] _spellButtons = new Button[6];
    private Label _hpLabel;
    /// <summary>
    /// Held as object because its type is resolved by name at runtime, so every call on it goes
    /// through reflection.
    /// </summary>
    private object _spellManager;
    
    private void Awake()
    {
        // Get UI Document
        var document = hudDocument != null ? hudDocument : GetComponentInChildren<UIDocument>();
        // Returning here leaves every field null, so both halves of Update and the click handler
        // do nothing.
        if (document == null)
        {
            Debug.LogWarning("PlayerHUDController: No UIDocument found.");
            return;
        }
        
        _root = document.rootVisualElement;
        
        // Add HP label to HP element
        var hpElement = _root?.Q<VisualElement>("HP");
        if (hpElement != null)
        {
            // Placeholder text stays until Update finds a health component that exposes both
            // properties.
            _hpLabel = new Label("HP: --");
            hpElement.Add(_hpLabel);
        }
        
        // Find spell slot elements and buttons
        for (int i = 0; i < 6; i++)
        {
            string slotName = $"Spell{i + 1}";
            var slot = _root?.Q<VisualElement>(slotName);
            _spellSlots[i] = slot;
            
            if (slot != null)
            {
                var button = slot.Q<Button>();
                _spellButtons[i] = button;
                
                // Add click handler
                int slotIndex = i; // Capture for closure
                if (button != null)
                {
                    // Handlers are attached only once here, so a button added to the tree later
                    // gets no handler.
                    button.clicked += () => OnSpellSlotClicked(slotIndex);
                }
            }
        }
        
        // Try to link to PlayerSpells
        var spellManagerType = Type.GetType("PlayerSpells") ?? 
                               Type.GetType("GGJ2026.GameMechanics.Player.PlayerSpellManager");
        // Type.GetType with an unqualified name searches only the calling assembly and the core
        // library. If neither name resolves, the manager stays null for this object's lifetime.
        if (spellManagerType != null)
        {
            // Takes the first loaded object of that type; which one is chosen when several exist
            // is not controlled here.
            _spellManager = FindFirstObjectByType(spellManagerType);
        }
    }
    
    private void Update()
    {
        // Update HP display
        if (_hpLabel != null)
        {
            // The type and the instance are looked up again every frame rather than cached, so a
            // health component that appears later is still picked up.
            var playerHealthType = Type.GetType("PlayerHealth") ?? 
                                   Type.GetType("GGJ2026.Assets.Scripts.Player.PlayerHealth");
            if (playerHealthType != null)
            {
                var healthInstance = FindFirstObjectByType(playerHealthType);
                if (healthInstance != null)
                {
                    var currentHealthProp = playerHealthType.GetProperty("CurrentHealth");
                    var maxHealthProp = playerHealthType.GetProperty("MaxHealth");
                    if (currentHealthProp != null && maxHealthProp != null)
                    {
                        var current = currentHealthProp.GetValue(healthInstance);
                        var max = maxHealthProp.GetValue(healthInstance);
                        // Values use their own ToString, so a current of 75 and a max of 100 give
                        // "HP: 75/100". If any lookup fails, the label keeps its last text.
                        _hpLabel.text = $"HP: {current}/{max}";
                    }
                }
            }
        }
        
        // Update spell slots if manager linked
        if (_spellManager != null)
        {
            for (int i = 0; i < 6; i++)
            {
                var slot = _spellSlots[i];
                if (slot != null)
                {
                    var spellManagerType = _spellManager.GetType();
                    var getSpellMethod = spellManagerType.GetMethod("GetSpellInSlot");
                    if (getSpellMethod != null)
                    {
                        // The zero-based slot index is passed as the only argument, so element
                        // Spell3 asks for slot 2.
                        var spell = getSpellMethod.Invoke(_spellManager, new object[] { i });
                        // An empty slot returns null, which leaves the button's previous icon and
                        // text unchanged.
                        if (spell != null)
                        {
                            // Get spell definition via reflection
                            var defProp = spell.GetType().GetProperty("Definition");
                            // Null-conditional access means a missing Definition property or a
                            // null value skips the icon and both keybind updates without throwing.
                            var definition = defProp?.GetValue(spell);
                            
                            // Update icon
                            var iconProp = definition?.GetType().GetProperty("Icon");
                            var icon = iconProp?.GetValue(definition) as Sprite;
                            if (icon != null && _spellButtons[i] != null)
                            {
                                // Set only when Icon holds a Sprite, because any other type makes
                                // the as-cast return null.
                                _spellButtons[i].style.backgroundImage = new StyleBackground(icon);
                            }
                            
                            // Update keybind label
                            var keybindProp = definition?.GetType().GetProperty("NormalKeybind");
                            if (keybindProp != null)
                            {
                                var keybind = keybindProp.GetValue(definition);
                                string label = null;
                                
                                // Try to get label from keybind
                                var labelProp = keybind?.GetType().GetProperty("Label");
                                if (labelProp != null)
                                {
                                    label = labelProp.GetValue(keybind) as string;
                                }
                                
                                // Fallback to display name
                                if (string.IsNullOrEmpty(label))
                                {
                                    // The ?? picks the first property that exists, not the first
                                    // non-empty value. KeyName is read only when the keybind type
                                    // has no DisplayName property.
                                    var displayNameProp = keybind?.GetType().GetProperty("DisplayName") 
                                        ?? keybind?.GetType().GetProperty("KeyName");
                                    label = displayNameProp?.GetValue(keybind) as string;
                                }
                                
                                // An empty result keeps the text the button already had.
                                if (!string.IsNullOrEmpty(label))
                                {
                                    var btn = _spellButtons[i];
                                    if (btn != null)
                                    {
                                        btn.text = label;
                                    }
                                }
                            }
                            
                            // Update ultimate keybind
                            var ultiKeybindProp = definition?.GetType().GetProperty("UltiKeybind");
                            if (ultiKeybindProp != null)
                            {
                                var ultiKeybind = ultiKeybindProp.GetValue(definition);
                                string ultiLabel = null;
                                
                                var ultiLabelProp = ultiKeybind?.GetType().GetProperty("Label");
                                if (ultiLabelProp != null)
                                {
                                    ultiLabel = ultiLabelProp.GetValue(ultiKeybind) as string;
                                }
                                
                                if (string.IsNullOrEmpty(ultiLabel))
                                {
                                    // This fallback reads a property named UltiLabel on the
                                    // keybind object itself.
                                    var ultiDisplayNameProp = ultiKeybind?.GetType().GetProperty("UltiLabel");
                                    ultiLabel = ultiDisplayNameProp?.GetValue(ultiKeybind) as string;
                                }
                                
                                if (!string.IsNullOrEmpty(ultiLabel))
                                {
                                    // Try to find the ultimate label element
                                    var ultiLabelElementName = $"Spell{i + 1}_KeybindUlti";
                                    // The search runs only inside this slot, so slot index 2 looks
                                    // for Spell3_KeybindUlti.
                                    var ultiLabelElement = slot.Q<Label>(ultiLabelElementName);
                                    if (ultiLabelElement != null)
                                    {
                                        ultiLabelElement.text = ultiLabel;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    private void OnSpellSlotClicked(int slotIndex)
    {
        // Clicks are ignored until a manager is linked, and always are if none was found.
        if (_spellManager == null) return;
        
        // Cast the spell via reflection
        var spellManagerType = _spellManager.GetType();
        var castMethod = spellManagerType.GetMethod("CastSpell");
        // The zero-based slot index is passed, so clicking Spell1 sends 0. If the manager has no
        // CastSpell method, nothing happens.
        castMethod?.Invoke(_spellManager, new object[] { slotIndex });
    }
}
