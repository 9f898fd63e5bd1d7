/*
 * Drives one enemy with a two-state machine. In Chase it steers its NavMeshAgent toward the object
 * tagged Player; in Attack it stands still, turns to face the player and attacks whenever the
 * cooldown has passed. Entering Attack needs the player within range and an unblocked ray, and
 * losing either sends the enemy back to Chase. Melee enemies only fire an animator trigger, with
 * damage dealt later through PlayParticle, while every other type spawns EnemyBullet projectiles
 * that carry this enemy's damage value.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyAI : MonoBehaviour
{
    [Header("Movement")]
    [SerializeField] float speed = 3.5f;
    [SerializeField] float range = 2f;

    [SerializeField] LayerMask obstacleMask;

    [Header("Combat")]
    [SerializeField] float attackCooldown = 1.5f;
    [SerializeField] GameObject projectilePrefab;
    [SerializeField] Transform firePointRight;
    [SerializeField] Transform firePointLeft;
    [SerializeField] float damage;

    [Header("Animation")]
    Animator animator;
    
    [Header("VFX")]
    [Tooltip("This is for ranged and for melee")]
    [SerializeField] ParticleSystem particleSystemRight;
    [Tooltip("Can leave empty")]
    [SerializeField] ParticleSystem particleSystemLeft;
    [SerializeField] EnemyType enemyType;
    NavMeshAgent agent;
    GameObject playerTarget;
    float lastAttackTime;
    State currentState;
    enum State { Chase, Attack }

    void Awake()
    {
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        agent.speed = speed;
        playerTarget = GameObject.FindGameObjectWithTag("Player");
    }

    void Start()
    {
        currentState = State.Chase;
    }

    void Update()
    {
        // Every later step reads the player's transform, so if Awake found no Player-tagged object
        // the enemy does nothing.
        if (playerTarget == null) { return; }

        float distanceToTarget = Vector3.Distance(transform.position, playerTarget.transform.position);
        bool hasLineOfSight = HasLineOfSight();

        switch (currentState)
        {
            case State.Chase:
                agent.SetDestination(playerTarget.transform.position);
                // Example with range 2: at 1.8 units and no obstacle hit, the next frame runs
                // Attack; at 2.1 units it keeps chasing.
                if (distanceToTarget <= range && hasLineOfSight)
                {
                    currentState = State.Attack;
                }
                break;
            case State.Attack:
                // The agent is halted on each Attack frame so the enemy holds its position while
                // it faces the player.
                agent.isStopped = true;
                Vector3 direction = (playerTarget.transform.position - transform.position).normalized;
                // Zeroing y keeps the enemy upright, turning it only around the vertical axis.
                direction.y = 0;
                transform.rotation = Quaternion.LookRotation(direction);

                if (distanceToTarget > range || !hasLineOfSight)
                {
                    // Only leaving Attack restarts the agent, so the spawn hold of EnemySpawning lasts.
                    agent.isStopped = false;
                    currentState = State.Chase;
                    return;
                }
                // lastAttackTime starts at 0, so with the 1.5 s default the first attack comes at
                // once if the game has already run 1.5 s; after that, attacks are at least 1.5 s
                // apart.
                if (Time.time >= lastAttackTime + attackCooldown)
                {
                    Attack();
                    lastAttackTime = Time.time;
                }
                break;
        }
    }
    void Attack()
    {
        if(enemyType == EnemyType.Melee)
        {
            if (animator)
            {
                animator.SetTrigger("Attack_Melee");
            }
            else
            {
                Debug.LogWarning("Animator component is missing on EnemyAI.");
            }
            Debug.Log("Melee Attack");
        }
        else
        {
            Shoot();
            Debug.Log("Ranged Attack");
        }
    }

    /// <summary>
    /// Plays the right effect and the optional left one. For melee enemies this is also where the
    /// hit lands, and only if the player is still closer than range when it runs, so a player who
    /// stepped away after the trigger takes no damage.
    /// </summary>
    public void PlayParticle()
    {
        particleSystemRight.Play();
        if(particleSystemLeft != null)
        {
            particleSystemLeft.Play();
        }

        if (enemyType == EnemyType.Melee && Vector3.Distance(transform.position, playerTarget.transform.position) < range)
        {
            PlayerHealth playerHealth = playerTarget.GetComponent<PlayerHealth>();
            if (playerHealth)
            {
                playerHealth.TakeDamage(damage);
            }
        }
        
    }
    public void StopParticle()
    {
        particleSystemRight.Stop();
        if (particleSystemLeft != null)
        {
            particleSystemLeft.Stop();
        }
    }
    void Shoot()
    {
        // Without a prefab or a right fire point nothing happens, not even the animation trigger.
        if (!projectilePrefab || !firePointRight) { return; }
        if (animator)
        {
            animator.SetTrigger("Attack_Ranged");
        }
        else
        {
            Debug.LogWarning("Animator component is missing on EnemyAI.");
        }

        GameObject projectileRight = Instantiate(projectilePrefab, firePointRight.position, firePointRight.rotation);
        // The left projectile is optional; each spawned bullet gets this enemy's damage through
        // its EnemyBullet component.
        GameObject projectileLeft = firePointLeft ? Instantiate(projectilePrefab, firePointLeft.position, firePointLeft.rotation) : null;

        projectileRight.GetComponent<EnemyBullet>().damage = damage;
        if (projectileLeft) projectileLeft.GetComponent<EnemyBullet>().damage = damage;
    }
    bool HasLineOfSight()
    {
        Vector3 origin = transform.position;
        Vector3 direction = playerTarget.transform.position - origin;
        Debug.DrawRay(origin, direction, Color.red);

        // Only obstacles within range along the ray count, so a player farther away still reads as
        // visible; the distance check in Update covers that case.
        if (Physics.Raycast(origin, direction, out RaycastHit hit, range, obstacleMask))
        {
            Debug.Log(hit.collider.gameObject.name);
            return false;
        }
        return true;
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, range);
    }

    /// <summary>
    /// Selects the attack path in Attack: Melee uses the animator trigger, while Range and Boss
    /// both go through Shoot.
    /// </summary>
    public enum EnemyType
    {
        Melee, Range, Boss
    }
}
