using UnityEngine;

/// <summary>
/// Object an ObjectPool spawns; Pool hides it and hands it back for reuse.
/// </summary>
public class PoolObject : MonoBehaviour
{
    public ObjectPool pool;
    public PoolObject prefab;

    public void SetActive(bool value)
    {
        gameObject.SetActive(value);
    }

    /// <summary>
    /// An object that came from no pool is destroyed.
    /// </summary>
    public void Pool()
    {
        SetActive(false);
        if (pool != null) pool.Release(this);
        else Destroy(gameObject);
    }
}
