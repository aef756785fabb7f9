using System;

namespace AdvancedInspector
{
    [AttributeUsage(
        AttributeTargets.Field |
        AttributeTargets.Property
    )]
    /// <summary>
    /// Shows a member in the inspector, also when it is private or a property
    /// </summary>
    public class InspectAttribute : Attribute
    {
        /// <summary>
        /// Initialize the attribute
        /// </summary>
        public InspectAttribute()
        {
        }
    }
}
