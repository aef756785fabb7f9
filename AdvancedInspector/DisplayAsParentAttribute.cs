using System;

namespace AdvancedInspector
{
    [AttributeUsage(
        AttributeTargets.Field |
        AttributeTargets.Property
    )]
    public class DisplayAsParentAttribute : Attribute
    {
        /// <summary>
        /// Defaults to true, so the parameterless constructor and the attribute with no arguments
        /// both hide the parent.
        /// </summary>
        private Boolean hideParent = true;

        /// <summary>
        /// Gets/Sets if the parent should be hidden
        /// </summary>
        public Boolean HideParent
        {
            get { return hideParent; }
            set { hideParent = value; }
        }

        /// <summary>
        /// Initialize the attribute
        /// </summary>
        public DisplayAsParentAttribute()
            : base()
        {
        }

        /// <summary>
        /// Initialize the attribute
        /// </summary>
        /// <param name="hideParent">Should the parent be hidden</param>
        public DisplayAsParentAttribute(Boolean hideParent)
            : base()
        {
            // Passing false keeps the parent shown while the child is still drawn inline.
            this.hideParent = hideParent;
        }
    }
}
