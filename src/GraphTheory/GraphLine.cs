/*
 * Stores one line of a graph's adjacency structure as a dictionary from a vertex to the edge
 * touching it, and combines two lines into one value through a supplied Algebra. GraphRow keys
 * edges by To() and GraphColumn by From(); the base AddEdge does nothing, so only those subclasses
 * fill the dictionary. Their copy constructors call CopyEdges, which adds a new Edge per source
 * edge through the virtual AddEdge, so a row built from a column re-keys the same edges by To().
 * Multiply pairs the edges two lines hold under the same key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALBETO.Visual.Components.Util.GraphTheory
{
    public class GraphLine<T, E>: IEquatable<GraphLine<T, E>>, IGraphLine<T, E>
    {
        #region Field
        /// <summary>
        /// Hashtable that managed edges of graph line
        /// </summary>
        protected Dictionary<T, Edge<T, E>> _edges = new Dictionary<T, Edge<T, E>>();
        #endregion

        #region Consturctor
        public GraphLine() { }

        /// <summary>
        /// Copies nothing; the derived copy constructors call CopyEdges themselves, so a plain
        /// GraphLine built this way starts empty.
        /// </summary>
        public GraphLine(GraphLine<T,E> graph_line)
        {

        }
        #endregion

        #region Property

        /// <summary>
        /// Index GraphLine by vertex.
        /// </summary>
        /// <param name="vertex">the key of GraphLine.</param>
        /// <returns>Edge</returns>
        public Edge<T, E> this[T vertex]
        {
            // Yields null for a vertex with no edge, which Multiply uses to skip keys found in
            // only one line.
            get
            {
                if (_edges.ContainsKey(vertex))
                {
                    return _edges[vertex];
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Overrides Equals method in System.Object
        /// </summary>
        /// <param name="other">Another GraphLine</param>
        /// <returns>bool</returns>
        public bool Equals(GraphLine<T, E> other)
        {
            // base.Equals is object.Equals here, so only the same instance counts as equal, not
            // another line holding the same edges.
            if (base.Equals(other))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Multiply another GraphLine using algebra operator.
        /// </summary>
        /// <param name="gl">Another GraphLine</param>
        /// <param name="algebra">Algebra Operator</param>
        /// <returns>an Edge inside value</returns>
        public E Multiply(GraphLine<T, E> gl, Algebra<E> algebra)
        {
            E value = algebra.Zero();

            // 查找相交的节点
            QSList<T> cross_keys = new QSList<T>();

            // Walks only the keys of the line with fewer edges, since a shared key lies in both;
            // on a tie gl's keys are used. Example: keys {a, b} against {b, c, d} walk a and b,
            // and a is skipped because gl has no edge for it.
            if (this.CountEdges() < gl.CountEdges())
            {
                cross_keys = this.Keys();
            }
            else
            {
                cross_keys = gl.Keys();
            }


            Edge<T, E> edge_1, edge_2;

            foreach (T key in cross_keys)
            {
                edge_1 = this[key];
                if (edge_1 != null)
                {
                    edge_2 = gl[key];
                    if (edge_2 != null)
                    {
                        // This line's value goes first into Concat, then Unite folds it into the
                        // total, so the example yields Unite(Zero, Concat(this[b].Value(),
                        // gl[b].Value())); with no shared key Zero is returned unchanged.
                        value = algebra.Unite(value, algebra.Concat(edge_1.Value(), edge_2.Value()));
                    }
                }

            }
            return value;
        }

        /// <summary>
        /// Count the edges of this GraphLine
        /// </summary>
        /// <returns>count of edges</returns>
        public int CountEdges()
        {
            return _edges.Count;
        }

        /// <summary>
        /// Get a collection of Edge
        /// </summary>
        /// <returns>collection of Edge</returns>
        public QSList<Edge<T, E>> Edges()
        {
            // Each call builds a new list in the dictionary's enumeration order.
            QSList<Edge<T, E>> edges = new QSList<Edge<T, E>>();

            foreach (Edge<T, E> edge in _edges.Values)
            {
                edges.Append(edge);
            }

            return edges;
        }

        /// <summary>
        /// Get a collection of vertex
        /// </summary>
        /// <returns>collection of vertex</returns>
        public QSList<T> Keys()
        {
            QSList<T> ks = new QSList<T>();

            foreach (T k in _edges.Keys)
            {
                ks.Append(k);
            }

            return ks;
        }

        internal Edge<T, E> RemoveEdge(T to)
        {
            // Returns the removed edge, or null if nothing was stored under that key.
            if (_edges.ContainsKey(to))
            {
                Edge<T, E> en = _edges[to];
                _edges.Remove(to);
                return en;
            }
            else
            {
                return null;
            }
        }

        internal void CopyEdges(GraphLine<T, E> gl)
        {
            Edge<T, E> edge;
            foreach (KeyValuePair<T, Edge<T, E>> pair in gl._edges)
            {
                edge = pair.Value;
                // A new Edge is built from each source edge and added through the virtual AddEdge,
                // so the receiving line's override chooses the key; a repeated key makes
                // Dictionary.Add throw.
                this.AddEdge(new Edge<T, E>(edge));
            }
        }
        #endregion

        #region Virtual methods
        /// <summary>
        /// Does nothing in the base, so CopyEdges on a plain GraphLine adds no edges.
        /// </summary>
        internal virtual void AddEdge(Edge<T, E> edge) { }

        #endregion
    }

    /// <summary>
    /// Keys every edge by its To vertex, so a row holds at most one edge per To vertex.
    /// </summary>
    public class GraphRow<T, E> : GraphLine<T, E>
    {
        #region Constructor
        public GraphRow() : base() { }

        public GraphRow(GraphRow<T, E> row)
            : base(row)
        {
            CopyEdges(row);
        }

        public GraphRow(GraphLine<T,E> line)
            : base(line)
        {
            CopyEdges(line);
        }
        #endregion

        #region Override Methods
        internal override void AddEdge(Edge<T, E> edge)
        {
            base.AddEdge(edge);

            this._edges.Add(edge.To(), edge);
        }
        #endregion

    }

    /// <summary>
    /// Keys every edge by its From vertex, so a column holds at most one edge per From vertex.
    /// </summary>
    public class GraphColumn<T, E> : GraphLine<T, E>
    {

        #region Constructor

        public GraphColumn() : base() { }

        /// <summary>
        /// Like GraphRow, these constructors copy the edges into new Edge objects.
        /// </summary>
        public GraphColumn(GraphColumn<T, E> column)
            : base(column)
        {
            CopyEdges(column);
        }

        public GraphColumn(GraphLine<T,E> line)
            : base(line)
        {
            CopyEdges(line);
        }

        #endregion

        #region Override Methods

        internal override void AddEdge(Edge<T, E> edge)
        {
            base.AddEdge(edge);
            this._edges.Add(edge.From(), edge); 
        }
        #endregion
    }
}
