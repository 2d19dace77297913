using UnityEngine;

public class ThidPersonController : MonoBehaviour
{
    [SerializeField] private float moveSpeed = 5f;       // Speed of movement
    [SerializeField] private float jumpForce = 2.5f;    // Jump height
    [SerializeField] private float gravity = -9.81f; // Gravity strength

    private CharacterController controller;             // Reference to the CharacterController
    private Vector3 velocity;                          // Current velocity of the player
    private bool isGrounded;                           // Whether the player is on the ground
    private Transform cameraTransform;                 // Reference to the camera's transform

    private void Start()
    {
        controller = GetComponent<CharacterController>();
        cameraTransform = Camera.main.transform;
    }

    private void Update()
    {
        // Movement and the vertical pass are two separate Move calls each frame.
        HandleMovement();
        HandleJumpAndGravity();
    }

    private void HandleMovement()
    {
        float moveHorizontal = Input.GetAxis("Horizontal"); // A/D or Left/Right arrow
        float moveVertical = Input.GetAxis("Vertical");     // W/S or Up/Down arrow

        // Calculate movement direction relative to the camera
        Vector3 forward = cameraTransform.forward;
        Vector3 right = cameraTransform.right;

        // Project the directions on the horizontal plane
        forward.y = 0;
        right.y = 0;
        // Flattening before normalizing keeps speed the same when the camera tilts. With the
        // camera looking straight down, forward becomes zero and forward input does nothing.
        forward.Normalize();
        right.Normalize();

        Vector3 moveDirection = forward * moveVertical + right * moveHorizontal;

        // Move the player using the CharacterController
        controller.Move(moveDirection * moveSpeed * Time.deltaTime);

        // Rotate the player to face the movement direction (optional)
        if (moveDirection != Vector3.zero)
        {
            transform.forward = moveDirection.normalized;
        }
    }

    private void HandleJumpAndGravity()
    {
        // Reset vertical velocity if grounded
        if (isGrounded && velocity.y < 0)
        {
            // A small downward pull instead of zero keeps the controller touching the ground, so
            // isGrounded stays true next frame.
            velocity.y = -2f; // Small force to keep the player grounded
        }

        // Handle jumping
        if (Input.GetButtonDown("Jump") && isGrounded)
        {
            // v = sqrt(2·h·g). With jumpForce 2.5 and gravity -9.81 this is about 7.0 units/s,
            // peaking near 2.5 units.
            velocity.y = Mathf.Sqrt(jumpForce * -2f * gravity); // Calculate jump force
        }

        // Apply gravity
        velocity.y += gravity * Time.deltaTime;

        // Apply the velocity to the character
        controller.Move(velocity * Time.deltaTime);

        // Check if the player is grounded
        // Only this vertical pass touches the ground, so the flag is read here, for the next frame.
        isGrounded = controller.isGrounded;
    }
}
