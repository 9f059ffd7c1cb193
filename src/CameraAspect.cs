/*
 * Camera, rigidbody and shake parts that FollowCamera drives.
 */
using UnityEngine;

public class CameraAspect : MonoBehaviour
{
    public Camera camera;
    public Rigidbody2D rigidbody;
    public CameraShake shake;
}
