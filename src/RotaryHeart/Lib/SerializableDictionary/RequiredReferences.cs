/*
 * ScriptableObject that serializes private references to a GameObject, a Material and an
 * AudioClip, none of which this class exposes.
 */
using UnityEngine;

namespace RotaryHeart.Lib.SerializableDictionary
{
    public class RequiredReferences : ScriptableObject
    {
        [SerializeField]
        GameObject _gameObject;
        [SerializeField]
        Material _material;
        [SerializeField]
        AudioClip _audioClip;
    }
}
