/*
 * Buffers every collider entering its trigger; World reads and clears the list each fixed step and
 * may disable triggerBox.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnTrigger : MonoBehaviour
{
    public Collider2D triggerBox;

    public SpawnEntry[] spawnEntries;

    [System.NonSerialized]
    public List<Collider2D> triggerEvents = new List<Collider2D>();

    private void OnTriggerEnter2D(Collider2D other)
    {
        triggerEvents.Add(other);
    }
}
