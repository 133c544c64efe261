using System;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Orbits this transform around target's vertical axis by x degrees every frame.
/// </summary>
public class RotateController : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform target;
    public float rotateSpeed = 5.0f;

    private float x;
    private float y;
    private const float TOLERANCE = 0.0f;

    void Start()
    {
    }

    void Update()
    {
        if (Math.Abs(CrossPlatformInputManager.GetAxis("Mouse X")) > 0)
        {
            // Drag input is clamped to ±2, scaled by rotateSpeed and eased in. FOV narrows toward
            // 37 while dragging.
            x = UnityEngine.Mathf.Lerp(x,
                UnityEngine.Mathf.Clamp(CrossPlatformInputManager.GetAxis("Mouse X"), -2, 2) * rotateSpeed,
                UnityEngine.Time.deltaTime *
                4);
            UnityEngine.Camera.main.fieldOfView = UnityEngine.Mathf.Clamp(UnityEngine.Camera.main.fieldOfView, 37, 45);

            UnityEngine.Camera.main.fieldOfView = UnityEngine.Mathf.Lerp(UnityEngine.Camera.main.fieldOfView,
                37,
                UnityEngine.Time.deltaTime * 1);
        }
        else
        {
            // With no input it drifts at rotateSpeed × 0.02, which is 0.1 with the default of 5.
            // FOV widens toward 43.
            x = UnityEngine.Mathf.Lerp(x, (rotateSpeed * .02f), UnityEngine.Time.deltaTime * 10);
            UnityEngine.Camera.main.fieldOfView = UnityEngine.Mathf.Lerp(UnityEngine.Camera.main.fieldOfView, 43,
                UnityEngine.Time.deltaTime * 1);
        }

        transform.RotateAround(target.position, UnityEngine.Vector3.up, x);
    }
}
