/*
 * Keeps a container's child ListItems in step with a sequence of data items. It reuses existing
 * items that match, spawns missing ones from the pool, sets each item's sibling order to its data
 * position, and returns leftover items to the pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(ObjectPool))]
public class ListLoader : MonoBehaviour {
    public Transform container;
    public ListItem prefab;
    public bool notScenePrefab;
    ObjectPool _pool;
    public ObjectPool pool => _pool ?? (_pool = GetComponent<ObjectPool>());
    public Func<object, ListItem> getPrefab;

    public readonly List<ListItem> currentItems = new List<ListItem>();

    void Awake() {
        if (!notScenePrefab && prefab != null) {
            prefab.SetActive(false);
        }
    }

    public void Clear() {
        foreach (var item in currentItems) {
            Destroy(item.gameObject);
        }
        currentItems.Clear();
    }

    public void UpdateItems(System.Collections.IEnumerable items) {
        // Items still in this copy are unmatched. Each match is removed from it, so an existing
        // item is reused at most once, and whatever remains afterwards is pooled below.
        var itemsCopy = currentItems.ToList();
        int i = 0;
        foreach (object item in items) {
            var res = itemsCopy.Find(e => e.IsEqual(item));
            if (res == null) {
                var prefab = getPrefab != null ? getPrefab(item) : this.prefab;
                res = pool.Spawn(prefab, container);
                res.gameObject.SetActive(true);
                res._SetupLoader(this);
                currentItems.Add(res);
            } else {
                itemsCopy.Remove(res);
            }
            // Example: with current items [A, B] and data [x, y] where B matches x, B moves to
            // index 0, y spawns at index 1, and A is pooled.
            res.transform.SetSiblingIndex(i);
            res._Setup(i, item);
            i++;
        }
        foreach (var item in itemsCopy) {
            currentItems.Remove(item);
            item.Pool();
        }
    }
}
