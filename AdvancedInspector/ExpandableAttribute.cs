using System;

namespace AdvancedInspector
{
    [AttributeUsage(
        AttributeTargets.Field |
        AttributeTargets.Property
    )]
    /// <summary>
    /// Specify if a member can be expanded in the inspector
    /// </summary>
    public class ExpandableAttribute : Attribute
    {
        private Boolean expandable;

        /// <summary>
        /// Gets if the member can be expanded
        /// </summary>
        public Boolean Expandable
        {
            get { return expandable; }
        }

        /// <summary>
        /// Initialize the attribute
        /// </summary>
        /// <param name="expandable">Can the member be expanded</param>
        public ExpandableAttribute(Boolean expandable)
            : base()
        {
            this.expandable = expandable;
        }
    }
}
