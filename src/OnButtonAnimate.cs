/*
 * Plays a press animation with DOTween: shrinks to endScale, then grows back to startScale, each
 * over duration seconds. The serialized OnClick event fires only after both tweens finish, about
 * 0.3 seconds with the defaults.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class OnButtonAnimate : MonoBehaviour
{
    [SerializeField] private UnityEvent OnClick;

    [Space(20)]
    [SerializeField] private float startScale = 1;
    [SerializeField] private float endScale = 0.8f, duration = 0.15f;

    public void OnClickAnimate() 
    {
        transform.DOScale(endScale, duration).OnComplete(() =>
        {
            transform.DOScale(startScale, duration).OnComplete(() => 
            {
                OnClick.Invoke();
            });
        } );
    }
}
