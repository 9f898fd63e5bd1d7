/*
 * Tweens a door panel along local X over one second with a sine ease, to ±5 when opening and
 * ±1.617414 when closing, with the negative sign for panels marked left; local Y and Z go to zero.
 */
using DG.Tweening;
using UnityEngine;

public class DoorAnimation : MonoBehaviour
{
    public bool left;//to define doors in opposite sides
    public void OpenDoor()
    {
        float x;
        if (left)
        {
            x = -5;
        }
        else
        {
            x = 5;
        }
        transform.DOLocalMove(new Vector3(x, 0, 0), 1f).SetEase(Ease.InOutSine);
    }
    public void CloseDoor()
    {
        float x;
        if(left)
        {
            x = -1.617414f;
        }
        else
        {
            x= 1.617414f;
        }
        transform.DOLocalMove(new Vector3(x, 0, 0), 1f).SetEase(Ease.InOutSine);
    }
}
