/*
 * Deals fixed damage each time a collider carrying EnemyHealth enters the sword's trigger.
 */
using UnityEngine;

public class Sword : MonoBehaviour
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
