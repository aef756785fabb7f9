/*
 * Marker attribute for fields and properties; it holds no data, so only its presence matters.
 */
using System;
using UnityEngine;

namespace AdvancedInspector
{
    /// <summary>
    /// AllowMultiple keeps its default of false, so a member can carry it once.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Field |
        AttributeTargets.Property
    )]
    public class BypassAttribute : Attribute, IListAttribute
    {
        public BypassAttribute()
        {
        }
    }
}
