/*
 * Plays footstep and landing sounds for the player, reading the grounded state from
 * PlayerMovement.instance every frame. A landing sound plays on the frame the grounded flag turns
 * from false to true. Footsteps repeat every stepInterval seconds while there is movement input,
 * horizontal speed above 0.1 and ground contact. Each sound also has its own minimum gap that
 * drops quick repeats, and each plays at a slightly random pitch.
 */
using UnityEngine;

public class FootstepSounds : MonoBehaviour
{
    [SerializeField] private AudioSource footstepSound;
    [SerializeField] private AudioSource footstepLandingSound;

    [SerializeField] private float stepInterval = 0.5f;

    private float minPitch = 0.95f;
    private float maxPitch = 1.05f;

    /// <summary>
    /// Starting as true keeps the first grounded frame from counting as a landing.
    /// </summary>
    private bool groundedState = true;
    private Rigidbody rb;

    private float stepTimer = 0f;

    private float lastFootstepAt = -999f;
    private float minTimeBetweenFootsteps = 0.2f;

    private float lastFootstepLandingAt = -999f;
    private float minTimeBetweenFootstepLandings = 0.5f;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void Update()
    {
        if (!groundedState && PlayerMovement.instance.IsGrounded()) {
            PlayFootstepLanding();
        }

        groundedState = PlayerMovement.instance.IsGrounded();

        bool isMovingInput = Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0;
        bool isMovingVelocity = new Vector3(rb.linearVelocity.x, 0f, rb.linearVelocity.z).magnitude > 0.1f;

        if (isMovingVelocity && isMovingInput && groundedState)
        {
            stepTimer -= Time.deltaTime;

            if (stepTimer <= 0f)
            {
                stepTimer = stepInterval;
                PlayFootstep();
            }
        }
        else
        {
            // Setting the timer to zero makes the first step play at once when movement starts
            // again, not a full interval later.
            stepTimer = 0f;
        }
    }

    private void PlayFootstep()
    {
        if(Time.time < lastFootstepAt + minTimeBetweenFootsteps)
        {
            return;
        }

        lastFootstepAt = Time.time;
        
        footstepSound.pitch = Random.Range(minPitch, maxPitch);
        footstepSound.Play();
    }

    private void PlayFootstepLanding()
    {
        if(Time.time < lastFootstepLandingAt + minTimeBetweenFootstepLandings)
        {
            return;
        }

        lastFootstepLandingAt = Time.time;

        footstepLandingSound.pitch = Random.Range(minPitch, maxPitch);
        footstepLandingSound.Play();
    }
}
