/*
 * Buffers colliders that enter its trigger until a reader such as Audio clears them.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerZone : MonoBehaviour
{
    [System.NonSerialized]
    public List<Collider2D> triggerEvents = new List<Collider2D>();

    private void OnTriggerEnter2D(Collider2D other)
    {
        triggerEvents.Add(other);
    }
}
