namespace CALBETO.Visual.Components.Util.Geometry3D
{
	using CALBETO.Visual.Components.Util.VMP;
	using System;
	
	public interface IPolygon
	{
		/// <summary>
		/// Index runs from zero to PointsCount minus one.
		/// </summary>
		Point GetPoint(int index);
		/// <summary>
		/// Note that for best performance this operation does not perform any checking of the type.
		/// The caller has to ensure that the type is correct by checking PointType before calling one of the getters!
		/// </summary>
		T GetPoint<T>( int index ) where T : Point;
		/// <summary>
		/// Replaces the point at an existing index.
		/// </summary>
		void SetPoint(int index, Point value);
		[Obsolete( "This method is obsolete; Use property PointsCount instead!!" )]
		int CountPoints();

		int PointsCount { get; }
		void SwapPoints(int index1, int index2);
		Vector3 CalcNormal();
		/// <summary>
		/// Reports an edge running from p1 to p2 by its integer result.
		/// </summary>
		int ContainsEdgeWithDirection( Point p1, Point p2 );

	}
}
