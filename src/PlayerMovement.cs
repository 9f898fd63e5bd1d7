/*
 * Moves the player's Rigidbody from move input, turns it toward the point under the mouse, and
 * performs a dash limited by a cooldown. Update reads the mouse and refreshes a smoothed target
 * rotation. FixedUpdate sets horizontal velocity and turns toward that rotation at a capped rate.
 * During a dash FixedUpdate does nothing: a DOTween move carries the now-kinematic body to a
 * wall-clamped target. The tween's completion, or StopDash, makes the body non-kinematic again and
 * clears isDashing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(Rigidbody))]
public class PlayerMovement : MonoBehaviour
{
    [Header("Movement")]
    [SerializeField] private float moveSpeed = 5f;

    [Header("Dash")]
    [SerializeField] private float dashDistance = 5f;
    [SerializeField] private float dashDuration = 0.2f;
    [SerializeField] private float dashCooldown = 1f;
    [SerializeField] private LayerMask dashBlockerMask; //clamps dash vector versus walls
    [SerializeField] private float wallOffset = 0.3f;   // how close up against wall player can dash

    [Header("Input")]
    [SerializeField] private InputActionReference mousePositionAction;

    [Header("SFX")]
    [SerializeField] private AudioClip dashSFX;

    private Camera mainCamera;
    private Rigidbody rb;
    private Vector2 movement;
    private Vector2 currentMousePosition;
    private bool isDashing = false;
    /// <summary>
    /// Starts far in the past so the first dash is never blocked by the cooldown check.
    /// </summary>
    private float lastDashTime = -999f;

    // Rotation smoothing
    private Quaternion targetRotation;
    private Vector3 smoothedDirection;
    private float rotationSmoothTime = 0.05f; // lower = snappier, higher = smoother
    /// <summary>
    /// With a 0.02 second fixed step this caps turning at 14.4 degrees per physics step.
    /// </summary>
    private float rotationSpeed = 720f;       // degrees per second (prevents instant snap)

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        mainCamera = Camera.main;
        targetRotation = rb.rotation;
        smoothedDirection = transform.forward;
    }

    private void OnEnable()
    {
        mousePositionAction.action.Enable();
    }

    private void OnDisable()
    {
        mousePositionAction.action.Disable();
        // Stops any running dash tween so it does not keep moving a disabled body, and ends the dash
        // so that the body moves again once enabled.
        rb.DOKill();
        StopDash();
    }

    public void OnMove(InputAction.CallbackContext context)
    {
        movement = context.ReadValue<Vector2>();
    }

    public void OnDash(InputAction.CallbackContext context)
    {
        if (!context.performed || isDashing)
            return;

        // Cooldown counts from the start of the previous dash: with the defaults, a dash at time
        // 3.0 blocks new ones until 4.0.
        if (Time.time < lastDashTime + dashCooldown)
            return;

        EventManager.AudioEvents.OnPlaySFX.Invoke(dashSFX);

        PerformDash();
    }

    private void FixedUpdate()
    {
        if (isDashing)
            return;

        // Ensuring jump/gravity isnt affected by player movement.
        Vector3 input = new Vector3(movement.x, 0f, movement.y);
        // Input is not normalized here, so speed equals moveSpeed times the length of the input
        // vector.
        rb.linearVelocity = new Vector3(input.x * moveSpeed, rb.linearVelocity.y, input.z * moveSpeed);
        
        // Smooth rotation is not working with dash
        rb.MoveRotation(Quaternion.RotateTowards(rb.rotation, targetRotation, rotationSpeed * Time.fixedDeltaTime));
    }

    private void Update()
    {
        if (mousePositionAction != null)
        {
            // Screen-space mouse position, later turned into a ground point by
            // GetMouseWorldPosition.
            currentMousePosition = mousePositionAction.action.ReadValue<Vector2>();
        }

        UpdateRotationTarget();
    }

    private void UpdateRotationTarget()
    {
        Vector3 mouseWorldPosition = GetMouseWorldPosition();
        Vector3 direction = mouseWorldPosition - rb.position;
        direction.y = 0f; // FIXES wild spinning

        // Skips the update when the aim point is almost exactly at the body, where the direction
        // has no usable heading.
        if (direction.sqrMagnitude < 0.001f)
            return;

        // Smooth direction
        smoothedDirection = Vector3.Lerp(
            smoothedDirection,
            direction.normalized,
            Time.deltaTime / rotationSmoothTime
        );

        // The blend above uses frame time over 0.05, so at 60 frames per second each frame covers
        // about a third of the way to the new heading. Any frame longer than 0.05 seconds snaps
        // straight to it, because Lerp clamps the factor to 1.
        Quaternion newRotation = Quaternion.LookRotation(smoothedDirection);
        // Changes under 0.1 degrees leave the target unchanged.
        if (Quaternion.Angle(targetRotation, newRotation) > 0.1f)
        {
            targetRotation = newRotation;
        }
    }

    private void PerformDash()
    {
        isDashing = true;
        lastDashTime = Time.time;

        // Determining Direction
        Vector3 dashDirection = movement.sqrMagnitude > 0.01f ? new Vector3(movement.x, 0f, movement.y).normalized : transform.forward;
        
        // Checking for walls
        Vector3 targetPos = rb.position + dashDirection * dashDistance;

        // Direction is the normalized move input, or transform.forward when input is almost zero.
        // The wall ray starts 0.5 units above the body's position, so only blockers at that height
        // clamp the dash.
        Vector3 origin = rb.position + Vector3.up * 0.5f;
        
        if (Physics.Raycast(origin, dashDirection, out RaycastHit hit, dashDistance, dashBlockerMask))
        {
            // Stops wallOffset short of the hit: a wall 3 units away with offset 0.3 gives a 2.7
            // unit dash instead of 5.
            targetPos = rb.position + dashDirection * (hit.distance - wallOffset);
        }
        
        // Stop Velocity
        rb.linearVelocity = Vector3.zero;

        // Kill any previous DOTween movement
        rb.DOKill();

        // Disable collisions during dash via DOTween
        rb.isKinematic = true;
        
        // The body is kinematic while the tween runs, so forces do not move it. The completion
        // callback restores physics and lets FixedUpdate move the body again.
        rb.DOMove(targetPos, dashDuration).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            rb.isKinematic = false;
            isDashing = false;
        });
    }
    
    /// <summary>
    /// Leaves any running tween alive; OnDisable kills it with DOKill before calling this.
    /// </summary>
    public void StopDash()
    {
        rb.isKinematic = false;
        isDashing = false;
        
    }
    
    private Vector3 GetMouseWorldPosition()
    {
        Ray ray = mainCamera.ScreenPointToRay(currentMousePosition);

        // The plane passes through the body's current height, so the aim point is always level
        // with the player.
        Plane groundPlane = new Plane(Vector3.up, rb.position);

        // When the ray is parallel to the plane or points away from it, the body's own position is
        // returned. That gives a zero direction, which UpdateRotationTarget ignores.
        if (!groundPlane.Raycast(ray, out float distance))
            return rb.position;

        return ray.GetPoint(distance);
    }
}
