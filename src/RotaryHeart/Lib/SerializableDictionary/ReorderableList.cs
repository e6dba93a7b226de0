/*
 * Serializable class with no fields or methods of its own, usable only as a type.
 */
using System;
using UnityEngine;

namespace RotaryHeart.Lib.SerializableDictionary
{
    [Serializable]
    public class ReorderableList
    {
    }
}
