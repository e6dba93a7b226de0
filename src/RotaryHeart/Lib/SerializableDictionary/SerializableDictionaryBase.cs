/*
 * A generic dictionary that derives from DrawableDictionary and implements IDictionary by
 * forwarding each member to one private Dictionary it owns. It adds no behaviour of its own, so
 * lookups, duplicate keys and missing keys act exactly as in Dictionary.
 */
using System.Collections;
using System.Collections.Generic;

namespace RotaryHeart.Lib.SerializableDictionary
{
    /// <summary>
    /// The library's dictionary base, the piece missing from this folder: a dictionary that is
    /// stored in config data as a plain JSON object of key to value.
    /// </summary>
    public class SerializableDictionaryBase<TKey, TValue> : DrawableDictionary, IDictionary<TKey, TValue>
    {
        /// <summary>
        /// Created once with the object and never replaced, so Keys and Values stay live views of
        /// this same store.
        /// </summary>
        private readonly Dictionary<TKey, TValue> _dict = new Dictionary<TKey, TValue>();

        /// <summary>
        /// Reading a missing key throws KeyNotFoundException; writing adds the key or overwrites
        /// its value.
        /// </summary>
        public TValue this[TKey key] { get => _dict[key]; set => _dict[key] = value; }
        public ICollection<TKey> Keys => _dict.Keys;
        public ICollection<TValue> Values => _dict.Values;
        public int Count => _dict.Count;
        public bool IsReadOnly => false;
        /// <summary>
        /// Throws ArgumentException when the key is already present, unlike the indexer's setter.
        /// </summary>
        public void Add(TKey key, TValue value) => _dict.Add(key, value);
        public bool ContainsKey(TKey key) => _dict.ContainsKey(key);
        public bool Remove(TKey key) => _dict.Remove(key);
        public bool TryGetValue(TKey key, out TValue value) => _dict.TryGetValue(key, out value);
        public void Clear() => _dict.Clear();
        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) => _dict.Add(item.Key, item.Value);
        /// <summary>
        /// Matches only when the key is present and its value equals the given one under the
        /// default equality comparer.
        /// </summary>
        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)_dict).Contains(item);
        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int index) => ((ICollection<KeyValuePair<TKey, TValue>>)_dict).CopyTo(array, index);
        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)_dict).Remove(item);
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _dict.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _dict.GetEnumerator();
    }
}
