/*
 * Provides an abstract matrix with a small-size determinant, scaling and exact comparison, all
 * going through the abstract indexer. SMatrix is a symmetric matrix whose lower triangle lives in
 * one packed SMatrixLine and can be factored in place.
 */
using System;

namespace CALBETO.Visual.Components.Util.VMP
{
	using Math = System.Math;
	public abstract class Matrix
	{
		protected int _dimx;
		protected int _dimy;
		/// <summary>
		/// _rows has one slot per row, but SMatrix uses only slot 0. The parameterless constructors
		/// leave it null.
		/// </summary>
		protected MatrixLine[] _rows;

		public Matrix()
		{
			_dimx = 0;
			_dimy = 0;
		}

		public Matrix(int dimy, int dimx)
		{
			_dimx = dimx;
			_dimy = dimy;
			_rows = new MatrixLine[_dimy];
		}

		public int NumColumns
		{
			get
			{
				return _dimx;
			}
		}

		public int NumRows
		{
			get { return _dimy; }
		}

		/// <summary>
		/// Uses explicit formulas for sizes 1 to 3, with the rule of Sarrus for 3. A non-square
		/// matrix, or any other size including 0, throws.
		/// </summary>
		public double Determinant
		{
			get
			{
				if (_dimx != _dimy)
				{
					throw new Exception("Error : for quadratic matrices only !");
				}

				double det = 0;

				switch (_dimx)
				{
					case 1:
						det = this[0, 0];
						break;
					case 2:
						det = this[0, 0] * this[1, 1] - this[0, 1] * this[1, 0];
						break;
					case 3:
						det = this[0, 0] * this[1, 1] * this[2, 2] + this[0, 1] * this[1, 2] * this[2, 0] + this[0, 2] * this[1, 0] * this[2, 1] -
                              this[0, 0] * this[1, 2] * this[2, 1] - this[0, 1] * this[1, 0] * this[2, 2] - this[0, 2] * this[1, 1] * this[2, 0];
						break;
					default:
						throw new Exception("Sorry determinat of matrix with dim>3 not implemented!");
				}

				return det;
			}
		}

		/// <summary>
		/// Scales every element.
		/// </summary>
		public void Multiply(double dValue)
		{
			for (int i = 0; i < _dimy; i++)
			{
				for (int j = 0; j < _dimx; j++)
				{
					this[i, j] = this[i, j] * dValue;
				}
			}
		}


		/// <summary>
		/// Elements are compared with exact !=, so values that differ only by rounding are unequal.
		/// </summary>
		public bool IsEqual(Matrix m)
		{
			if (m == null)
			{
				return false;
			}

			if (NumColumns != m.NumColumns)
			{
				return false;
			}

			if (NumRows != m.NumRows)
			{
				return false;
			}

			for (int iy = 0; iy < NumRows; iy++)
			{
				for (int ix = 0; ix < NumColumns; ix++)
				{
					if (this[iy, ix] != m[iy, ix])
					{
						return false;
					}
				}
			}

			return true;
		}

		public abstract double this[int row, int col] { get; set; }

		public abstract void	Clear();
	}

	public class SMatrix : Matrix
	{
		public SMatrix()
		{
		}

		public SMatrix(int dimx)
			: base(dimx, dimx)
		{
			SMatrixLine line = new SMatrixLine(dimx * (dimx + 1) / 2);
			_rows.SetValue(line, 0);
		}

		/// <summary>
		/// doubleKey holds the lower triangle row by row, with row i starting at i*(i+1)/2. For
		/// dimx 3, the six values fill (0,0), (1,0), (1,1), (2,0), (2,1) and (2,2).
		/// </summary>
		public SMatrix(int dimx, double[] doubleKey)
			: base(dimx, dimx)
		{
			int i, j;

			SMatrixLine line = new SMatrixLine(dimx * (dimx + 1) / 2);

			_rows.SetValue(line, 0);

			for (i = 0; i < dimx; i++)
			{
				line.LineNumber = i;
				for (j = 0; j <= i; j++)
				{
					line[j] = doubleKey[i * (i + 1) / 2 + j];
				}
			}
		}

		/// <summary>
		/// Overwrites the lower triangle with its Cholesky factor L and returns this same object.
		/// Example: [[4,2],[2,3]] gives L00 = 2, L10 = 2/2 = 1 and L11 = sqrt(3 - 1) ≈ 1.414. If a
		/// diagonal remainder falls below 1e-10, ok becomes false and the rows up to that pivot are
		/// already overwritten.
		/// </summary>
		public SMatrix Decompose(ref bool ok)
		{
			int i;
			int j;
			int k;
			int n = NumRows;
			double summe;

			ok = true;
			for (i = 0; i < n; i++)
			{
				summe = 0;
				for (j = 0; j < i; j++)
				{
					summe = this[i, j];
					for (k = 0; k < j; k++)
					{
						summe -= this[i, k] * this[j, k];
					}
					this[i, j] = summe / this[j, j];
				}
				summe = this[i, i];
				for (k = 0; k < i; k++)
				{
					summe -= this[i, k] * this[i, k];
				}
				if (summe < 1e-10)
				{
					Console.WriteLine("pivot = {0}, summe = {1} \n", i, summe);
					ok = false;
					return this;
				}
				this[i, i] = Math.Sqrt(summe);
			}

			return this;
		}


		public void SetIdentity()
		{
			Clear();
			for (int i = 0; i < NumColumns; i++)
			{
				this[i, i] = 1;
			}
		}

		/// <summary>
		/// Each access sets LineNumber on the single shared line and then indexes it, so the chosen
		/// row lives in that object's state between the two steps.
		/// </summary>
		public override double this[int row, int col]
		{
			get
			{
				SMatrixLine line = _rows[0] as SMatrixLine;
				line.LineNumber = row;

				return line[col];
			}
			set
			{
				SMatrixLine line = _rows.GetValue(0) as SMatrixLine;
				line.LineNumber = row;

				line[col] = value;
			}
		}

		public override void Clear()
		{
			SMatrixLine line = _rows[0] as SMatrixLine;
			for (int i = 0; i < _dimx; i++)
			{
				line.LineNumber = i;
				for (int j = 0; j <= i; j++)
				{
					line[j]=0;
				}
			}
		}

		/// <summary>
		/// Only the lower triangle (iy &lt;= ix) is filled, and the result size is taken from m
		/// alone.
		/// </summary>
		public static SMatrix operator +(SMatrix m, SMatrix r)
		{
			int dimx=m.NumRows;
			SMatrix result=new SMatrix(dimx);

			for (int ix=0;ix<dimx;ix++)
			{
				for (int iy=0;iy<=ix;iy++)
				{
					result[ix,iy]=r[ix,iy]+m[ix,iy];
				}
			}
			return result;
		}

		public static SMatrix operator -(SMatrix m, SMatrix r)
		{
			int dimx = m.NumRows;
			SMatrix result = new SMatrix(dimx);

			for (int ix = 0; ix < dimx; ix++)
			{
				for (int iy = 0; iy <= ix; iy++)
				{
					result[ix, iy] = m[ix, iy] - r[ix, iy];
				}
			}
			return result;
		}
	}
}
