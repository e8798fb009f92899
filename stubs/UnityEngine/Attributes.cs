// Stand-in for Unity's script attributes: editor-only markers.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// Drops the text, which Unity keeps in a header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }
}
