/*
 * When the player touches a collider tagged Door, it freezes the player, fades the panel to black
 * over 0.5 s, raises OnDoorEntered with that Door, fades back in, stops any dash and re-arms entry
 * one second later.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EnterDoor : MonoBehaviour
{
    [SerializeField] PlayerMovement input;
    [SerializeField] Rigidbody rb;
    [SerializeField] Image fadePanel;

    bool isEntering = false;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Door"))
        {
            // isEntering stays set through both fades and the extra second, so one door touch
            // starts only one transition.
            if (isEntering) { return; }
            input.enabled = false;
            rb.isKinematic = true;
            isEntering = true;
            fadePanel.DOFade(1, 0.5f).onComplete = delegate
            {
                EventManager.GameplayEvents.OnDoorEntered?.Invoke(other.GetComponent<Door>());
                Debug.Log(other.gameObject.name);

                fadePanel.DOFade(0, 0.5f).onComplete = delegate
                {
                    input.StopDash();
                    Invoke(nameof(EnableEnter), 1);
                };
            };
        }
    }
    void EnableEnter()
    {
        isEntering = false;
    }
}
