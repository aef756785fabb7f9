using System;

namespace AdvancedInspector
{
    [AttributeUsage(AttributeTargets.Class)]
    /// <summary>
    /// Stops the search for fields at this class, leaving out the fields of its bases
    /// </summary>
    public class IgnoreBase : Attribute
    {
    }
}
