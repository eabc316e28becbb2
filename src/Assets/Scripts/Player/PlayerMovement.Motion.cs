/*
 * Moves a player that uses a CharacterController. Move applies walking input, slowed while
 * crouching on the ground, and then applies the gravity it has built up. Jump sets an upward
 * speed, and Crouch starts a change of height that Update carries on each frame. Animator flags
 * and a looping "Movement" sound follow the grounded and input state.
 */
using UnityEngine;

public partial class PlayerMovement : MonoBehaviour
{
    [SerializeField] private CharacterController controller;

    [SerializeField] private float moveSpeed = 5f;
    [SerializeField] private float gravity = -9.81f;
    [SerializeField] private float jumpHeight = 2f;

    [Header("Speed and Scales")] 
    [SerializeField] private float crouchSpeedScale = 0.6f;
    private Animator anim;

    [Header("Crouching")]
    [SerializeField] private float crouchTimer = 1f;
    [SerializeField] private float NormalHeight = 2f;
    [SerializeField] private float CrouchHeight = 1f;
    private bool crouching = false;
    private bool lerpCrouch = false;

    private Vector3 velocity;
    private bool isGrounded;
    
    private void Awake()
    {
        controller = GetComponent<CharacterController>();
        anim = GetComponent<Animator>();
    }

    private void Start()
    {
        AudioManager.instance.SFXPlay("Movement");
    }

    private void Update()
    {
        isGrounded = controller.isGrounded;
        if (lerpCrouch)
        {
            // The crouch timer restarts at zero on each toggle. It counts time since then, and the
            // timer is set back to zero once the change of height ends.
            crouchTimer += Time.deltaTime;
            float p = crouchTimer / 1;
            // Squaring the timer gives an ease-in: after 0.5 s p is 0.25, so the height moves a
            // quarter of the way to its target on that frame. The change stops only after p passes
            // 1.
            p *= p;
            if (crouching)
                controller.height = Mathf.Lerp(controller.height, CrouchHeight, p);
            else
                controller.height = Mathf.Lerp(controller.height, NormalHeight, p);

            if (p > 1)
            {
                lerpCrouch = false;
                crouchTimer = 0f;
            }
        }
    }

    public void Move(Vector2 movementInput)
    {
        anim.SetBool("isMove", (movementInput != Vector2.zero && isGrounded));
        float speed = 1;
        anim.SetBool("isCrouch", (crouching && isGrounded));
        speed *= (crouching && isGrounded ? crouchSpeedScale : 1);
        
        // A small downward speed stays in place while grounded, so the next Move still touches the
        // ground and isGrounded stays true.
        if (isGrounded && velocity.y < 0)
        {
            velocity.y = -2f;
        }

        // The footstep sound is muted unless the player is grounded and the input is non-zero.
        AudioManager.instance.SFXMuting("Movement", !(isGrounded && movementInput != Vector2.zero));
        
        Vector3 move = transform.right * movementInput.x + transform.forward * movementInput.y;
        controller.Move(move * moveSpeed * speed * Time.fixedDeltaTime);

        velocity.y += gravity * Time.fixedDeltaTime;
        controller.Move(velocity * Time.fixedDeltaTime);
    }

    public void Jump()
    {
        if (isGrounded)
        {
            // Solves v = sqrt(2·h·|g|). With the defaults, h = 2 and g = -9.81, this gives about
            // 6.26 upward.
            velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
        }
    }

    public void Crouch()
    {
        // Each call flips the target height. Update then eases toward it.
        crouching = !crouching;
        crouchTimer = 0;
        lerpCrouch = true;
    }
}
