namespace CALBETO.Visual.Components.Util
{
    public class DblKeyValue<K, T, V>
    {
        private K _key1 = default(K);
        private T _key2 = default(T);
        private V _value = default(V);

        public DblKeyValue(K key1, T key2, V value)
        {
            Key1 = key1;
            Key2 = key2;
            Value = value;
        }

        public K Key1
        {
            get { return _key1; }
            set { _key1 = value; }
        }

        public T Key2
        {
            get { return _key2; }
            set { _key2 = value; }
        }

        public V Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Throws if a key or the value is null.
        /// </summary>
        public override string ToString()
        {
            return Key1.ToString() + " - " + Key2.ToString() + " - " + Value.ToString();
        }
    }
}
