/*
 * Marks fields with a read-only help text through a Unity PropertyAttribute.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field, Inherited = true)]
public class HelpAttribute : PropertyAttribute
{
    public readonly string text;

    public HelpAttribute(string text)
    {
        this.text = text;
    }
}
