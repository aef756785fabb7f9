using System;
using UnityEngine;

namespace AdvancedInspector
{
    /// <summary>
    /// When used, the object references won't get scene references (components or game objects) but won't allow Unity Objects in assets.
    /// </summary>
    [AttributeUsage(
    AttributeTargets.Field |
    AttributeTargets.Property
    )]
    public class DontAllowSceneObjectAttribute : Attribute, IListAttribute
    {
        /// <summary>
        /// Initialize the attribute
        /// </summary>
        public DontAllowSceneObjectAttribute()
        {
        }
    }
}
