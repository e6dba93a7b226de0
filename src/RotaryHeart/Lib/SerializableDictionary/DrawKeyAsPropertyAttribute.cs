/*
 * Marker attribute for properties; it carries no data and its constructor does nothing.
 */
using System;
using UnityEngine;

namespace RotaryHeart.Lib.SerializableDictionary
{
    [AttributeUsage(AttributeTargets.Property)]
    public class DrawKeyAsPropertyAttribute : Attribute
    {
        public DrawKeyAsPropertyAttribute()
        {

        }
    }
}
