/*
 * Bobs and spins a pickup in place. When a collider carrying PlayerSpells enters its trigger, it
 * unlocks that player's runtime instance of the assigned spell and destroys itself. Only the
 * per-player SpellInstance flag changes; the shared Spell asset is left as it is.
 */
using UnityEngine;

public class SpellPickup : MonoBehaviour
{
    [SerializeField] private Spell spellToUnlock;

    [Header("Rotate Settings")]
    [SerializeField] private float speedOfObject = 2f;
    [SerializeField] private Vector3 rotationValues;

    [Header("Lerp Settings")]
    [SerializeField] private float moveDistance = 0.5f; // Customizable distance
    [SerializeField] private float moveSpeed = 1f;     // Customizable speed
    private Vector3 initialPosition;

    private void Start()
    {
        // Stored in Start so the bob centres on the placed height. Only y is overwritten each
        // frame; x and z are kept.
        initialPosition = transform.position;
    }

    private void Update()
    {
        Rotator();
        Lerper();
    }

    private void Rotator()
    {
        // rotationValues sets the per-axis rates and speedOfObject scales them, in degrees per
        // second.
        transform.Rotate(rotationValues * speedOfObject * Time.deltaTime);
    }

    private void Lerper()
    {
        // Calculate the new position based on sine wave
        float newY = initialPosition.y + Mathf.Sin(Time.time * moveSpeed) * moveDistance;
        // With moveDistance 0.5, y stays within 0.5 of the start height, and moveSpeed 1 gives a
        // period of about 6.28 seconds. All pickups share Time.time, so those with equal settings
        // bob in step.
        transform.position = new Vector3(transform.position.x, newY, transform.position.z);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.TryGetComponent<PlayerSpells>(out var player))
            return;

        // Get the specific runtime instance of the spell on this player
        var instance = player.GetSpellInstance(spellToUnlock);

        // The pickup stays in the scene in this case and can trigger again on a later entry.
        if (instance == null)
        {
            Debug.LogWarning($"Player does not have spell instance for {spellToUnlock.name}");
            return;
        }

        // Unlock that individual spell
        instance.unlockedRuntime = true;

        Debug.Log($"{spellToUnlock.spellName} unlocked!");
        Destroy(gameObject);
    }
}
