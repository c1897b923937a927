using System;
using System.Collections.Generic;

namespace CALBETO.Visual.Components.Util.GraphTheory
{
	// Class Graph
	// -----------
	public class Graph<T, E> : IGraph<T, E>, IDisposable
	{
		/// <summary>
		/// Every vertex lives here; _rows and _columns hold entries only for vertices that have had
		/// an outgoing or incoming edge, so lookups in them must tolerate a missing key.
		/// </summary>
		private HashSet<T> _vertices = new HashSet<T>();
		/// <summary>
		/// Rows are keyed by source vertex (outgoing edges), columns by target vertex (incoming
		/// edges); CreateEdge adds the same Edge object to both, so a value change through one is
		/// seen through the other.
		/// </summary>
		private Dictionary<T, GraphLine<T, E> > _rows = new Dictionary<T, GraphLine<T, E> >();
		private Dictionary<T, GraphLine<T, E> > _columns = new Dictionary<T, GraphLine<T, E> >();
        
        public Graph ()
		{
		}

        // Copy-konstruktori.
        // Vertex-kokoelman kohdalta se ei ole "syvä kopio", mutta se ei ole tarpeen,
        // koska se on kuitenkin vain kokoelma osoittimia sisäisten objektien kohdalta.
        public Graph (Graph<T, E> g)
        {
            Equals (g);
        }

        /// <summary>
        /// Returns null, not an empty line, when the vertex has never had an outgoing edge.
        /// </summary>
        public GraphLine<T, E> Row (T from)
		{
			GraphLine<T, E> line = null;
			if (_rows.ContainsKey (from)) {
				line = _rows [from]; 
			}
			return line;
		}

		public GraphLine<T, E> Column (T to)
		{
            GraphLine<T, E> line = null;
            if (_columns.ContainsKey (to)) {
                line = _columns [to]; 
            }
            return line;
		}

        /// <summary>
        /// Returns an empty list for a vertex with no row, including one not in the graph at all.
        /// </summary>
        public QSList<T> Successors (T vertex)
        {
            if (_rows.ContainsKey (vertex)) {
                return _rows [vertex].Keys ();
            }
            return new QSList<T>();
        }

        public QSList<T> Predecessors (T vertex)
        {
            if (_columns.ContainsKey (vertex)) {
                return _columns [vertex].Keys ();
            }
            return new QSList<T>();
        }

		// Laskee kaikkien vertexien saraat yhteen eli laskee kaikki kaaret.
        public int CountEdges ()
        {
            int count = 0;
            foreach (KeyValuePair<T, GraphLine<T, E>> item in _rows) {
                count += item.Value.CountEdges();
            }
            return count;
        }

        public GraphLine<T, E> this[T vertex] {
            get {
									if (_rows.ContainsKey(vertex)) {
										return _rows[vertex];
									} else {
										return null;
									}
							}
        }
        
        // Luo uuden kaaren annettujen rivin ja sarakkeen kohdalta.
        // Jos vertex (rivin/sarakkeen kohdalta) ei löydy, sitä ruvetaan luomaan.
        // Jos edge (eli arvo) löytyy jo annettujen id:den kohdalta, ylikirjoitetaan
        // rivin ja sarakkeen edge arvoa uudella.
        public void CreateEdge (T from, T to, E edge_value)
		{
			// Vertices are created first so the edge's ends always appear in Vertices, even for a
			// self-loop where from equals to.
			CreateVertex (from);
            CreateVertex (to);

			GraphLine<T, E> line = null;
            GraphLine<T, E> column = null;

			// Luo uuden rivin (eli lähtevät kaaret), jos sitä ei ole olemassa.
			if (_rows.ContainsKey (from)) {
				line = _rows [from];
			} else {
                line = new GraphRow<T, E> ();
				_rows.Add (from, line);
			}

			// Luo uuden sarakkeen (eli saapuvat kaaret),
			// jos sitä ei ole olemassa
			if (_columns.ContainsKey (to)) {
				column = _columns [to];
			}
			else {
                column = new GraphColumn<T, E>();
				_columns.Add (to, column);
			}
            
			// Etsitään edge tarkentamiseen. Jos se ei ole olemassa, luodaan uusi.
			Edge<T, E> edge = line [to];
				
			if (edge != null) {
				edge.Value (edge_value);
				return;
			} 
			else {
				Edge<T, E> new_edge = new Edge<T, E> (from, to, edge_value);
                line.AddEdge (new_edge); // (Rivi eli GraphRow)
                column.AddEdge (new_edge); // (Sarake eli GraphColumn)
                return;
			}
        }

        // Palauttaa poistetun kaaren.
        public Edge<T, E> RemoveEdge (T from, T to)
		{
            // A missing vertex returns null without touching rows or columns.
            if (!ContainsVertex(from)) {
                return null;
            }
            if (!ContainsVertex(to)) {
                return null;
            }
            
			GraphLine<T, E> line = null; 
			GraphLine<T, E> column = null;
			Edge<T, E> edge = null;

			if (_rows.ContainsKey (from)) {
				line = _rows [from];
                edge = line.RemoveEdge (to);
			}
			else {
				return null;
			}

            // Edellä ajetun line.RemoveEdge(to) jälkeen edge on objektinviittaus joka pitää
            // lukua, vaikka se on poistettu líne.EdgeTableistä...
            
			if (_columns.ContainsKey (to)) {
                column = _columns[to];
				column.RemoveEdge(from);
			}
            return edge;
        }
        
        // Uusi-edge arvon laittaminen ei tee mitään, jos kaarta ei löydy annetuista id:istä.
        public void EdgeValue (T from, T to, E edge_value)
        {
            if (!ContainsVertex (from)) {
                return;
            }
            if (!ContainsVertex(to)) {
                return;
            }
            
            if (_rows.ContainsKey (from)) {
                Edge<T, E> edge = _rows[from][to]; 
                if (edge != null) {
                    edge.Value (edge_value);
                }
                return;
            }
        }
        
        /// <summary>
        /// Returns false with value left at default(E) when either vertex or the edge is missing.
        /// </summary>
        public bool GetEdgeValue (T from, T to, out E value)
        {
            value = default(E);
            if (!ContainsVertex (from)) {
                return false;
            }
            if (!ContainsVertex (to)) {
                return false;
            }
            
            if (_rows.ContainsKey (from)) {
                Edge<T, E> edge = _rows[from][to]; 
                if (edge != null) {
                    value = edge.Value();
                    return true;
                }
                return false;
            }
            return false;
        }
        
        // Palauttaa null jos erä-id tai sis-id ei löydy graafista, tai ei löydy kaarta annetuista id:istä.
        public Edge<T, E> GetEdge (T from, T to)
		{
            if (!ContainsVertex (from)) {
                return null;
            }
            if (!ContainsVertex(to)) {
                return null;
            }

            // Haetaan itse kaari...
			if (_rows.ContainsKey (from)) {
                GraphLine<T, E> line = _rows [from];
                return line [to];
            }
            return null;
		}
        
		// Kopiofunktio. Palauttaa QSListin
		// Graafin sisältämät kaaret. Vain viittauksia objekteihin...
		private QSList<Edge<T, E>> Edges_ptr ()
		{
			QSList<Edge<T, E>> edges = new QSList<Edge<T, E>> ();
			foreach (GraphLine<T, E> line in _rows.Values) {
				QSList<Edge<T, E>> learner_edges = line.Edges ();
				foreach (Edge<T, E> item in learner_edges) {
					edges.Append (item);
				}
			}
			return edges;
		}

        // Palauttaa kopion QSList:stä
        public QSList<Edge<T, E>> Edges()
        {
            QSList<Edge<T, E>> edges = new QSList<Edge<T, E>>();
            QSList<Edge<T, E>> edges_ptr = Edges_ptr();
            foreach( Edge<T, E> edge_ptr in edges_ptr) {
                edges.Append (edge_ptr);
            }

            return edges;
        }
        
        // Yhdistää kaaret tähän graafiin ja palauttaa tämän
        // n.: <this> <op>= <graphObj>
        public Graph<T, E> Unite (Graph<T, E> graphObj, Algebra<E> algebraObj)
		{
			// Uniting a graph with itself returns at once, so each edge's value is not combined
			// with itself.
			if ( this == graphObj ) {
				return this;
			}

            // Lisää tähän instanssiin puuttuvat vertexit.
			foreach ( T vertex in graphObj.Vertices ) {
				this.CreateVertex (vertex);
			}
            
			// Lisää kaaret ja suorittaa algebran union-operaation, jos eri...
            
			QSList<Edge<T, E>> graph2_edges = graphObj.Edges ();
            foreach (Edge<T, E> new_edge in graph2_edges) {
				// Where both graphs have the edge, the values are merged with algebraObj.Unite;
				// otherwise the edge value is added as it is.
				Edge<T, E> edge = GetEdge (new_edge.From(), new_edge.To());
                if (edge == null) {
                    CreateEdge (new_edge.From(), new_edge.To(), new_edge.Value());
                }
                else {
                    E value = algebraObj.Unite (edge.Value (), new_edge.Value ());
                    edge.Value(value);
				}
            }
            return this;
		}
        
        // Testaa onko graafissa syklejä
        public bool ContainsCycles ()
		{
			try {
				QSList<T> order = TopologicalSorting ();
            }
			catch (CyclicGraphException) {
                return true;                
			}
			return false;
		}

		// Suorittaa topologisen järjesyksen graafille
        public QSList<T> TopologicalSorting ()
		{
			QSList<T> order = new QSList<T> ();
			// Vertices are removed from a copy, so this graph stays as it is.
			Graph<T, E> localCopy = new Graph<T, E> (this);
			// Each pass takes every vertex with no incoming edges. Example: edges a->b, b->c give
			// passes {a}, {b}, {c}.
			while (localCopy.CountVertices () > 0) {
				IEnumerable<T> vertices = localCopy.Vertices;                
				QSList<T> sorted = new QSList<T> ();
                foreach ( T vertex in vertices ) {
                    GraphLine<T, E> column = localCopy.Column(vertex);
					if ( column == null || column.CountEdges() == 0 ) {
						sorted.Append (vertex);
					}
				}
                // A pass that finds no vertex without incoming edges means the vertices left all
                // lie on or after a cycle.
                if (sorted.Count == 0) {
					throw new CyclicGraphException();
				}
                // Vertices are removed only after the pass has been collected, since removing them
                // changes Vertices while it is being enumerated.
                foreach (T sort in sorted) {
					order.Append (sort);
					localCopy.RemoveVertex (sort);
                }
			}
			return order;
		}

		// Funktio graafin kertomiselle.
		// Tämän graafin rivivektorit kerrotaan graafin <graph> sarakevektoreilla niiden vertexien kohdalta,
		// jotka löytyvät vertexlististä ja molemmista graafeista.
		public Graph<T, E> MultiplySubgraph (Graph<T, E> graph, QSList<T> vertexlist, Algebra<E> a)
		{
			// Local workspace
			Graph<T, E> pdgraph = new Graph<T, E> ();

			// Create a list iterable by For Each...
			List<T> vertexes = new List<T> ();

			// Create temporary vertexes of specified vertexlist
			foreach (T vertex in vertexlist) {
				// If containsVertex of instances...
				if (ContainsVertex(vertex) && graph.ContainsVertex(vertex)) {
                    // Only vertices found in both graphs and in vertexlist take part; the others
                    // get neither a vertex nor an edge in the result.
                    pdgraph.CreateVertex (vertex);
                    vertexes.Add (vertex);
                }
            }

			// Fill graph and create edges
			foreach (T from in vertexes) {
                foreach (T to in vertexes) {
                    // Jos kaaria löytyy, muodosta uusi...
                    if (Row(from) != null && graph.Column(to) != null) {
						// Each cell of the result is the row of 'from' in this graph combined with
						// the column of 'to' in graph, using the algebra's multiply.
						E value = Row (from).Multiply (graph.Column (to), a);
                        // Ei lisätä, jos value == Zero (no path)
                        if (!EqualityComparer<E>.Default.Equals (value, a.Zero ())) {
                            pdgraph.CreateEdge (from, to, value);
                        }
                    }
                }
            }

			return pdgraph;
		}

		// This creates a graph with edges that has 'exp' amount of traversals
		// towards the other directly or indirectly connected nodes. If exp equals 1,
		// the result will contain edges to directly connected nodes.
		public Graph<T, E> Power (int exp, Algebra<E> algebra)
		{
			// With exp <= 0 the result is the unit graph: each vertex reaches itself at the
			// algebra's unit.
			Graph<T, E> current = null;

			if (exp > 0) {
				current = this;
			}
			else {
				current = new Graph<T, E> ();
				foreach (T vertex in _vertices) {
					current.CreateEdge (vertex, vertex, algebra.Unit ());
				}
			}

			for (int i = 1; i < exp; i++) {
				Graph<T, E> pow = new Graph<T, E> ();
				List<T> vertexes = new List<T> (current.Vertices);

				foreach (T from in vertexes) {
					foreach (T to in vertexes) {
						// Jos kaaria löytyy, muodosta uusi...
						if (current.Row (from) != null && this.Column (to) != null) {
							E value = current.Row (from).Multiply (this.Column (to), algebra);
							// Ei lisätä, jos value == Zero (no path)
							if (!EqualityComparer<E>.Default.Equals (value, algebra.Zero ())) {
								pow.CreateEdge (from, to, value);
							}
						}
					}
				}

				current = pow;
			}

			// Lisätään kaikki vertexit tulokseen
			foreach (T all_vertices in _vertices) {
				current.CreateVertex (all_vertices);
			}

			return current;
		}

		// Poistaa kaikki arvot (kaaret) graafista.
		public void Clear ()
        {
            _vertices.Clear ();
            _rows.Clear ();
            _columns.Clear ();
        }
        
		// Equals funktio. Rivit ja sarakkeet luodaan uudestaan, jotta ne eivät viittaa samoihin objekteihin...
        public Graph<T, E> Equals (Graph<T, E> g)
        {
            if ( this == g ) {
                return this;
            }

            // The vertices and edges are copied; CreateEdge puts each new edge into its row and
            // its column, so nothing is shared with g.
            this.Clear();
            
            foreach (T vertex in g._vertices) {
                CreateVertex (vertex);
            }
            foreach (Edge<T, E> edge in g.Edges ()) {
                CreateEdge (edge.From (), edge.To (), edge.Value ());
            }

            return this;
        }
		
        // This function performs a depth first search on graph starting from the graph vertex <start>
        // and returns the explored (visited) vertexes. The exploration is not handled until the graph
        // causality lists are exhausted.

        public HashSet<T> DepthFirstSearch (T start)
        {
            HashSet<T> visited = new HashSet<T>();
            DepthFirstSearchVisit( start, visited );
            return visited;
        }
        
        /// <summary>
        /// Recursive, so a long chain of successors uses one stack frame per vertex.
        /// </summary>
        private void DepthFirstSearchVisit (T start, HashSet<T> visited)
        {
			QSList<T> successors = Successors(start);
			visited.Add(start);

			foreach (T vertex in successors) {
                if (!visited.Contains(vertex)) {
                    DepthFirstSearchVisit (vertex, visited);
				}
			}
		}

        // This function performs a breadth first search on graph
        public bool BreadthFirstSearch( T start, out HashSet<T> visited )
        {
            Queue<T> queue = new Queue<T>();
            queue.Enqueue (start);

            // A start vertex not in the graph gives an empty visited set and false.
            if (_vertices.Contains(start)) {
                visited = new HashSet<T>();

                while (queue.Count > 0) {
                    T currentVertex = queue.Dequeue();
                    QSList<T> successors = Successors( currentVertex );

                    visited.Add(currentVertex);
                    foreach (T vertex in successors) {
                        if (!visited.Contains(vertex)) {
                            queue.Enqueue(vertex);
                            // Vertices are marked when queued, not when dequeued, so no vertex is
                            // queued twice.
                            visited.Add(vertex);
                        }
                    }
                }
                return true;
            }
            visited = new HashSet<T>();
            return false;
        }

        //*** Graph Data Interface

        // Palauttaa tiedon löytyykö kaaria graafista annettujen vertex-id:iden kohdalta.
        public bool ContainsEdge (T from, T to)
        {
            if (GetEdge (from, to) != null) {
                return true;
            }
            return false;
        }

        //*** GraphVertex Tietorajapinta
        public void CreateVertex (T v)
        {
			if (!_vertices.Contains(v)) {
				_vertices.Add (v);
			}
        }

        // Poistaa vertexin ja tähän vertexiin liittyvät kaaret...
        public void RemoveVertex (T v)
        {
            if (!_vertices.Contains (v)) {
                return;
            }
            
			// RemoveEdge is called for each edge so the matching entry in the other vertex's row
			// or column goes too.
			if (_rows.ContainsKey (v)) {
				GraphLine<T, E> vertex = _rows [v];
                QSList<Edge<T, E>> edges = vertex.Edges();
				foreach (Edge<T, E> edge in edges) {
					RemoveEdge (edge.From(), edge.To());
				}
				_rows.Remove (v);
            }

			if (_columns.ContainsKey (v)) {
				GraphLine<T, E> vertex = _columns [v];
				QSList<Edge<T, E>> edges = vertex.Edges ();
				foreach (Edge<T, E> edge in edges) {
					RemoveEdge (edge.From(), edge.To());
				}
				_columns.Remove (v);
			}
            
			_vertices.Remove(v);
        }

        // Palauttaa kokonluvun, kuinka monta vertexiä on luotu graafilla.
        public int CountVertices ()
		{
			return _vertices.Count;
		}

        // Palauttaa tiedon, löytyykö vertex graafista.
		public bool ContainsVertex (T v)
		{
			return _vertices.Contains(v);
		}

        // Palauttaa graafin vertex-taulukon alkiot.
        // Alkioita EI saa muokata kyseisen funktion kautta.
        public IEnumerable<T> Vertices {
			// This is the live set, so callers must not change it or enumerate it while vertices
			// are being added or removed.
			get {return _vertices;}
		}
        
        // Palauttaa kopion vertex-listasta.
        public HashSet<T> GetCopyOfVertexList () {
			return new HashSet<T>(_vertices);
		}
        
        public virtual void Dispose () {
            this.Clear();
        }
    }

    // Class CyclicGraphException
    // --------------------------
    public class CyclicGraphException : Exception
    {
        public CyclicGraphException()
            : base ("Cycle in graph")
        {
        }
        
        public CyclicGraphException( string Id )
            : base ("Cycle in graph")
        {
        }
        
        public CyclicGraphException (CyclicGraphException e)
            : base (e.Message)
        {
        }
    }
}
