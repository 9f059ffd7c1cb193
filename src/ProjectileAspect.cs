using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooled projectile; records colliders that enter, and Reset hides it and clears them.
/// </summary>
public class ProjectileAspect : MonoBehaviour, IResetable
{
    public Rigidbody2D rigidbody;

    [System.NonSerialized]
    public List<Collider2D> triggerEvents = new List<Collider2D>();

    private void OnTriggerEnter2D(Collider2D other)
    {
        triggerEvents.Add(other);
    }

    void IResetable.Reset()
    {
        gameObject.SetActive(false);
        triggerEvents.Clear();
    }
}
