/*
 * Holds a variable-length vector of doubles with length, dot product, normalization, element-wise
 * arithmetic and row-vector-times-AMatrix multiplication. The operators build new vectors, while
 * Normalize, Resize and CopyFrom change this one.
 */
using System;
using System.Collections.Generic;

namespace CALBETO.Visual.Components.Util.VMP
{
	using Math = System.Math;
	public class Vector
	{
		protected double[] _values;
		public int Dim { get { return _values.Length; } }

		public double Quantity
		{
			get
			{
				double dValue = 0;

				for (int i = 0; i < Dim; i++)
				{
					dValue += this[i] * this[i];
				}

				return Math.Sqrt(dValue);
			}
		}

		/// <summary>
		/// For a dim of 0 or less, no array is allocated and _values stays null.
		/// </summary>
		public Vector(int dim)
		{
			if (dim > 0)
			{
				_values = new double[dim];
			}
		}

		public Vector(double[] values)
		{
			if (values.Length > 0)
			{
				_values = new double[values.Length];
				values.CopyTo(_values, 0);
			}
		}

		/// <summary>
		/// Replaces the array with a copy of v's, so this vector takes v's length.
		/// </summary>
		public virtual void CopyFrom(Vector v)
		{
			_values = new double[v._values.Length];
			v._values.CopyTo(_values, 0);
		}

		public double this[int i]
		{
			get { return _values[i]; }
			set { _values[i] = value; }
		}


		public double DotProduct(Vector v2)
		{
			double dotProduct = 0;
			int dim = _values.Length;

			// A length mismatch returns 0, the same result as for orthogonal vectors.
			if (dim != v2.Dim)
			{
				return 0;
			}

			for (int i = 0; i < dim; i++)
			{
				dotProduct += this[i] * v2[i];
			}

			return dotProduct;
		}

		public double DotProduct(double px, double py, double pz)
		{
			return this[0] * px + this[1] * py + this[2] * pz;
		}


		/// <summary>
		/// Works in place and returns this. A vector shorter than 1e-12 is returned unchanged
		/// instead of being divided by its tiny length.
		/// </summary>
		public Vector Normalize()
		{
			double len = Quantity;

			if (len < 1e-12)
			{
				return this;
			}

			for (int i = 0; i < Dim; i++)
			{
				this[i] /= len;
			}

			return this;
		}

		/// <summary>
		/// A different size allocates a fresh zero-filled array and discards all old values.
		/// </summary>
		public Vector Resize(int dim)
		{
			if (dim == Dim)
			{
				return this;
			}

			_values = new double[dim];

			return this;
		}


		public static Vector operator *(Vector v, double s)
		{
			Vector res = new Vector(v.Dim);

			for (int i = 0; i < v.Dim; i++)
			{
				res[i] = s * v[i];
			}

			return res;
		}

		public static Vector operator /(Vector v, double s)
		{
			Vector res = new Vector(v.Dim);

			for (int i = 0; i < v.Dim; i++)
			{
				res[i] = v[i] / s;
			}

			return res;
		}

		public static Vector operator +(Vector v1, Vector v2)
		{
			if (v1.Dim != v2.Dim)
			{
				return null;
			}

			Vector sum = new Vector(v1.Dim);

			for(int i=0;i<v1.Dim;i++)
			{
				sum[i] = v1[i] + v2[i];
			}
			return sum;
		}

		public static Vector operator -(Vector v1, Vector v2)
		{
			if (v1.Dim != v2.Dim)
			{
				return null;
			}

			Vector diff = new Vector(v1.Dim);

			for (int i = 0; i < v1.Dim; i++)
			{
				diff[i] = v1[i] - v2[i];
			}
			return diff;
		}

		/// <summary>
		/// Treats v as a row vector, so res[j] is the sum over i of v[i]*m[i,j]. Example: (1,2)
		/// times [[1,0,3],[0,1,4]] gives (1,2,11). If v.Dim differs from m.NumRows, the result is
		/// null.
		/// </summary>
		public static Vector operator *(Vector v, AMatrix m)
		{
			if (v.Dim != m.NumRows)
			{
				return null;
			}

			Vector res = new Vector(m.NumColumns);

			for (int j = 0; j < m.NumColumns; j++)
			{
				res[j] = 0;
				for (int i = 0; i < v.Dim; i++)
				{
					res[j] += v[i] * m[i, j];
				}
			}

			return res;
		}


		public bool IsEqual(Vector obj)
		{
			return IsEqual(obj, Eps.Point);
		}

		/// <summary>
		/// Each component may differ by no more than eps, and for three components the Euclidean
		/// distance must also be below eps. Example: with eps 0.1, differences (0.08,0.08,0) pass
		/// per component, but the distance ≈0.113 fails.
		/// </summary>
		public bool IsEqual(Vector obj, double eps)
		{
			Vector lhs = obj as Vector;

			if (lhs == null)
			{
				return false;
			}

			if (Dim != lhs.Dim)
			{
				return false;
			}

			double sqsum = 0.0;

			for (int i = 0; i < Dim; i++)
			{
				double diff = this[i] - lhs[i];

				if (Math.Abs(diff) > eps)
				{
					return false;
				}

				sqsum += diff * diff;
			}

			if (Dim == 3 && Math.Sqrt(sqsum) >= eps)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Both defer to object, so Equals and hashing use reference identity; IsEqual compares
		/// values.
		/// </summary>
		public override bool Equals(System.Object obj)
		{
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

}
