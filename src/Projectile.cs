/*
 * On a trigger contact with an object that has EnemyHealth, deals damage and destroys itself;
 * other contacts are ignored.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float damage;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.TryGetComponent(out EnemyHealth enemy))
        {
            enemy.TakeDamage(damage);
            Destroy(gameObject);
        }
    }
}
