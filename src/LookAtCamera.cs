/*
 * Sets the parent canvas's world camera to the main camera on wake.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    private Canvas canvas;

    private void Awake()
    {
        canvas = GetComponentInParent<Canvas>();
        canvas.worldCamera = Camera.main;
    }
}
