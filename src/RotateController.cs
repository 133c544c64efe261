/*
 * Orbits this object around target about the world up axis each frame. Horizontal "Mouse X" input
 * speeds the turn and narrows the main camera's field of view; with no input, the view widens
 * again.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class RotateController : MonoBehaviour
{
    public Transform target;
    public float rotateSpeed = 5.0f;

    private float x;
    private const float TOLERANCE = 0.0f;

    void Start()
    {
    }

    void Update()
    {
        if (Math.Abs(CrossPlatformInputManager.GetAxis("Mouse X")) > TOLERANCE)
        {
            // Example: with speed 5, input sets a per-frame turn of up to ±10 degrees, eased in at
            // 4×deltaTime.
            x = Mathf.Lerp(x,
                Mathf.Clamp(CrossPlatformInputManager.GetAxis("Mouse X"), -2, 2) * rotateSpeed,
                Time.deltaTime *
                4);
            Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, 37, 45);

            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView,
                37,
                Time.deltaTime * 1);
        }
        else
        {
            // Idle, it eases toward a slow drift of 0.1 degrees per frame at speed 5, widening
            // toward 43.
            x = Mathf.Lerp(x, (rotateSpeed * .02f), Time.deltaTime * 10);
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 43,
                Time.deltaTime * 1);
        }

        transform.RotateAround(target.position, Vector3.up, x);
    }
}
