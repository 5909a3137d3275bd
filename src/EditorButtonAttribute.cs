using System;

/// <summary>
/// Marks a method that the editor shows as a button in the inspector, to run it by hand.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class EditorButtonAttribute : Attribute
{
}
