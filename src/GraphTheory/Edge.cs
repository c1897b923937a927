/*
 * Holds a directed link between two endpoints of type T plus a payload of type E. Endpoints are
 * set only by constructors, while the payload can be read and replaced through the two Value
 * overloads; Equals compares From with From, so a reversed edge is unequal.
 */
using System;
using System.Linq;

namespace CALBETO.Visual.Components.Util.GraphTheory
{
    public partial class Edge<T,E> : IEquatable<Edge<T,E>>
    {
        private T _from;
        private T _to;
        private E _value;

        public Edge(T from, T to, E value)
        {
            _from = from;
            _to = to;
            _value = value;
        }

        /// <summary>
        /// Takes the three fields from another edge, which must not be null; reference-type
        /// endpoints and payload end up shared by both edges.
        /// </summary>
        public Edge(Edge<T,E> edge)
        {
            _from = edge.From();
            _to = edge.To();
            _value = edge.Value();
        }

        /// <summary>
        /// Endpoints and payload stay at default(T) and default(E).
        /// </summary>
        public Edge()
        {

        }

        public T To()
        {
            return _to;
        }

        public T From()
        {
            return _from;
        }

        public E Value()
        {
            return _value;
        }

        public void Value(E value)
        {
            _value = value;
        }

        /// <summary>
        /// Two edges are equal when From, To and Value are equal; null is not equal.
        /// </summary>
        public bool Equals(Edge<T,E> other)
        {
            return other != null
                && System.Collections.Generic.EqualityComparer<T>.Default.Equals(_from, other._from)
                && System.Collections.Generic.EqualityComparer<T>.Default.Equals(_to, other._to)
                && System.Collections.Generic.EqualityComparer<E>.Default.Equals(_value, other._value);
        }
    }
}
