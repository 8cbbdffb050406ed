using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Shown while open and hidden when closed; opens and closes through its PanelGroup when it has
/// one. On Awake it binds its Member fields and [Member] methods to the objects below it by name.
/// </summary>
public class Panel : MemberBinderContext
{
    public bool isOpen { get; private set; }
    public UnityAction onOpen;
    public UnityAction onClose;

    public PanelGroup panelGroup => GetComponentInParent<PanelGroup>(true);

    private void Awake()
    {
        foreach (var setup in GetComponents<IPanelSetup>())
        {
            setup.SetupPanel(this);
        }
        BindMembers();
    }

    protected virtual void Update()
    {
    }

    public void OpenPanel()
    {
        if (panelGroup != null) panelGroup.Open(this);
        else Show();
    }

    public void ClosePanel()
    {
        if (panelGroup != null) panelGroup.Close(this);
        else Hide();
    }

    public void Show()
    {
        isOpen = true;
        gameObject.SetActive(true);
        onOpen?.Invoke();
    }

    public void Hide()
    {
        isOpen = false;
        gameObject.SetActive(false);
        onClose?.Invoke();
    }

    /// <summary>
    /// Objects below the panel, inactive too, without entering another MemberBinderContext.
    /// </summary>
    private void Collect(Transform parent, List<GameObject> found)
    {
        foreach (Transform child in parent)
        {
            if (child.GetComponent<MemberBinderContext>() != null) continue;
            found.Add(child.gameObject);
            Collect(child, found);
        }
    }

    private void BindMembers()
    {
        var objects = new List<GameObject>();
        Collect(transform, objects);
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        foreach (var field in GetType().GetFields(flags).Where(f => typeof(Member).IsAssignableFrom(f.FieldType)))
        {
            var member = (Member)field.GetValue(this) ?? (Member)Activator.CreateInstance(field.FieldType);
            field.SetValue(this, member);
            var attributes = field.GetCustomAttributes<MemberAttribute>().ToList();
            member.names = attributes.Count > 0
                ? attributes.Select(e => e.GetName(field.Name)).ToList()
                : new List<string> { MemberAttribute.GetLabelName(field.Name) };
            foreach (var obj in objects.Where(e => member.names.Contains(e.name) && member.CanRegister(e)))
            {
                member.Register(obj);
            }
        }

        foreach (var method in GetType().GetMethods(flags))
        {
            var names = method.GetCustomAttributes<MemberAttribute>().Select(e => e.GetName(method.Name)).ToList();
            foreach (var obj in objects.Where(e => names.Contains(e.name)))
            {
                var button = obj.GetComponent<Button>();
                if (button != null) button.onClick.AddListener(() => method.Invoke(this, null));
            }
        }
    }
}
