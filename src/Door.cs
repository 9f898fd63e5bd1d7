/*
 * Switches a doorway between closed, with its solid collider on, and open, with only its trigger
 * collider on, and moves the sliding panels found nearby. Panels are located by a sphere overlap
 * on the given layer and driven through any DoorAnimation on a hit collider or its parents. IsOpen
 * reads the trigger's state, so it reflects the last OpenDoor or CloseDoor call.
 */
using UnityEngine;
using UnityEngine.Events;

public class Door : MonoBehaviour
{
    public Transform exitPos;
    public Door oppositeDoor;
    [SerializeField] BoxCollider b_collider;
    [SerializeField] BoxCollider b_trigger;
    [SerializeField] LayerMask layer;

    public void OpenDoor()
    {
        b_collider.enabled = false;
        b_trigger.enabled = true;
        Collider[] cols = Physics.OverlapSphere(transform.position, 1f, layer, QueryTriggerInteraction.Collide);
        for(int i = 0; i < cols.Length; i++)
        {
            Debug.Log(cols[i]);
            DoorAnimation doorAnim =
                cols[i].GetComponent<DoorAnimation>() ?? cols[i].GetComponentInParent<DoorAnimation>();

            if (doorAnim != null)
            {
                doorAnim.OpenDoor();
            }
        }           
    }
    public void CloseDoor()
    {
        b_collider.enabled = true;
        b_trigger.enabled = false;
        // Closing searches a radius of 3 rather than 1, so it can reach panels that opening would
        // miss; the gizmo shows only the 1-unit radius.
        Collider[] cols = Physics.OverlapSphere(transform.position, 3f, layer, QueryTriggerInteraction.Collide);
        for (int i = 0; i < cols.Length; i++)
        {
            Debug.Log(cols[i]);
            DoorAnimation doorAnim =
                cols[i].GetComponent<DoorAnimation>() ?? cols[i].GetComponentInParent<DoorAnimation>();

            if (doorAnim != null)
            {
                doorAnim.CloseDoor();
            }
        }
    }

    public bool IsOpen()
    {
        if (b_trigger.enabled)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, 1f);
    }
}
