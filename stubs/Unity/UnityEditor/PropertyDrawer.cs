// Stand-in for the few UnityEditor types that the project's ShowIfAttributeDrawer uses. There is no editor here: the drawer
// compiles, nothing calls it.
using System;
using UnityEngine;

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class CustomPropertyDrawer : Attribute
    {
        public readonly Type type;
        public CustomPropertyDrawer(Type type) { this.type = type; }
    }

    public abstract class PropertyDrawer
    {
        public PropertyAttribute attribute { get; internal set; }
        public virtual void OnGUI(Rect position, SerializedProperty property, GUIContent label) { }
    }

    public class SerializedObject
    {
        public UnityEngine.Object targetObject { get; }
    }

    public class SerializedProperty
    {
        public SerializedObject serializedObject { get; }
    }

    public static class EditorGUI
    {
        // Nothing is drawn without an editor; the field shows no expanded children.
        public static bool PropertyField(Rect position, SerializedProperty property, GUIContent label) => false;
    }
}
