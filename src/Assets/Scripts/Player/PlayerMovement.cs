/*
 * Tuning fields for player movement: walk and sprint speed, crouch height, and a ground check
 * point with its distance and layer mask.
 */
using UnityEngine;

public partial class PlayerMovement : MonoBehaviour
{
    public float speed = 5;
    public float sprintSpeed = 7.6f;

    public float crouchHight = 1.5f;

    public Transform groundChecker;
    public float groundDistance = 0.4f;
    public LayerMask groundMask;
}
