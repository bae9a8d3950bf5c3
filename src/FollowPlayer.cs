/*
 * Snaps this object onto the target's position every frame.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    public Transform tgt;
    void Update()
    {
        transform.position = tgt.position;
    }
}
