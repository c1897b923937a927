using System;

namespace CALBETO.Visual.Components.Util.Geometry3D
{
	/// <summary>
	/// Base class of elements that are of geometric
	/// contents and information. GeometricElements
	/// actually don't have to be polygons and need
	/// not be oriented with an other GeometricElement
	/// because these operations are due to the 
	/// GeometricElementGroup which handles a whole set
	/// of elements.
	/// </summary>
	[Serializable()]
	public abstract class GeometricElement
	{
		#region virtual declarations

		/// <summary>
		/// method to update the BoundingBox of the
		/// geometric element. Is supposed to be called
		/// after every major geometric change 
		/// </summary>
		public abstract void UpdateBoundingbox();

		#endregion

		#region Properties

		/// <summary>
		/// Returns the BoundingBox of the geometric element
		/// </summary>
		public BoundingBox BoundingBox { get { return _boundingbox; } }

		#endregion

		#region constructors/destructors
		/// <summary>
		/// The base constructor leaves _boundingbox null, so BoundingBox returns null until a
		/// subclass sets it.
		/// </summary>
		protected GeometricElement ()
		{}
		#endregion
			
		#region protected member variables
		/// <summary>
		/// Not serialized, so after deserialization it is null again until UpdateBoundingbox runs.
		/// </summary>
		[NonSerialized]
		protected BoundingBox _boundingbox;
		#endregion
	}
}
