/*
 * Property attribute that keeps the string passed to its constructor and exposes it read-only
 * through Id; nothing here changes it afterwards.
 */
using System;
using UnityEngine;

namespace RotaryHeart.Lib.SerializableDictionary
{
    [AttributeUsage(AttributeTargets.Property)]
    public class IDAttribute : Attribute
    {
        string _id;
        public string Id
        {
            get { return _id; }
        }

        public IDAttribute(string id)
        {
            _id = id;
        }
    }
}
