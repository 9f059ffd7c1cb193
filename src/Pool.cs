/*
 * Keeps prefab instances of one component type in a free list and a used list. GetFree moves an
 * instance from free to used, creating one when free is empty. Release resets an instance and
 * moves it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool<T> where T : Component, IResetable
{
    public T prefab;
    public Transform groupParent;

    public List<T> free;
    public List<T> used;

    public void Initialize(int count, T prefab, Transform groupParent)
    {
        this.prefab = prefab;
        this.groupParent = groupParent;

        free = new List<T>(count);
        used = new List<T>(count);

        for (int index = 0; index < count; index++) {
            SpawnNewItem();
        }
    }

    // Adds a reset (inactive) copy of the prefab to the free list.
    public void SpawnNewItem()
    {
        T item = Object.Instantiate(prefab, groupParent);
        item.Reset();
        free.Add(item);
    }

    public T GetFree()
    {
        if (free.Count == 0) {
            SpawnNewItem();
        }

        int index = free.Count - 1;
        T item = free[index];

        free.RemoveAt(index);
        used.Add(item);

        return item;
    }

    public void Release(T item)
    {
        // Items not in the used list are ignored, so releasing twice cannot put an instance in
        // free twice.
        bool removed = used.Remove(item);

        if (removed) {
            item.Reset();
            free.Add(item);
        }
    }
}
