/*
 * Shakes a transform around the local position saved on enable. Each frame it offsets the
 * transform by a random point inside a sphere of radius shakeAmount, until shakeDuration, reduced
 * by deltaTime times decreaseFactor, reaches 0. It then restores the position and disables itself.
 */
using UnityEngine;
public class CameraShake : MonoBehaviour
{
    // Transform of the camera to shake. Grabs the gameObject's transform
    // if null.
    public Transform camTransform;

    public float shakeDuration = 0f;

    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    private Vector3 originalPos;


    void Awake()
    {
        if (camTransform == null) {
            camTransform = GetComponent<Transform>();
        }
    }

    void OnEnable()
    {
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (shakeDuration > 0) {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            shakeDuration -= Time.deltaTime * decreaseFactor;
        } else {
            shakeDuration = 0f;
            enabled = false;
            camTransform.localPosition = originalPos;
        }
    }
}
