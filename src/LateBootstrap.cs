/*
 * Forwards Unity's frame and physics-step callbacks into GameLoop.
 */
using UnityEngine;

public class LateBootstrap : MonoBehaviour
{
    void Update()
    {
        GameLoop.Update();
    }

    void FixedUpdate()
    {
        GameLoop.FixedUpdate();
    }
}
