/*
 * Dense matrix stored on top of Matrix as one MatrixLine per row, with element access going
 * through those rows. Constructors allocate and fill the rows, and the operators build new
 * matrices. Decompose overwrites the matrix with its LU factors in the layout that Common.Solve
 * for AMatrix reads back.
 */
using System.Security.Permissions;

namespace CALBETO.Visual.Components.Util.VMP
{
	public class AMatrix: Matrix
	{
        public AMatrix()
		{
		}
		public AMatrix(int dim): base(dim,dim)
		{
			for(int i=0;i<dim;i++)
			{
				_rows[i]=new MatrixLine(dim);
			}
		}

		public AMatrix(int dimy, int dimx): base(dimy,dimx)
		{
			for(int i=0;i<dimy;i++)
			{
				_rows[i]=new MatrixLine(dimx);
			}
		}
		public AMatrix(double[,] c): base(c.GetLength(0),c.GetLength(1))
		{
			int dimy=c.GetLength(0);
			int dimx=c.GetLength(1);
			for(int j=0;j<dimy;j++)
			{
				_rows[j]=new MatrixLine(dimx);
				for(int i=0;i<dimx;i++)
				{
					this[j,i]=c[j,i];
				}
			}
		}

		public override double this[int row, int col]
		{
			get
			{
				MatrixLine l=_rows[row];
				return l[col];
			}
			set
			{
				MatrixLine l=_rows[row];
				l[col]=value;
			}
		}

		public void LoadIdentity()
		{
			for(int i=0;i<NumRows;i++)
			{
				MatrixLine l=_rows[i];
				for(int j=0;j<NumColumns;j++)
				{
					if(i==j)
					{
						l[j]=1;
					}
					else
					{
						l[j]=0;
					}
				}
			}
		}
		public override void Clear()
		{
			for(int i=0;i<NumRows;i++)
			{
				MatrixLine l=_rows[i];
				for(int j=0;j<NumColumns;j++)
				{
					l[j]=0;
				}
			}
		}
		/// <summary>
		/// Reads only the first NumRows by NumColumns entries of coef.
		/// </summary>
		public void CopyFrom(double[,] coef)
		{
			for(int i=0;i<NumRows;i++)
			{
				for(int j=0;j<NumColumns;j++)
				{
					this[i,j]=coef[i,j];
				}
			}
		}

		/// <summary>
		/// The size comes from m, and o is read over that same range.
		/// </summary>
		public static AMatrix operator+(Matrix m, AMatrix o)
		{
			int dimy=m.NumRows;
			int dimx=m.NumColumns;
			AMatrix result=new AMatrix(dimy, dimx);

			for(int i=0;i<dimy;i++)
			{
				for(int j=0;j<dimx;j++)
				{
					result[i,j]=o[i,j]+m[i,j];
				}
			}			
			return result;
		}

		public static AMatrix operator-(Matrix m, AMatrix o)
		{
			int dimy=m.NumRows;
			int dimx=m.NumColumns;
			AMatrix result=new AMatrix(dimy, dimx);

			for(int i=0;i<dimy;i++)
			{
				for(int j=0;j<dimx;j++)
				{
					result[i, j]=m[i, j]-o[ i, j];
				}
			}			
			return result;
		}

		public static AMatrix operator*(AMatrix m, AMatrix a)
		{
			int dimy=m.NumRows;
			int dimx=a.NumColumns;
			AMatrix result=new AMatrix(dimy, dimx);

			// Mismatched inner sizes return null.
			if(m.NumColumns!=a.NumRows)
			{
				return null;
			}
			int n=m.NumColumns;
			for(int y=0;y<dimy;y++)
			{
				for(int x=0;x<dimx;x++)
				{
					result[y, x] = 0;
					for (int k = 0; k < n; k++)
					{
						result[y, x] += m[y, k] * a[k, x];
					}
				}
			}			
			return result;
		}

		/// <summary>
		/// Same product as operator* but writes into a caller-supplied result and does not check
		/// sizes.
		/// </summary>
		private static void Multiply(AMatrix lhs, AMatrix rhs, AMatrix result)
		{
			int dimy=lhs.NumRows;
			int dimx=rhs.NumColumns;
			int n=lhs.NumColumns;
			for(int y=0;y<dimy;y++)
			{
				for(int x=0;x<dimx;x++)
				{
					result[y, x] = 0;
					for (int k = 0; k < n; k++)
					{
						result[y, x] += lhs[y, k] * rhs[k, x];
					}
				}
			}
		}
		public AMatrix T()
		{
			// Swaps the stored dimensions, so a 2 by 3 matrix yields a 3 by 2 one.
			AMatrix m=new AMatrix(this._dimx, this._dimy);
			for(int i=0;i<_dimx;i++)
			{
				for(int j=0;j<_dimy;j++)
				{
					m[i,j]=this[j, i];
				}
			}
			return m;
		}

        /// <summary>
        /// Doolittle LU in place: for each column i it first forms row i of L left of the diagonal,
        /// then column i of U down to the diagonal, and L's unit diagonal is implied. Row i's L
        /// entries must come first because U[i,i] uses them, while L[i,j] uses U columns from
        /// earlier steps. [[2,1],[4,3]] becomes [[2,1],[2,1]], that is U = [[2,1],[0,1]] and L[1,0]
        /// = 2. A non-square matrix returns false unchanged.
        /// </summary>
        public bool Decompose()
        {
            int i, j;
            if (NumColumns != NumRows)
            {
                return false;
            }
            for (i = 0; i < NumColumns; i++)
            {
                
                j = 0;
                for (; j < i; j++)
                {
                    double s = 0.0;
                    for (int k = 0; k < j; k++)
                    {
                        s += this[i, k] * this[k, j];
                    }
                    // Pivots smaller than 1e-6 in size abort with false and leave the matrix
                    // partly overwritten.
                    if (System.Math.Abs(this[j, j]) < 1e-6)
                    {
                        return false;
                    }
                    this[i, j] = (this[i, j] - s) / this[j, j];
                }
                j = 0;
                for (; j <= i; j++)
                {
                    double s = 0.0;
                    for (int k = 0; k < j; k++)
                    {
                        s += this[k, i] * this[j, k];
                    }
                    this[j, i] -= s;
                }
            }
            return true;
        }
	}
}
