/*
 * After each frame's updates, copies the camera's rotation onto this object so it faces the same
 * way as the view, using Camera.main when no camera is assigned.
 */
using UnityEngine;

public class CanvasRotate : MonoBehaviour
{
    [SerializeField] Camera mainCamera;
    void Start()
    {
        if (!mainCamera)
        {
            mainCamera = Camera.main;
        }
    }
    void LateUpdate()
    {
        transform.rotation = mainCamera.transform.rotation;
    }
}
