using System;

namespace RalroRo.Attributes
{
    /// <summary>
    /// Shows the method as a button with this label in the editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class RalroRoEditorAttribute : Attribute
    {
        public readonly string Label;

        public RalroRoEditorAttribute(string label)
        {
            this.Label = label;
        }
    }
}
