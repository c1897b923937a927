using System.Collections.Generic;
using System.Reflection;

namespace CALBETO.Visual.Components.Util
{
    /// <summary>
    /// Verwaltung von PropertyInfo-Objekten
    /// </summary>
    internal class PropertyInfoCache
    {
        /// <summary>
        /// Cache für Property-Infos.
        /// </summary>
        private IDictionary<string, PropertyInfo> _propertyInfoCache;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public PropertyInfoCache()
        {
            // Uses the default string comparer, so keys are ordinal and case-sensitive.
            _propertyInfoCache = new Dictionary<string, PropertyInfo>();
        }

        /// <summary>
        /// Zusätzliche containsKey()-Methode.
        /// </summary>
        /// <param name="key">Schlüssel, nach dem im Cache gesucht werden soll.</param>
        /// <returns>True, wenn der Schlüssel im Cache enthalten ist, sonst false.</returns>
        public bool ContainsKey(string key)
        {
            return _propertyInfoCache.ContainsKey(key);
        }

        /// <summary>
        /// Zusätzliche add()-Methode.
        /// </summary>
        /// <param name="key">Schlüssel unter dem das PropertyInfo-Objekt zu speichern ist.</param>
        /// <param name="value">PropertyInfo-Objekt, das zu speichern ist.</param>
        public void Add(string key, PropertyInfo value)
        {
            // Throws ArgumentException if the key already exists; use the indexer to replace an
            // entry.
            _propertyInfoCache.Add(key, value);
        }

        /// <summary>
        /// Zusätzliche set- und get-Accessoren.
        /// </summary>
        /// <param name="key">Schlüssel, unter dem das PropertyInfo-Objekt gefunden wird.</param>
        /// <returns>Gefundenes PropertyInfo-Objekt.</returns>
        public PropertyInfo this[string key]
        {
            // Throws KeyNotFoundException for an unknown key, so check ContainsKey first. The
            // setter adds or replaces.
            get { return _propertyInfoCache[key]; }
            set { _propertyInfoCache[key] = value; }
        }
    }
}
