namespace CALBETO.Visual.Components.Util.GraphTheory
{
	/// <summary>
	/// Enables enumerating the edges of a GraphLine. This is typically used to set
	/// up arbitrary ordering / permutation of the matrix, to make possibly live
	/// more elegant.
	/// </summary>
	public interface IGraphLine<T, E>
	{
		/// <summary>
		/// Number of edges in this line.
		/// </summary>
		int CountEdges();
		QSList<Edge<T, E>> Edges();
		QSList<T> Keys();
		/// <summary>
		/// Combines this line with another under the given algebra's operations.
		/// </summary>
		E Multiply( GraphLine<T, E> gl, Algebra<E> algebra );
		Edge<T, E> this[ T vertex ]
		{
			get;
		}
	}
}
