using UnityEngine;

/*
* This script will spawn a line circle and face it towards the camera.
*/

public class BillboardLineRendererCircle : MonoBehaviour
{
    // Public Variables
    public Color color = Color.black;   // The line color.

    public float width = 1;             // The width of the line.

    /// <summary>
    /// Must be at least 1, because the angle step is 2π divided by this value. The renderer holds
    /// numSegments + 1 points so that the last point repeats the first and closes the loop. For
    /// example, 50 segments give 51 points about 0.126 radians apart.
    /// </summary>
    public int numSegments = 50;        // The amount of resolution that should be on the line (number of lines).

    /// <summary>
    /// This is a local-space radius, since useWorldSpace is turned off, so the object's scale also
    /// scales the circle.
    /// </summary>
    public float radius = .5f;          // The radius of the circle.

    // Private Variables
    private LineRenderer _lineRenderer; // The LineRenderer component.



    // Start is called before the first frame update
    private void Start()
    {
        // Collect the line renderer.
        _lineRenderer = this.gameObject.GetComponent<LineRenderer>();

        // If the line renderer exists, quit
        if(_lineRenderer != null)
        {
            // An existing LineRenderer is kept as it is. Its material, width and positions are
            // left alone, so these public fields only take effect when this script adds the
            // component.
            return;
        }

        // Else, add a new LineRenderer
        _lineRenderer = this.gameObject.AddComponent<LineRenderer>();

        // Creating a new Line Renderer Material instance & applying it
        _lineRenderer.materials = new Material[]
        {
            new Material(Shader.Find("Universal Render Pipeline/Unlit"))
            {
                // The color is baked into a new material instance once, so later changes to the
                // color field only show after Reinitialize.
                color = this.color      // Set the shader's color to the public color variable
            }
        };

        // Set the widths to the public variable: width
        _lineRenderer.startWidth = width * .01f;
        _lineRenderer.endWidth = width * .01f;

        /*
        * To create a circle with a LineRenderer, we need one extra line.
        */
        _lineRenderer.positionCount = numSegments + 1;

        // Don't use world space - we want to modify the positions relative to the object
        _lineRenderer.useWorldSpace = false;

        /*
        * Instead of hard-coding line positions, we're going to set them using math.
        * This will create an algorithm we can use with will scale with the # of lines and
        * precessely create the circle shape. The x and y positions of each point come from
        * the cos and sin of its angle.
        */

        // 1. Find the angle increment we want.
        // We want to skip this amount of radians between each point.
        float angleIncrement = 2 * Mathf.PI / numSegments;

        // Keep track of the angle
        float angle = 0;

        // Loop through and set the circle points.
        for(int i = 0; i < numSegments + 1; i++)
        {
            // Find the cos and sin of the angle
            float cosAngle = Mathf.Cos(angle);
            // At i = numSegments the angle has added up to 2π, so the final point lands back on
            // (radius, 0), up to float rounding.
            float sinAngle = Mathf.Sin(angle);

            // Create the Vector3 point
            Vector3 point = new Vector3(cosAngle, sinAngle, 0);

            // Multiply the point by a radius size
            // Note: we need to multiply the point (1x, 1y) by the radius size FIRST to simplify the algorithm
            _lineRenderer.SetPosition(i, point * radius);

            // Increment the angle
            angle += angleIncrement;
        }
    }

    // This method will remake the circle based on any new information.
    [ContextMenu("Reinitialize")]
    private void Reinitialize()
    {
        // If there is already a LineRenderer, destroy it.
        if(_lineRenderer != null)
        {
            // DestroyImmediate removes the component right away, so the GetComponent call in Start
            // finds nothing and builds a fresh renderer from the current fields.
            DestroyImmediate(_lineRenderer);
        }

        // Restart & Run an update frame
        Start(); Update();
    }

    // Lastly, we want the circle to look towards the camera - making it look like a 2D textured circle.
    private void Update()
    {
        //----- THE MOST IMPORTANT PART -----
        // We're going to keep the circle over the camera;
        transform.LookAt(Camera.main.transform);
        // Now, rotate it so it's not completely backwards
        transform.Rotate(0, 180, 0);
    }
}
