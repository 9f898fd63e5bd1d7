/*
 * Deals its fixed damage each time a collider carrying EnemyHealth enters this object's trigger.
 */
using UnityEngine;

public class PlayerSphereDetector : MonoBehaviour
{
    [SerializeField] private float damage;
    private void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent<EnemyHealth>(out EnemyHealth enemyHealth))
        {
            enemyHealth.TakeDamage(damage);
        }
    }
}
