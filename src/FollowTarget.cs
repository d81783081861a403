/*
 * Camera follow: each LateUpdate moves toward the target's XY while keeping the camera's own z,
 * and In returns the instance set in Start.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{
    public static FollowTarget instance;
    public Transform target;
    private Vector3 velocity = Vector3.zero;
    public float smoothTime = 0.15f;

    public static FollowTarget In
    {
        get
        {
            return instance;
        }
    }
    // Use this for initialization
    void Start()
    {
        instance = this;
    }


    // Update is called once per frame
    void LateUpdate()
    {
        if (target == null)
            return;

        Vector3 point = target.position;
        point.z = transform.position.z;
        // smoothTime is a per-frame lerp fraction: 0.15 closes 15% of the remaining gap each
        // frame.
        transform.position = Vector3.Lerp(transform.position, point, smoothTime);

    }
}
