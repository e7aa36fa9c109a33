/*
 * Orbits this object around target with mouse movement, keeping it distance units away and facing
 * the target. Start takes yaw and pitch from the current rotation. LateUpdate adds the scaled
 * mouse axes, limits the pitch and places the object behind the target along the rotated -Z axis.
 */
using UnityEngine;
public class UIControl : MonoBehaviour
{

    public Transform target;
    public float distance = 10.0f;

    public float xSpeed = 250.0f;
    public float ySpeed = 120.0f;

    public float yMinLimit = -20.0f;
    public float yMaxLimit = 80.0f;

    private float x;
    private float y;

    // Use this for initialization
    void Start()
    {
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;
    }

    void LateUpdate()
    {

        if (target != null)
        {
            // The mouse axes are scaled by speed and a fixed 0.02 factor, not by deltaTime.
            x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
            y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;

            y = ClampAngle(y, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(y, x, 0);
            Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

            transform.rotation = rotation;
            transform.position = position;
        }
    }

    /// <summary>
    /// The angle wraps by 360 at most once before clamping, so -380 becomes -20; angles already
    /// within ±360 are only clamped.
    /// </summary>
    float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
