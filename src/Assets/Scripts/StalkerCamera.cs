/*
 * Points a helper transform at the object tagged Player each frame. It then copies that
 * transform's world angles into this object's local rotation, with each axis clamped to the
 * min/max ranges.
 */
using UnityEngine;

public class StalkerCamera : MonoBehaviour
{
    [SerializeField] private Transform lookTransform;
    private Transform player;
    
    public Vector3 min;
    public Vector3 max;
    
    private Vector3 lookVector;

    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        lookTransform.LookAt(player);

        lookVector = lookTransform.eulerAngles;
        Vector3 middle = (min + max) / 2;
        // DeltaAngle makes the angle relative to the middle of the range. With a 0..20 range, 350°
        // becomes -10 and clamps to 0 rather than 20.
        lookVector.x = Mathf.Clamp(middle.x + Mathf.DeltaAngle(middle.x, lookVector.x), min.x, max.x);
        lookVector.y = Mathf.Clamp(middle.y + Mathf.DeltaAngle(middle.y, lookVector.y), min.y, max.y);
        lookVector.z = Mathf.Clamp(lookVector.z, min.z, max.z);
        
        transform.localRotation = Quaternion.Euler(lookVector);
    }
}
