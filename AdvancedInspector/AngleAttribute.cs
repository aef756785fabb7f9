using System;

namespace AdvancedInspector
{
    [AttributeUsage(
        AttributeTargets.Field |
        AttributeTargets.Property
    )]
    /// <summary>
    /// Specify an angle for a member in degree
    /// </summary>
    public class AngleAttribute : Attribute, IListAttribute
    {
        /// <summary>
        /// Negative one is the default and means no snap was given; only the constructor taking a
        /// value or the setter replaces it.
        /// </summary>
        private Single snap = -1;

        /// <summary>
        /// Gets/Sets the snap value of the editor
        /// </summary>
        public Single Snap
        {
            get { return snap; }
            set { snap = value; } 
        }

        /// <summary>
        /// Initialize the attribute
        /// </summary>
        public AngleAttribute()
            : base()
        {
        }

        /// <summary>
        /// Initialize the attribute
        /// </summary>
        /// <param name="snap">The snap value</param>
        public AngleAttribute(Single snap)
            : base()
        {
            // Stored as given, with no range check, so zero or negative values pass through
            // unchanged.
            this.snap = snap;
        }
    }
}
