using UnityEngine;

public class TriggerAttack : MonoBehaviour
{
    [SerializeField] private Collider sphereCollider;

    private Animator animator;

    private void Awake()
    {
        // Cached once in Awake so UpdateAttackAnimation reuses it; this GameObject needs an
        // Animator component.
        animator = GetComponent<Animator>();
    }
    
    public void UpdateAttackAnimation(bool value)
    {
        // Writes the value into the Animator's "Attack_Melee" bool parameter.
        animator.SetBool("Attack_Melee", value);
    }

    public void AttackTriggers()
    {
    }
}
