using UnityEngine;

/// <summary>
/// Keeps the offset to its target that it had at Start.
/// </summary>
public class FollowCam : MonoBehaviour
{
    public Transform target;

    private Vector3 offset;

    void Start()
    {
        offset = transform.position - target.position;
    }

    void LateUpdate()
    {
        transform.position = target.position + offset;
    }
}
