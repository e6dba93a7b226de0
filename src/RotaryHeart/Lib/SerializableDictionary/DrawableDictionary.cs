/*
 * Abstract base that holds a list object, a references asset and an expansion flag, with the first
 * two hidden from the Inspector.
 */
using UnityEngine;

namespace RotaryHeart.Lib.SerializableDictionary
{
    public abstract class DrawableDictionary
    {
        [HideInInspector]
        public ReorderableList reorderableList;
        [HideInInspector]
        public RequiredReferences reqReferences;
        public bool isExpanded;
    }
}
