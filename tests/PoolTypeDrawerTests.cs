/*
 * Checks the editor drawer for a pool info's PoolType field: it shows the registered pool type
 * names as a dropdown and writes the picked name back. EditorGUI's m_ShownOptions and m_ShownIndex
 * record what was shown, and m_Pick sets the choice returned.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEngine;
using Xunit;

namespace BelmeZa.Tests
{
    public class PoolTypeDrawerTests
    {
        #region The inspector dropdown

        [Fact]
        public void APoolTypeField_IsDrawnAsADropdownOfTheRegisteredNames_AndThePickIsWrittenToIt()
        {
            // The inspector's part: the drawer registered for the field's attribute.
            FieldInfo lField = typeof(PoolGroupBehavior.PoolInfo).GetField("PoolType");
            // Exactly one type in the assembly must carry a CustomPropertyDrawer whose attribute
            // type is applied to the PoolType field, since Single throws on none or several.
            Type lDrawerType = typeof(PoolGroupBehavior).Assembly.GetTypes().Single(aType => aType.GetCustomAttributesData().Any(
                aAttribute => aAttribute.AttributeType == typeof(CustomPropertyDrawer) && lField.IsDefined((Type)aAttribute.ConstructorArguments[0].Value)));
            PropertyDrawer lDrawer = (PropertyDrawer)Activator.CreateInstance(lDrawerType);
            object lPoolInfo = new PoolGroupBehavior.PoolInfo { PoolType = "Capped Pool" };
            SerializedProperty lProperty = new SerializedProperty(lPoolInfo, "PoolType");

            lDrawer.OnGUI(new Rect(), lProperty, new GUIContent("Pool Type"));
            Assert.Equal(EPoolType.m_EPoolTypes.Keys, EditorGUI.m_ShownOptions);
            Assert.Equal("Capped Pool", EditorGUI.m_ShownOptions[EditorGUI.m_ShownIndex]);

            // Setting the pick makes the next OnGUI return that choice, which the drawer writes to
            // the field.
            EditorGUI.m_Pick = "Cycling Pool";
            lDrawer.OnGUI(new Rect(), lProperty, new GUIContent("Pool Type"));
            Assert.Equal("Cycling Pool", ((PoolGroupBehavior.PoolInfo)lPoolInfo).PoolType);
        }

        #endregion
    }
}
