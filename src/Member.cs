/*
 * Wraps the components of one type found on registered GameObjects so they can be driven as a
 * group. Register runs Cast on an object and keeps the result when it is not null. value is the
 * first kept component, or the default when none are kept. Typed subclasses read through value and
 * write through For, so reads come from the first component while writes reach every one.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;

public class Member {
    public List<string> names;

    public virtual void Register(GameObject obj) { }
    /// <summary>
    /// The untyped base accepts nothing; Member&lt;T&gt; overrides this to accept any object that
    /// Cast resolves.
    /// </summary>
    public virtual bool CanRegister(GameObject obj) => false;
}

public class Member<T> : Member {
    public List<T> comps = new List<T>();

    public T value {
        get {
            if (comps.Count > 0) {
                return comps[0];
            } else {
                return default(T);
            }
        }
    }

    /// <summary>
    /// GameObjectMember overrides this to keep the object itself instead of a component.
    /// </summary>
    protected virtual T Cast(GameObject obj) => obj.GetComponent<T>();

    public void For(UnityAction<T> action) {
        foreach (var comp in comps) {
            action(comp);
        }
    }

    public override void Register(GameObject obj) {
        base.Register(obj);
        var t = Cast(obj);
        if (t != null) {
            comps.Add(t);
        }
    }

    public override bool CanRegister(GameObject obj) => Cast(obj) != null;
}

public class GameObjectMember : Member<GameObject> {
    public bool activeSelf => value.activeSelf;
    protected override GameObject Cast(GameObject obj) => obj;

    public void SetActive(bool value) {
        For(e => e.SetActive(value));
    }
}

public class TransformMember : Member<Transform> {
    /// <summary>
    /// Getters dereference value, so they need at least one registered Transform. Setters on an
    /// empty member do nothing.
    /// </summary>
    public Transform parent {
        get => value.parent;
        set {
            For(e => e.parent = value);
        }
    }
    public Vector3 position {
        get => value.position;
        set {
            For(e => e.position = value);
        }
    }
    public Quaternion rotation {
        get => value.rotation;
        set {
            For(e => e.rotation = value);
        }
    }
    public Vector3 localPosition {
        get => value.localPosition;
        set {
            For(e => e.localPosition = value);
        }
    }
    public Quaternion localRotation {
        get => value.localRotation;
        set {
            For(e => e.localRotation = value);
        }
    }

    public Vector3 localScale {
        get => value.localScale;
        set {
            For(e => e.localScale = value);
        }
    }
}

public class TextMember : Member<TextAdaptor> {
    /// <summary>
    /// Caches the last text set, so the getter returns it without reading any TextAdaptor, even
    /// when none are registered.
    /// </summary>
    string _text;
    public string text {
        get => _text;
        set => SetText(value);
    }

    public void SetText(string text) {
        _text = text;
        For(e => e.text = text);
    }

    public Color color {
        get => value.color;
        set {
            For(e => e.color = value);
        }
    }
}

public class ListLoaderMember : Member<ListLoader> {
    public void UpdateItems(System.Collections.IEnumerable items) {
        For(e => e.UpdateItems(items));
    }

    public void Clear() {
        For(e => e.Clear());
    }
}

public class ImageMember : Member<Image> {
    public Sprite sprite {
        get => value.sprite;
        set => For(e => e.sprite = value);
    }

    public Color color {
        get => value.color;
        set => For(e => e.color = value);
    }
}
