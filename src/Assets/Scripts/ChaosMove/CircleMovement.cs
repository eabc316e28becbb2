/*
 * Orbits the object in the horizontal plane around its starting position; angle is in radians, so
 * a speed of 2 completes a circle in about 3.1 seconds.
 */
using UnityEngine;

public class CircleMovement : MonoBehaviour
{
    Vector3 center;
    public float radius = 2f;
    public float speed = 2f;
    private float angle;

    void Start()
    {
        center = transform.position;
    }

    void Update()
    {
        angle += speed * Time.deltaTime;

        var offset = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
        transform.position = center + offset;
    }
}
