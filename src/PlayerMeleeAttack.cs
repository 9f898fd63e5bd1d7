/*
 * Starts a melee attack on each performed input when the cooldown allows. It passes true and then
 * false to UpdateAttackAnimation on the TriggerAttack component, and blocks further attacks until
 * a countdown in Update reaches zero. The swoosh sound is played from a separate public method
 * rather than from the input handler.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class PlayerMeleeAttack : MonoBehaviour
{
    [SerializeField] private float swingSpeed = 0.15f;
    [SerializeField] private float cooldown = 0.4f;
    [SerializeField] private Vector3 swordResetRotation = new Vector3(0, 90, 0);

    [SerializeField] private TriggerAttack onTrigger;
    [SerializeField] private Transform swordHandTransform;
    [SerializeField] private Vector3 swordAttackRotation;
    [SerializeField] private BoxCollider swordCollider;
    [SerializeField] private TrailRenderer trail;
    [SerializeField] private AudioClip swoosh;
    [SerializeField] private Animator animator;

    private bool canAttack = true;
    private float cooldownTimer = 0;

    public void OnAttack(InputAction.CallbackContext context)
    {
        if (context.performed && canAttack)
        {
            Attack();
        }
    }

    private void Attack()
    {
        canAttack = false;
        // With the default 0.4 second cooldown, attacking is allowed again once Update has
        // subtracted 0.4 seconds of frame time.
        cooldownTimer = cooldown;

        onTrigger.UpdateAttackAnimation(true);
        StartCoroutine(Delay());
    }

    private IEnumerator Delay()
    {
        // Waits until the end of the current frame, so the true value sent above stands only for
        // the rest of that frame.
        yield return new WaitForEndOfFrame();
        onTrigger.UpdateAttackAnimation(false);
    }

    /// <summary>
    /// Plays the swoosh through the audio event; if no handler is subscribed, nothing plays.
    /// </summary>
    public void OnAnimationEventAttack()
    {
        EventManager.AudioEvents.OnPlaySFX?.Invoke(swoosh);
    }

    private void EndAttack()
    {
        swordCollider.enabled = false;
        trail.enabled = false;
        swordHandTransform.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (!canAttack)
        {
            // The timer counts down only while attacks are blocked, and it may end slightly below
            // zero before the next attack resets it.
            cooldownTimer -= Time.deltaTime;
            if (cooldownTimer <= 0)
            {
                canAttack = true;
            }
        }
    }
}
