using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float speed = 5;
    public float gravity = -9.81f;
    public float jumpHeight = 3;
    public float sprintSpeed = 7.6f;

    public float crouchHight = 1.5f;

    public Transform groundChecker;
    public float groundDistance = 0.4f;
    public LayerMask groundMask;

    CharacterController controller;

    Vector3 velocity;
    bool isGrounded;

    void Awake()
    {
        controller = GetComponent<CharacterController>();
    }

    void Update()
    {
        isGrounded = Physics.CheckSphere(groundChecker.position, groundDistance, groundMask);

        if (isGrounded && velocity.y < 0)
        {
            velocity.y = -2f;
        }
        if (!isGrounded)
        {
            controller.height = crouchHight * 2;
            controller.center = new Vector3(0f, crouchHight * -1f, 0f);
            GetComponentInChildren<Camera>().transform.localPosition = new Vector3(0f, -crouchHight * 0.62f, 0f);
        }
    }

    public void Move(Vector2 input)
    {
        Vector3 move = transform.right * input.x + transform.forward * input.y;

        controller.Move(move * speed * Time.deltaTime);

        velocity.y += gravity * Time.deltaTime;

        controller.Move(velocity * Time.deltaTime);
    }

    public void Jump()
    {
        if (isGrounded)
        {
            velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
        }
    }

    public void Crouch()
    {
        if (isGrounded)
        {
            controller.height = crouchHight;
            controller.center = new Vector3(0f, crouchHight * -0.5f, 0f);
            GetComponentInChildren<Camera>().transform.localPosition = new Vector3(0f, crouchHight * 0.38f, 0f); ;
        }
    }
}
