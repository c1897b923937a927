/*
 * Specializes Vector to exactly three components with X, Y, Z access, 3D operators, angle and
 * direction tests, a cross product and rotations about the axes. Rotations build a 3x3 AMatrix,
 * apply it through Vector's row-vector-times-matrix operator, then copy the result back into this
 * vector. The direction tests use Eps.CosAngle as tolerance; when normalized is true they take the
 * plain dot product as the cosine, which holds only for unit vectors.
 */
using System;
using System.Linq;

namespace CALBETO.Visual.Components.Util.VMP
{
	using Math = System.Math;
	using CALBETO.Visual.Components.Util.Geometry3D;

	public class Vector3 : Vector
	{
		public double X { get { return _values[0]; } set { _values[0] = value; } }
		public double Y { get { return _values[1]; } set { _values[1] = value; } }
		public double Z { get { return _values[2]; } set { _values[2] = value; } }

		public Vector3()
			: base(3)
		{
		}

		public Vector3(Vector3 rhs)
			: base(3)
		{
			_values[0] = rhs.X;
			_values[1] = rhs.Y;
			_values[2] = rhs.Z;
		}

		public Vector3(double x, double y, double z)
			: base(3)
		{
			_values[0] = x;
			_values[1] = y;
			_values[2] = z;
		}

		/// <summary>
		/// An array shorter than 3 leaves the vector at zero, and elements beyond the third are
		/// ignored.
		/// </summary>
		public Vector3(double[] c)
			: base(3)
		{
			if (c.Length < 3)
			{
				return;
			}
			for (int iDim = 0; iDim < 3; iDim++)
			{
				_values[iDim] = c[iDim];
			}
		}

		/// <summary>
		/// Keeps its own 3-element array and copies min(3, v.Dim) components, so a shorter v leaves
		/// the remaining components as they were.
		/// </summary>
		public override void CopyFrom(Vector v)
		{
			int m = 3;

			if (v.Dim < 3)
			{
				m = v.Dim;
			}

			for (int i = 0; i < m; i++)
			{
				_values[i] = v[i];
			}
		}

		public void CopyFrom(CALBETO.Visual.Components.Util.Geometry3D.Point v)
		{
			_values[0] = v.X;
			_values[1] = v.Y;
			_values[2] = v.Z;
		}

		public void CopyFrom(double v1, double v2, double v3)
		{
			_values[0] = v1;
			_values[1] = v2;
			_values[2] = v3;
		}


		public static Vector3 operator +(Vector3 lhs, Vector3 rhs)
		{
			Vector3 ret = new Vector3(lhs);
			ret.X += rhs.X;
			ret.Y += rhs.Y;
			ret.Z += rhs.Z;
			return ret;
		}

		public static Vector3 operator -(Vector3 lhs, Vector3 rhs)
		{
			Vector3 ret = new Vector3(lhs);
			ret.X -= rhs.X;
			ret.Y -= rhs.Y;
			ret.Z -= rhs.Z;
			return ret;
		}

		public static Vector3 operator -(Vector3 lhs)
		{
			return new Vector3(lhs) { X = -lhs.X, Y = -lhs.Y, Z = -lhs.Z };
		}

		public static Vector3 operator /(Vector3 lhs, double rhs)
		{
			return new Vector3(lhs.X / rhs, lhs.Y / rhs, lhs.Z / rhs);
		}

		public void MoveBy(Vector3 rhs)
		{
			MoveBy(rhs.X, rhs.Y, rhs.Z);
		}

		public void MoveBy(double dx, double dy, double dz)
		{
			this.X += dx;
			this.Y += dy;
			this.Z += dz;
		}

		/// <summary>
		/// Returns radians. With a zero-length vector the cosine is 0/0 = NaN, and so is the angle.
		/// </summary>
		public double AngleBetween(Vector3 rhs)
		{
			// Rounding can push the cosine just outside [-1, 1], where Math.Acos gives NaN.
			double cos = Math.Max(-1.0, Math.Min(1.0, CosAngleBetween(rhs)));
			double res = Math.Acos(cos);
			return res;
		}

		public double CosAngleBetween(Vector3 rhs)
		{
			return this.DotProduct(rhs) / (this.Quantity * rhs.Quantity);
		}

		public Vector3 CrossProduct(Vector3 v1)
		{
			Vector3 res = new Vector3();

			res[0] = this._values[1] * v1[2] - this._values[2] * v1[1];
			res[1] = this._values[2] * v1[0] - this._values[0] * v1[2];
			res[2] = this._values[0] * v1[1] - this._values[1] * v1[0];

			return res;
		}

		/// <summary>
		/// == compares references here, so the shortcut fires only for the same object. Otherwise
		/// the cosine must lie within Eps.CosAngle of 1.
		/// </summary>
		public bool IsParallel(Vector3 rhs, bool normalized)
		{
			if (rhs == this)
			{
				return true;
			}

			if (normalized)
			{
				if (Math.Abs(this.DotProduct(rhs) - 1) < Eps.CosAngle)
				{
					return true;
				}
			}
			else
			{
				if (Math.Abs(this.CosAngleBetween(rhs) - 1) < Eps.CosAngle)
				{
					return true;
				}
			}
			return false;
		}

		public bool IsOpposite(Vector3 rhs, bool normalized)
		{
			// A vector is not opposite to itself.
			if (rhs == this)
			{
				return false;
			}

			if (normalized)
			{
				if (Math.Abs(this.DotProduct(rhs) + 1) < Eps.CosAngle)
				{
					return true;
				}
			}
			else
			{
				if (Math.Abs(this.CosAngleBetween(rhs) + 1) < Eps.CosAngle)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Accepts either direction: |cos| must lie within Eps.CosAngle of 1.
		/// </summary>
		public bool IsCollinear(Vector3 rhs, bool normalized)
		{
			if (rhs == this)
			{
				return true;
			}

			if (normalized)
			{
				if (Math.Abs(Math.Abs(this.DotProduct(rhs)) - 1) < Eps.CosAngle)
				{
					return true;
				}
			}
			else
			{
				if (Math.Abs(Math.Abs(this.CosAngleBetween(rhs)) - 1) < Eps.CosAngle)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns parallel for a cosine above 1 - Eps.CosAngle and opposed for one below -1 +
		/// Eps.CosAngle. Every direction in between, including perpendicular, stays undefined.
		/// </summary>
		public EDirectionClassification ClassifyDirection(Vector3 rhs, bool normalized)
		{
			EDirectionClassification res = EDirectionClassification.undefined;

			double dotProduct = 0;

			if (normalized)
			{
				dotProduct = this.DotProduct(rhs);
			}
			else
			{
				dotProduct = this.CosAngleBetween(rhs);
			}

			if (dotProduct > 1 - Eps.CosAngle)
			{
				res = EDirectionClassification.parallel;
			}
			else
			{
				if (dotProduct < -1 + Eps.CosAngle)
				{
					res = EDirectionClassification.opposed;
				}
			}

			return res;
		}

		/// <summary>
		/// Multiplies two 3x3 matrices given as arrays of row vectors: component i of ret[j] is the
		/// sum over k of m1[j][k]*m2[k][i], and the switch routes column i to X, Y or Z. Example:
		/// an identity m1 returns the rows of m2.
		/// </summary>
		public static Vector3[] MultiCross3X3Matrix(Vector3[] m1, Vector3[] m2)
		{
			Vector3[] ret = new Vector3[3];

			ret[0] = new Vector3();
			ret[1] = new Vector3();
			ret[2] = new Vector3();

			for (int j = 0; j < 3; j++)
			{
				for (int i = 0; i < 3; i++)
				{
					for (int k = 0; k < 3; k++)
					{
						switch (i)
						{
							case 0:
								ret[j].X += m1[j][k] * m2[k][i];
								break;
							case 1:
								ret[j].Y += m1[j][k] * m2[k][i];
								break;
							case 2:
								ret[j].Z += m1[j][k] * m2[k][i];
								break;
						}
					}
				}
			}
			return ret;
		}

		public static bool IsEqual(Vector3 lhs, Vector3 rhs)
		{
			return lhs.IsEqual(rhs);
		}

		public double Distance(Vector3 rhs)
		{
			double dx = this.X - rhs.X;
			double dy = this.Y - rhs.Y;
			double dz = this.Z - rhs.Z;
			return Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}

		/// <summary>
		/// Returns a scaled copy, whereas Scale below changes this vector and returns it.
		/// </summary>
		public Vector3 Multiply_(double s)
		{
			Vector3 res = new Vector3();

			for (int i = 0; i < this.Dim; i++)
			{
				res[i] = s * this[i];
			}

			return res;
		}

		public Vector3 Scale(double s)
		{
			for (int i = 0; i < this.Dim; i++)
			{
				this[i] = s * this[i];
			}

			return this;
		}

		/// <summary>
		/// Degrees are converted to radians. Multiplying the row vector on the left, v*c gives y' =
		/// y cos - z sin and z' = y sin + z cos. With the other entries zero, rotating (0,1,0) by
		/// 90 gives about (0,0,1).
		/// </summary>
		public void RotateX(double angleDeg)
		{
			double phi = angleDeg * Math.PI / 180;
			AMatrix c = new AMatrix(3);

			double cosPhi=Math.Cos(phi);
			double sinPhi=Math.Sin(phi);

			c[0,0]=1;
			c[1,1]=cosPhi;
			c[1,2]=sinPhi;
			c[2,1]=-sinPhi;
			c[2,2]=cosPhi;
			
			Rotate(c);
		}

		/// <summary>
		/// Gives x' = x cos + z sin and z' = -x sin + z cos, so (1,0,0) rotated by 90 becomes about
		/// (0,0,-1).
		/// </summary>
		public void RotateY(double angleDeg)
		{
			double phi = angleDeg * Math.PI / 180;
			AMatrix c = new AMatrix(3);

			double cosPhi=Math.Cos(phi);
			double sinPhi=Math.Sin(phi);

			c[0,0]=cosPhi;
			c[0,2]=-sinPhi;
			c[1,1]=1;
			c[2,0]=sinPhi;
			c[2,2]=cosPhi;
			
			Rotate(c);
		}

		/// <summary>
		/// Gives x' = x cos - y sin and y' = x sin + y cos, so (1,0,0) rotated by 90 becomes about
		/// (0,1,0).
		/// </summary>
		public void RotateZ(double angleDeg)
		{
			double phi = angleDeg * Math.PI / 180;
			AMatrix c = new AMatrix(3);

			double cosPhi=Math.Cos(phi);
			double sinPhi=Math.Sin(phi);

			c[0,0]=cosPhi;
			c[0,1]=sinPhi;
			c[1,0]=-sinPhi;
			c[1,1]=cosPhi;
			c[2,2]=1;
			
			Rotate(c);
		}

		/// <summary>
		/// The product is a new Vector, and the CopyFrom override writes its components back into
		/// this vector's existing array.
		/// </summary>
		public void Rotate(AMatrix c)
		{
			CopyFrom((Vector)this * c);
		}

		/// <summary>
		/// Every component must be within Eps.Min of zero in absolute value.
		/// </summary>
		public bool IsNullVector()
		{
			for (int i = 0; i < Dim; i++)
			{
				if (Math.Abs(this[i]) > Eps.Min)
				{
					return false;
				}
			}

			return true;
		}

		public bool IsCollinearToX(bool normalized)
		{
			return IsCollinear(new Vector3(1, 0, 0), normalized);
		}

		public bool IsCollinearToY(bool normalized)
		{
			return IsCollinear(new Vector3(0, 1, 0), normalized);
		}

		public bool IsCollinearToZ(bool normalized)
		{
			return IsCollinear(new Vector3(0, 0, 1), normalized);
		}
	}
}
