/*
 * Draws an inspector field only when a member of the edited object, reached through the
 * dot-separated path in the attribute's Condition, equals the attribute's Value. ShouldShow walks
 * that path by reflection, trying a property and then a field at each step. It shows the field
 * when the condition is empty, when a step is not found or when reflection throws.
 */
using System;
using System.Reflection;
using UnityEditor;
using UnityEngine;

[CustomPropertyDrawer(typeof(ShowIfAttribute))]
public class ShowIfAttributeDrawer : PropertyDrawer
{
    public override void OnGUI(Rect position, SerializedProperty property, GUIContent label)
    {
        ShowIfAttribute showIf = (ShowIfAttribute)attribute;
        bool shouldShow = ShouldShow(showIf, property);

        if (shouldShow)
        {
            EditorGUI.PropertyField(position, property, label);
        }
    }

    private bool ShouldShow(ShowIfAttribute showIf, SerializedProperty property)
    {
        if (string.IsNullOrEmpty(showIf.Condition))
            return true;

        // Each segment names one member: for "a.b", a is read on the target object and b on the
        // value that a returns.
        string[] conditionParts = showIf.Condition.Split('.');
        object currentValue = property.serializedObject.targetObject;

        try
        {
            foreach (string part in conditionParts)
            {
                Type type = currentValue.GetType();

                // Attempt to find the property or field
                PropertyInfo propInfo = type.GetProperty(part, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (propInfo != null)
                {
                    currentValue = propInfo.GetValue(currentValue);
                }
                else
                {
                    FieldInfo fieldInfo = type.GetField(part, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (fieldInfo != null)
                    {
                        currentValue = fieldInfo.GetValue(currentValue);
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            // object.Equals compares the boxed values by type and value, so an int field does not
            // match a Value given as a float.
            return Equals(currentValue, showIf.Value);
        }
        catch
        {
            return true; 
        }
    }
}
