using UnityEngine;

/*
* This script will allow the player to rotate their camera based on their scroll wheel delta. 
*/
public class RotateOnScroll : MonoBehaviour
{
    // Note: The higher the coefficient, the faster the camera will rotate.
    public float rotationSpeed = 2000f;

    /// <summary>
    /// The turn is scroll delta × rotationSpeed × deltaTime × 10 degrees about the local up axis.
    /// For example, 0.1 × 2000 × 0.016 × 10 = 32 degrees.
    /// </summary>
    private void Update()
    {
        // 1. Read the scroll wheel axis.
        float scrollDelta = Input.GetAxis("Mouse ScrollWheel");
        // 2. Check if the scrollDelta is not zero
        if(scrollDelta != 0f)
        {
            // 3. Calculate the rotement amount, bisaed upon deltaTime & the scrollDelta.
            float rotationAmount = scrollDelta * rotationSpeed * Time.deltaTime * 10f;
            // 4. Rotate the object around the y asis.
            transform.Rotate(Vector3.up, rotationAmount);
        }
    }
}
