/*
 * Launches a projectile at a fixed velocity along its spawn-time forward. It damages the first
 * trigger contact that has EnemyHealth and then destroys itself. Otherwise it disappears after
 * lifeTime seconds.
 */
using UnityEngine;
[RequireComponent(typeof(Rigidbody))]
public class PlayerBullet : MonoBehaviour
{
    [SerializeField] private float moveSpeed;
    [SerializeField] private float lifeTime = 5;
    [SerializeField] private float damage = 10f;

    private Rigidbody rigidBody;

    private void Awake()
    {
        rigidBody = GetComponent<Rigidbody>();
    }

    private void Start()
    {
        rigidBody.linearVelocity = transform.forward * moveSpeed;
        
        Destroy(gameObject, lifeTime);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Contacts without EnemyHealth leave the bullet flying on.
        if (other.gameObject.TryGetComponent<EnemyHealth>(out EnemyHealth enemyHealth))
        {
            enemyHealth.TakeDamage(damage);
            Destroy(gameObject);
        }
    }
}
