/*
 * Spawns one PlayerBullet at the muzzle's position and rotation on each performed secondary input,
 * with no cooldown. The muzzle rotation sets the bullet's flight direction.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class PlayerRangedAttack : MonoBehaviour
{
    [SerializeField] private Transform muzzle;
    [SerializeField] private PlayerBullet playerBullet;

    public void OnSecondaryAttack(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            SpawnBullet();
        }
    }

    private void SpawnBullet()
    {
        Instantiate(playerBullet, muzzle.position, muzzle.rotation);
    }
}
