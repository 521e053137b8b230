/*
 * Moves a Rigidbody player: each physics step pushes it along the orientation's forward and right
 * axes. Each frame a short downward ray decides grounding, which plays a landing bob when it turns
 * true and lets held Space jump with an impulse once the cooldown has passed.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public static PlayerMovement instance;

    [SerializeField] private Transform orientation;

    [SerializeField] private float moveSpeed = 30f;

    [SerializeField] private float jumpForce = 6f;
    [SerializeField] private float jumpCooldown = 0.25f;
    /// <summary>
    /// Set far in the past so the first jump is not held back by the cooldown.
    /// </summary>
    private float lastJumpAt = -999f;

    [SerializeField] private float playerHeight = 2f;
    [SerializeField] private LayerMask groundMask;

    private bool wasGrounded = true;
    private Rigidbody rb;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void Update()
    {
        bool grounded = IsGrounded();

        // We landed
        if (grounded && !wasGrounded) JumpBob.instance.PlayLandBob();
        wasGrounded = grounded;

        if (Input.GetKey(KeyCode.Space) && grounded && Time.time >= lastJumpAt + jumpCooldown) { Jump(); }
    }

    private void FixedUpdate()
    {
        Vector3 moveDirection = orientation.forward * Input.GetAxisRaw("Vertical") + orientation.right * Input.GetAxisRaw("Horizontal");
        // Normalizing keeps diagonal input from pushing harder than one axis alone.
        rb.AddForce(moveDirection.normalized * moveSpeed);
    }

    private void Jump()
    {
        lastJumpAt = Time.time;

        rb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
        JumpBob.instance.PlayJumpBob();
    }

    public bool IsGrounded()
    {
        // With playerHeight 2 the ray runs 1.2 from the centre, reaching 0.2 below the feet.
        return Physics.Raycast(transform.position, Vector3.down, playerHeight * 0.5f + 0.2f, groundMask);
    }
}
