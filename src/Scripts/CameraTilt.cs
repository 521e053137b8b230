using UnityEngine;

/* 
 * Tilts the camera while strafing by adjusting its localRotation.z.
 * Attach this script to a child of the player's root GameObject.
 */
public class CameraTilt : MonoBehaviour
{
    [SerializeField] private float tiltAmount = 5f;           // Max tilt angle
    [SerializeField] private float tiltSpeed = 5f;            // Smoothing speed
    private float currentTilt = 0f;
    private float targetTilt = 0f;

    private void Update()
    {
        // This is negated so that pressing right (+1) rolls toward -tiltAmount.
        targetTilt = -Input.GetAxisRaw("Horizontal") * tiltAmount;
        currentTilt = Mathf.Lerp(currentTilt, targetTilt, tiltSpeed * Time.deltaTime);
        // This replaces the whole local rotation, so any pitch or yaw on this object is always
        // reset to zero.
        transform.localRotation = Quaternion.Euler(0f, 0f, currentTilt);
    }
}
