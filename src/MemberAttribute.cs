/*
 * Marks a target with a display name. The name is either given explicitly or, with no argument,
 * derived from a default by capitalising its first character, as in "health" becoming "Health".
 */
using System;
using UnityEngine;
using static UnityEngine.Events.UnityEvent;

[AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = true)]
public sealed class MemberAttribute : Attribute {
    public bool noName;
    public string name { get; }

    public MemberAttribute() => noName = true;

    public MemberAttribute(string name) {
        noName = false;
        this.name = name;
    }

    /// <summary>
    /// def needs at least one character.
    /// </summary>
    public string GetName(string def) {
        if (noName) {
            return def[0].ToString().ToUpper() + def.Substring(1);
        } else {
            return name;
        }
    }

    public static string GetLabelName(string val) => val[0].ToString().ToUpper() + val.Substring(1);
}
