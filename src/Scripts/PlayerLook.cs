/*
 * Applies mouse look by adding up yaw and pitch from the mouse axes. The full rotation goes on
 * this transform, and orientation receives the yaw only.
 */
using UnityEngine;

public class PlayerLook : MonoBehaviour
{
    [SerializeField] private Transform orientation;
    private float sensitivity = .7f;

    private float xRotation;
    private float yRotation;

    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    private void Update()
    {
        float mouseX = Input.GetAxisRaw("Mouse X") * sensitivity;
        float mouseY = Input.GetAxisRaw("Mouse Y") * sensitivity;

        yRotation += mouseX;
        xRotation -= mouseY;

        // Clamping pitch to between -90 and 90 degrees stops the view from flipping over the top
        // or bottom.
        xRotation = Mathf.Clamp(xRotation, -90, 90);

        transform.rotation = Quaternion.Euler(xRotation, yRotation, 0);
        orientation.rotation = Quaternion.Euler(0, yRotation, 0);
    }
}
