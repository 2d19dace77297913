using UnityEngine;

/// <summary>
/// Player ball. The stick rolls it on x/z at its roll speed times the powerup speed multiplier,
/// and Jump bounces it while grounded. Actions.Rotate.Value holds this frame's stick for FullFacial.
/// </summary>
public class BallController : MonoBehaviour
{
    public class StickAction
    {
        public Vector2 Value;
    }

    public class PlayerActions
    {
        public StickAction Rotate = new StickAction();
    }

    public PlayerActions Actions = new PlayerActions();
    [SerializeField] private float rollSpeed = 5f;       // Roll speed on x/z
    [SerializeField] private float bounceHeight = 1f;    // Bounce height before the multiplier
    [SerializeField] private float gravity = -9.81f;     // Gravity strength

    private CharacterController controller;
    private PlayerPowerupController powerup;
    private Vector3 velocity;

    void Awake()
    {
        controller = GetComponent<CharacterController>();
        powerup = GetComponent<PlayerPowerupController>();
    }

    void Update()
    {
        Actions.Rotate.Value = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        Vector3 roll = new Vector3(Actions.Rotate.Value.x, 0, Actions.Rotate.Value.y);

        // Bounce and gravity as ThidPersonController jumps, the height scaled by the bounce boost.
        // isGrounded still tells of last frame's vertical Move: the roll along the ground touches nothing.
        if (controller.isGrounded && velocity.y < 0)
        {
            velocity.y = -2f;
        }
        if (Input.GetButtonDown("Jump") && controller.isGrounded)
        {
            velocity.y = Mathf.Sqrt(bounceHeight * powerup.bounceMultiplier * -2f * gravity);
        }
        velocity.y += gravity * Time.deltaTime;
        controller.Move(roll * rollSpeed * powerup.speedMultiplier * Time.deltaTime);
        controller.Move(velocity * Time.deltaTime);
    }
}
