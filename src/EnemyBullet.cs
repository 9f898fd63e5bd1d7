/*
 * Moves an enemy bullet straight along its forward axis, damages a PlayerHealth it enters, and
 * halts on layer 6 colliders. Awake caches the Rigidbody so Start can set the velocity.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class EnemyBullet : MonoBehaviour
{
    [SerializeField] private float speed = 15f;
    [SerializeField] private float lifeTime = 5f; // tự hủy sau bao lâu nếu không trúng gì
    public float damage = 10f;
    [SerializeField] private ParticleSystem hitParticle;
    [SerializeField] private ParticleSystem trailParticle;

    private Rigidbody rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }
    void Start()
    {
        rb.linearVelocity = transform.forward * speed;
        // A bullet that hits nothing is destroyed after lifeTime seconds.
        Destroy(gameObject, lifeTime);
    }
    void OnTriggerEnter(Collider other)
    {
        //Hit player
        if (other.gameObject.TryGetComponent(out PlayerHealth player))
        {
            if (player != null)
            {
                player.TakeDamage(damage);
                hitParticle.Play();
                trailParticle.gameObject.SetActive(false);
                // The half-second delay gives hitParticle time to play before removal.
                Destroy(gameObject, 0.5f);
            }
        }
        else if (other.gameObject.layer == 6)
        {
            hitParticle.Play();
            trailParticle.gameObject.SetActive(false);
            Destroy(gameObject, 0.5f);
        }
        // Colliders that are neither the player nor layer 6 let the bullet fly on.
        else { return; }
        // Stops the bullet at the hit point during that delay.
        rb.linearVelocity = Vector3.zero;
    }
}
