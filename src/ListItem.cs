/*
 * Base for pooled list entries: a ListLoader registers itself, then _Setup stores the index and
 * data and calls Setup. The generic subclass casts data to T and routes equality through a typed
 * override, which defaults to reference equality.
 */
using UnityEngine;

public abstract class ListItem : PoolObject
{
    public ListLoader loader { get; private set; }
    public int index { get; private set; }
    public new object data { get; private set; }

    protected virtual void Setup() { }
    public virtual bool IsEqual(object data) => this.data == data;

    public void _SetupLoader(ListLoader loader)
    {
        this.loader = loader;
    }

    public void _Setup(int index, object data)
    {
        this.index = index;
        this.data = data;
        Setup();
    }
}

public class ListItem<T> : ListItem
{
    public new T data => (T)base.data;
    public sealed override bool IsEqual(object data) => IsEqual((T)data);
    protected virtual bool IsEqual(T data) => base.IsEqual(data);
}
