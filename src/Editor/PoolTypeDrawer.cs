using System;
using System.Linq;
using UnityEditor;
using UnityEngine;

namespace BelmeZa
{
    /// <summary>
    /// Draws a field marked [PoolType] as a dropdown of the registered EPoolType names, and writes
    /// the chosen name into the field.
    /// </summary>
    [CustomPropertyDrawer(typeof(PoolTypeAttribute))]
    public class PoolTypeDrawer : PropertyDrawer
    {
        public override void OnGUI(Rect aPosition, SerializedProperty aProperty, GUIContent aLabel)
        {
            string[] lNames = EPoolType.m_EPoolTypes.Keys.ToArray();
            // An unregistered name selects nothing, and stays until a name is chosen.
            int lIndex = EditorGUI.Popup(aPosition, aLabel.text, Array.IndexOf(lNames, aProperty.stringValue), lNames);
            if (lIndex >= 0)
            {
                aProperty.stringValue = lNames[lIndex];
            }
        }
    }
}
