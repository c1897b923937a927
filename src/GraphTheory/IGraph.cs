/*
 * Contract for a directed graph whose vertices have type T and whose edges carry values of type E.
 * Row and Column return the edge line leaving or entering a vertex. Power, Unite and
 * MultiplySubgraph take an Algebra<E> for working on edge values.
 */
namespace CALBETO.Visual.Components.Util.GraphTheory
{
	using System.Collections.Generic;
	using System.Linq;

	public interface IGraph<T, E>
	{
		void Clear();
		GraphLine<T, E> Column(T to);
		bool ContainsCycles();
		bool ContainsVertex(T v);
		int CountEdges();
		int CountVertices();
		void CreateEdge(T from, T to, E edge_value);
		void CreateVertex(T v);
		QSList<Edge<T, E>> Edges();
		void EdgeValue(T from, T to, E edge_value);
		/// <summary>
		/// Returns a Graph, not a bool, so this overload does not override object equality.
		/// </summary>
		Graph<T, E> Equals(Graph<T, E> g);
		Edge<T, E> GetEdge(T from, T to);
		Graph<T, E> MultiplySubgraph(Graph<T, E> graph, QSList<T> vertexlist, Algebra<E> a);
		Graph<T, E> Power(int exp, Algebra<E> algebra);
		QSList<T> Predecessors(T vertex);
		void RemoveVertex(T v);
		GraphLine<T, E> Row(T from);
		QSList<T> Successors(T vertex);
		GraphLine<T, E> this[T vertex] { get; }
		QSList<T> TopologicalSorting();
		Graph<T, E> Unite(Graph<T, E> graphObj, Algebra<E> algebraObj);
		System.Collections.Generic.IEnumerable<T> Vertices { get; }
		System.Collections.Generic.HashSet<T> GetCopyOfVertexList();
	}
}
