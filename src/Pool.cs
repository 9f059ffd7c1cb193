using System.Collections.Generic;
using UnityEngine;

public partial class Pool<T> where T : Component, IResetable
{
    public T prefab;
    public Transform groupParent;

    public List<T> free;
    public List<T> used;

    public T GetFree()
    {
        T item = null;

        // An empty free list grows the pool, so GetFree does not run out.
        if (free.Count == 0) {
            SpawnNewItem();
        }

        int index = free.Count - 1;
        item = free[index];

        free.RemoveAt(index);
        used.Add(item);

        return item;
    }

    public void Release(T item)
    {
        // Releasing an item that is not in use is ignored, so releasing twice does not add it to
        // the free list twice.
        bool removed = used.Remove(item);

        if (removed) {
            item.Reset();
            free.Add(item);
        }
    }
}
