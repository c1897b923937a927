/*
 * Extends List<T> with Append aliases for Add and AddRange and an in-place Swap of two positions.
 */
using System.Collections.Generic;

namespace CALBETO.Visual.Components.Util
{
    /// <summary>
    /// Createed for compatibility to StlPlus
    /// </summary>
    public sealed class QSList<T> : List<T>
    {
        public QSList()
            : base()
        {
        }

        public QSList(IEnumerable<T> test)
            : base(test)
        {
        }

        public void Append(T value)
        {
            this.Add(value);
        }

        public void Append(IEnumerable<T> valueList)
        {
            this.AddRange(valueList);
        }

        /// <summary>
        /// Both indices must be in range, or the list indexer throws; equal indices leave the list
        /// unchanged.
        /// </summary>
        public void Swap(int index1, int index2)
        {
            T temp = this[index1];
            this[index1] = this[index2];
            this[index2] = temp;
        }
    }
}
