using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out pooled instances per prefab, instantiating only when none is free.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    private readonly Dictionary<PoolObject, List<PoolObject>> free = new Dictionary<PoolObject, List<PoolObject>>();

    public T Spawn<T>(T prefab, Transform parent) where T : PoolObject
    {
        if (free.TryGetValue(prefab, out var list) && list.Count > 0)
        {
            var pooled = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            pooled.transform.SetParent(parent, false);
            return (T)pooled;
        }

        var item = Instantiate(prefab, parent);
        item.pool = this;
        item.prefab = prefab;
        return item;
    }

    public void Release(PoolObject item)
    {
        if (!free.TryGetValue(item.prefab, out var list)) free[item.prefab] = list = new List<PoolObject>();
        list.Add(item);
    }
}
