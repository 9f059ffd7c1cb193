using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's body; records colliders that enter, and Player clears the list each fixed step.
/// </summary>
public class PlayerAspect : MonoBehaviour
{
    public Rigidbody2D rigidbody;

    [System.NonSerialized]
    public List<Collider2D> triggerEvents = new List<Collider2D>();

    private void OnTriggerEnter2D(Collider2D other)
    {
        triggerEvents.Add(other);
    }
}
