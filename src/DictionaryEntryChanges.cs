/*
 * Collects two lists of key/value pairs, one for added entries and one for removed ones, which
 * callers fill through the exposed lists; IsEmpty reports whether either list holds anything.
 */
using System.Collections.Generic;

namespace CALBETO.Visual.Components.Util
{
    public class DictionaryEntryChanges<TKey, TValue>
    {
        public List<KeyValuePair<TKey, TValue>> Added
        {
            get { return _added; }
        }
        public List<KeyValuePair<TKey, TValue>> Removed
        {
            get { return _removed; }
        }

        private List<KeyValuePair<TKey, TValue>> _added = new List<KeyValuePair<TKey, TValue>>();
        private List<KeyValuePair<TKey, TValue>> _removed = new List<KeyValuePair<TKey, TValue>>();

        public DictionaryEntryChanges()
        {
        }
        /// <summary>
        /// True only when both lists have zero entries.
        /// </summary>
        public bool IsEmpty()
        {
            if (this.Added.Count > 0) return false;
            if (this.Removed.Count > 0) return false;
            return true;
        }
    }
}
