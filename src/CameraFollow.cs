/*
 * Keeps the camera at the offset it had from the target at start, moving it on each physics step.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField]
    private Transform target;

    private Vector3 camOffset;

    void Start()
    {
        camOffset = transform.position - target.position;
    }

    void FixedUpdate()
    {
        transform.position = target.position + camOffset;
    }
}
