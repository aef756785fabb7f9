using System;

namespace AdvancedInspector
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    /// <summary>
    /// Specify a different editor for a member
    /// </summary>
    public class FieldEditorAttribute : Attribute, IListAttribute
    {
        /// <summary>
        /// Starts empty only until the constructor runs, which is the sole place that sets it.
        /// </summary>
        private String type = "";

        /// <summary>
        /// Read-only, so the editor type name is fixed once the attribute is applied.
        /// </summary>
        public String Type
        {
            get { return type; }
        }

        /// <summary>
        /// Initiailizes the attribute
        /// </summary>
        /// <param name="type">The type of the field editor to use</param>
        public FieldEditorAttribute(String type)
            : base()
        {
            this.type = type;
        }
    }
}
