// Stand-in for the few members of the Unity editor that the property drawer calls; the editor is
// part of the host and is not rebuilt. The host's part, the inspector drawing a field and the name
// a user picks, is played by whoever calls the drawer: EditorGUI.Popup records what it shows and
// returns the index of m_Pick, when one is set.
using System;
using System.Reflection;
using UnityEngine;

namespace UnityEditor
{
    public abstract class PropertyDrawer
    {
        public abstract void OnGUI(Rect aPosition, SerializedProperty aProperty, GUIContent aLabel);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CustomPropertyDrawer : Attribute
    {
        public CustomPropertyDrawer(Type aType)
        {
        }
    }

    /// <summary>
    /// A field of an object, as the inspector edits it.
    /// </summary>
    public class SerializedProperty
    {
        private readonly object m_Target;
        private readonly FieldInfo m_Field;

        public SerializedProperty(object aTarget, string aFieldName)
        {
            m_Target = aTarget;
            m_Field = aTarget.GetType().GetField(aFieldName);
        }

        public string stringValue
        {
            get { return (string)m_Field.GetValue(m_Target); }
            set { m_Field.SetValue(m_Target, value); }
        }
    }

    public static class EditorGUI
    {
        public static string[] m_ShownOptions;
        public static int m_ShownIndex;
        public static string m_Pick;

        /// <summary>
        /// The index of the option picked, else aSelectedIndex.
        /// </summary>
        public static int Popup(Rect aPosition, string aLabel, int aSelectedIndex, string[] aDisplayedOptions)
        {
            m_ShownOptions = aDisplayedOptions;
            m_ShownIndex = aSelectedIndex;
            int lIndex = m_Pick == null ? aSelectedIndex : Array.IndexOf(aDisplayedOptions, m_Pick);
            m_Pick = null;
            return lIndex;
        }
    }
}
