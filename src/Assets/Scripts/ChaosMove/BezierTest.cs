/*
 * Moves the object along a chain of cubic Bezier segments, faces it along the curve's tangent, and
 * flips its animator's idle flag at random intervals. Because of ExecuteAlways, it also updates in
 * edit mode.
 */
using UnityEngine;

[ExecuteAlways]
public class BezierTest : MonoBehaviour
{
    /// <summary>
    /// Segment k uses Vertices 3k to 3k+3, so neighbouring segments share an endpoint, and n
    /// segments need 3n+1 entries.
    /// </summary>
    public Transform[] Vertices;
    [Range(0f, 1f)]
    public float t;
    public float speed;

    private int BezierIndex;

    private float timer;
    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }


    void Start()
    {
        t = 0f;
        BezierIndex = 0;
        timer = AnimDelay();
    }

   void Update()
    {
        transform.position = Bezier.GetPoint(
              Vertices[3 * BezierIndex].position,
              Vertices[3 * BezierIndex + 1].position,
              Vertices[3 * BezierIndex + 2].position,
              Vertices[3 * BezierIndex + 3].position, t
            );

        transform.rotation = Quaternion.LookRotation(
              Bezier.GetFirstDerivative(
                     Vertices[3 * BezierIndex].position,
                   Vertices[3 * BezierIndex + 1].position,
                  Vertices[3 * BezierIndex + 2].position,
                  Vertices[3 * BezierIndex + 3].position, t
              )
            );

        // t advances by speed per second, so a speed of 0.5 crosses one segment in two seconds.
        t += Time.deltaTime * speed;
        t = Mathf.Clamp01(t);

        if (t >= 1f)
        {
            t = 0f;
            BezierIndex++;

            // With 7 vertices, index 1 passes (6 <= 3 is false) and index 2 wraps back to 0.
            if (Vertices.Length-1 <= BezierIndex * 3)
            {
                BezierIndex = 0;
            }
        }


        SwitchAnim();
    }

    private void SwitchAnim()
    {
        if (timer < Time.time)
        {
            timer = AnimDelay();
            anim.SetBool("isIdle", !anim.GetBool("isIdle"));
        }
    }

    private float AnimDelay()
    {
        // Next toggle time, 1.5 to 5 seconds from now.
        return Time.time + Random.Range(1.5f, 5f);
    }
}
