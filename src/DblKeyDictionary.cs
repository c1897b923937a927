#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace CALBETO.Visual.Components.Util
{
    /// <summary>
    /// A two-level table: each first key maps to an inner dictionary of second keys. The methods
    /// shown never leave an empty inner dictionary, but callers that change OuterDictionary
    /// directly can.
    /// </summary>
    public class DblKeyDictionary<K, T, V> : IEnumerable<DblKeyValue<K, T, V>>,
                                             IEquatable<DblKeyDictionary<K, T, V>>
    {
        /// <summary>
        /// Internal outer Dictionary for the two key dictionary storage.
        /// </summary>
        private Dictionary<K, Dictionary<T, V>> _outerDictionary = new Dictionary<K, Dictionary<T, V>>();

        /// <summary>
        /// The one and only constructor. Identical to the Dictionary class that it wraps
        ///
        /// </summary>
        public DblKeyDictionary()
        {
            _outerDictionary = new Dictionary<K, Dictionary<T, V>>();
        }

        /// <summary>
        /// Clears all key value pairs from the outer dictionary.
        /// This also clears all items from the inner dictionaries.
        /// </summary>
        public void Clear()
        {
            _outerDictionary.Clear();
        }

        /// <summary>
        /// Obtains a boolean result to determine if the outerdictionary is empty
        /// </summary>
        /// <returns>
        /// Returns true if the outer dictionary is empty; false if otherwise
        /// </returns>
        public bool IsEmpty()
        {
            return (_outerDictionary.Count == 0);
        }

        /// <summary> 
        /// Gets a KeyCollection containing the keys of the outerdictionary.
        /// </summary>
        public Dictionary<K, Dictionary<T, V>>.KeyCollection FirstKeys
        {
            get { return _outerDictionary.Keys; }
        }

        /// <summary>
        /// Gets the inner dictionary stored under key1, or null if there is none.
        /// </summary>
        public Dictionary<T, V> SecondKeys(K key1)
        {
            Dictionary<T, V> inner = null;
            if (OuterDictionary.TryGetValue(key1, out inner))
            {
                return inner;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Add a key value pair to the Dictionary if the specified key1 does not already exist.
        /// If condition is met the inner dictionary and initial value are added to the outer dictionary
        /// which uses key1 as its own key, otherwise the key value pair specified with key2 and value
        /// are added to the existing dictionary as an additional node
        /// </summary>
        public void Insert(K key1, T key2, V value)
        {
            Dictionary<T, V> inner = null;

            if (OuterDictionary.TryGetValue(key1, out inner))
            {
                V innerValue = default(V);
                //Check for key2
                if (!inner.TryGetValue(key2, out innerValue))
                {
                    //Add the key value pair to the inner dictionary
                    inner.Add(key2, value);
                }
            }
            else
            {
                //key1 does not exist. Create the new dictionary and add to the outer dictionary
                inner = new Dictionary<T, V>();
                inner.Add(key2, value);
                OuterDictionary.Add(key1, inner);
            }
        }

        /// <summary>
        /// Add a key value pair to the Dictionary too replace the value if key2 already exists
        /// </summary>
        public void Add(K key1, T key2, V value)
        {
            Dictionary<T, V> inner = null;

            if (OuterDictionary.TryGetValue(key1, out inner))
            {
                V innerValue = default(V);

                //check for key2
                if (inner.TryGetValue(key2, out innerValue))
                {
                    inner[key2] = value;
                }
                else
                {
                    inner.Add(key2, value);
                }
            }
            else
            {
                //key1 does not exist. Create the new dictionary
                //and add to the outer dictionary

                inner = new Dictionary<T, V>();
                inner.Add(key2, value);
                OuterDictionary.Add(key1, inner);
            }
        }

        /// <summary>
        /// Removes and element from the inner dictionary specified with key1.
        /// If the inner dictionary is empty after the removal, the outer dictionary node using
        /// key1 as its key is removed as well
        /// </summary>
        public bool Remove(K key1, T key2)
        {
            bool result = false;
            Dictionary<T, V> inner = null;

            if (OuterDictionary.TryGetValue(key1, out inner) &&
                (inner.ContainsKey(key2)))
            {
                result = inner.Remove(key2);

                //no items left in the inner dictionary?
                if (inner.Count == 0)
                {
                    //remove the inner as well
                    OuterDictionary.Remove(key1);
                }
            }
            return result;
        }

        /// <summary>
        /// Removes an inner dictionary, and all elements it may contain, from the outer dictionary while
        /// using key1 as its key.
        /// </summary>
        public void Remove(K key1)
        {
            OuterDictionary.Remove(key1);
        }

        /// <summary>
        /// Gets or sets the table value at the key value pair specified with key1 and key2.
        /// </summary>
        public V this[K key1, T key2]
        {
            get
            {
                Dictionary<T, V> inner = null;

                //obtain the inner dictionary
                if (OuterDictionary.TryGetValue(key1, out inner))
                {
                    V innerValue = default(V);
                    if (inner.TryGetValue(key2, out innerValue))
                    {
                        return innerValue;
                    }
                }
                return default(V);
            }
            set { Add(key1, key2, value); }
        }

        /// <summary>
        /// Determine if the outer dictionary contains the combination of key1 and key2.
        /// 
        /// Callers should perform this check whenever they need to make the determination because
        /// the indexer returns the default value when the combination does not exist.
        /// </summary>
        public bool Contains(K key1, T key2)
        {
            Dictionary<T, V> inner = null;
            return ((OuterDictionary.TryGetValue(key1, out inner)) && inner.ContainsKey(key2));
        }

        public bool Contains(K key1)
        {
            return (OuterDictionary.ContainsKey(key1));
        }

        /// <summary>
        /// Obtains the internal outer Dictionary
        /// 
        /// Care should be taken when modifying the inner contents of this obejct because this refrence is just that; 
        /// a refrence and not a copy.
        /// </summary>
        public Dictionary<K, Dictionary<T, V>> OuterDictionary
        {
            get { return _outerDictionary; }
        }

        /// <summary>
        /// Equal means the same keys with the same value under each. A null other throws.
        /// </summary>
        public bool Equals(DblKeyDictionary<K, T, V> other)
        {
            if (OuterDictionary.Keys.Count != other.OuterDictionary.Keys.Count)
            {
                return false;
            }

            bool result = true;

            foreach (KeyValuePair<K, Dictionary<T, V>> pair in OuterDictionary)
            {
                if (!other.OuterDictionary.ContainsKey(pair.Key))
                    result = false;

                if (!result)
                    break;

                Dictionary<T, V> tmpList = other.OuterDictionary[pair.Key];
                if (tmpList.Count != pair.Value.Count)
                    result = false;

                foreach (KeyValuePair<T, V> subpair in pair.Value)
                {
                    V otherValue;
                    if (!tmpList.TryGetValue(subpair.Key, out otherValue) ||
                        !EqualityComparer<V>.Default.Equals(subpair.Value, otherValue))
                        result = false;
                }

                if (!result)
                    break;
            }

            return result;
        }

        /// <summary>
        /// Yields pairs lazily from the live dictionaries, so changing the table while looping
        /// throws.
        /// </summary>
        public IEnumerator<DblKeyValue<K, T, V>> GetEnumerator()
        {
            foreach (KeyValuePair<K, Dictionary<T, V>> outer in OuterDictionary)
            {
                foreach (KeyValuePair<T, V> inner in outer.Value)
                {
                    yield return new DblKeyValue<K, T, V>(outer.Key, inner.Key, inner.Value);
                }
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
