// Plain stand-in for Odin Inspector: its attributes drive only the editor's inspector, which is not
// here, so they only compile; the inspector callbacks named in their strings are not written.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    /// <summary>
    /// Empty here, so it acts as a plain MonoBehaviour; Odin's own class adds its serializer, which
    /// saves fields such as dictionaries that Unity cannot.
    /// </summary>
    public class SerializedMonoBehaviour : MonoBehaviour
    {
    }

    public enum InlineEditorModes
    {
        GUIAndPreview
    }

    public enum InfoMessageType
    {
        Warning
    }

    public class ReadOnlyAttribute : Attribute
    {
    }

    public class AssetListAttribute : Attribute
    {
        public string Path;
        public bool AutoPopulate;
        public string CustomFilterMethod;
    }

    public class TableListAttribute : Attribute
    {
    }

    public class ButtonAttribute : Attribute
    {
    }

    public class TableColumnWidthAttribute : Attribute
    {
        public TableColumnWidthAttribute(int width) { }
    }

    public class InlineEditorAttribute : Attribute
    {
        public InlineEditorAttribute(InlineEditorModes mode = InlineEditorModes.GUIAndPreview) { }
    }

    public class RequiredAttribute : Attribute
    {
        public RequiredAttribute(InfoMessageType messageType) { }
    }

    public class AssetsOnlyAttribute : Attribute
    {
    }

    public class OnValueChangedAttribute : Attribute
    {
        public OnValueChangedAttribute(string methodName, bool includeChildren = false) { }
    }

    public class FoldoutGroupAttribute : Attribute
    {
        public FoldoutGroupAttribute(string groupName) { }
    }

    public class HideInEditorModeAttribute : Attribute
    {
    }

    public class CustomValueDrawerAttribute : Attribute
    {
        public CustomValueDrawerAttribute(string methodName) { }
    }
}
