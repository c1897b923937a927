/*
 * Numerical routines over the VMP matrix and vector types, where each Solve overload works in
 * place on its right-hand vector x. The AMatrix overload reads the in-place LU result of
 * AMatrix.Decompose, the SMatrix overload reads a lower-triangular factor, and the SpMatrix
 * overload splits rows by LineStatus. Lagrange evaluates an interpolating polynomial, and
 * JacobiTransformation diagonalizes a symmetric matrix by rotations.
 */
using System;
using System.Security.Permissions;
using CALBETO.Visual.Components.Util.VMP;

namespace CALBETO.Visual.Components.Util.Numerics
{
	using Math = System.Math;
	public class Common
	{
		//==================================================================================
		// 名前：Solve
		// 機能：高速LU分解法で連立方程式を解く
		// 引数：a 計数マトリックス
		//       x 求解ベクトル
		// 戻値：Vector 解ベクトル
		//==================================================================================

		public static Vector Solve(AMatrix a, Vector x)
		{
			int i,j;
			int n=a.NumRows;
			if(n != a.NumColumns)
				return x;

			// Forward substitution uses the strictly lower part with an implied unit diagonal, and
			// back substitution uses the upper part: a = [[2,1],[4,3]] decomposed to [[2,1],[2,1]]
			// with x = (3,7) passes through (3,1) to (1,1).
			for(i=0;i<n;i++)
			{
				double s=0;
				for(j=0;j<i;j++)
				{
					s+=x[j]*a[i,j];
				}
				x[i]-=s;;
			}

			for(i=n-1;i>=0;i--)
			{
				double s=0;
				for(j=i+1;j<n;j++)
				{
					s+=a[i,j]*x[j];
				}
				// A pivot below 1e-6 in size returns null with x already partly overwritten.
				if(Math.Abs(a[i,i])<1.0E-6)
				{
					return null;
				}
				x[i]=(x[i]-s)/a[i,i];
			}
			return x;
		}

		//==================================================================================
		// 名前：Lagrange
		// 機能：ラグランジェ補間
		// 引数：x 値
		//       a の組
		//       b の組
		// 戻値：double 値
		//==================================================================================

		public static double Lagrange(double x ,Vector a ,Vector b )
		{
			double c ,e ;
			// Sums b[i] times the product that is 1 at a[i] and 0 at each other a[j]: a = (0,1), b
			// = (1,3) and x = 0.5 give 2. Empty input gives 0, and repeated a values divide by
			// zero.
			int n=a.Dim;
			c = 0 ;
			for ( int i = 0 ; i < n ; i ++ )
			{
				e = 1 ;
				for ( int j = 0 ; j < n ; j ++ )
					if ( i != j ) e *= ( x - a [ j ] ) / ( a [ i ] - a [ j ] ) ;
				c += b [ i ] * e ;
			}
			return c ;
		}

		//==================================================================================
		// 名前：JacobiTransformation
		// 機能：ヤコビ法による対称行列の固有値問題を解く
		// 引数：sm 対称マトリックス 
		//       am 固有ベクトル格納用マトリックス
		// 戻値：なし
		//==================================================================================

		public static void JacobiTransformation(SMatrix sm,AMatrix am)
		{
			// Each rotation zeroes sm[k,j], so the diagonal approaches the eigenvalues. An n by n
			// am starts as the identity and collects the same rotations as eigenvector columns;
			// any other am is ignored.
			int n=sm.NumRows;
			int i,j,k,m;
			double t,s,c,x;
			double eps=0.00001;
			double[] u=new double[n];
			double[] v;
			v=new double[n];
			if(am!=null)
			{
				if(am.NumRows!=n||am.NumColumns!=n)
					am=null;
			}

			if(am!=null)
			{
				am.Clear();
				for(i=0;i<n;i++)
				am[i,i]=1;
			}
			bool f;
			// At most n sweeps; a sweep that finds no off-diagonal entry of size eps or more ends
			// the loop early.
			for(i=0;i<n;i++)
			{
				f=true;
				for(j=0;j<n-1;j++)
				{
					for(k=j+1;k<n;k++)
					{
						if(Math.Abs(sm[j,k])<eps)
						continue;
						f=false;
						if(Math.Abs(sm[k,k]-sm[j,j])<eps)
							t=Math.PI/4;
						else
							t=Math.Atan2(2*sm[j,k], sm[k, k]-sm[j, j])/2;

						c=Math.Cos(t);
						s=Math.Sin(t);
						if(am!=null)
						{
							for(m=0;m<n;m++)
							{
								x = am[m, j];
								am[m, j] = x * c - am[m, k] * s;
								am[m, k] = x * s + am[m, k] * c;
							}
						}
						// Rows j and k of the rotated matrix; sm keeps one value for (a,b) and (b,a).
						for(m=0;m<n;m++)
						{
							u[m]=c*sm[j, m]-s*sm[k, m];
							v[m]=s*sm[j, m]+c*sm[k, m];
						}
						for(m=0;m<j;m++)
						sm[j, m]=u[m];
						sm[j, j]=u[j]*c-u[k]*s;
						for(m=0;m<k;m++)
						sm[k, m]=v[m];
						sm[k, j]=0;
						sm[k, k]=v[j]*s+v[k]*c;

						for(m=j+1;m<n;m++)
						{
							if(m != k)
								sm[m, j] = u[m];
							if(m > k)
								sm[m, k] = v[m];
						}
					}
				}
				if(f)
				{
					break;
				}
			}
		}

		//==================================================================================
		// 名前：Solve
		// 機能：簡易C法で連立方程式を解く
		// 引数：a 計数マトリックス
		//       x 求解ベクトル
		// 戻値：Vector 解ベクトル
		//==================================================================================

		//Simple C Method
		public static Vector Solve(SMatrix a, Vector x)
		{
			// Solves L·Lᵀ·x = b with L the lower triangle of a, diagonal included; the backward
			// pass reads a[i,j] as entry (j,i) of Lᵀ. L = [[2,0],[1,1]] with x = (6,4) passes
			// through (3,1) to (1,1).
			int i, j;
			int n = a.NumRows;

			for (i = 0; i < n; i++)
			{
				for (j = 0; j < i; j++)
				{
					x[i] -= a[i, j] * x[j];
				}
				x[i] /= a[i, i];
			}
			for (i = n - 1; i >= 0; i--)
			{
				x[i] /= a[i, i];
				for (j = 0; j < i; j++)
				{
					x[j] -= a[i, j] * x[i];
				}
			}
			return x;
		}

		/// <summary>
		/// Dual entries of x start from bp and lose the coupling to primal values. They are then
		/// solved with the dual-dual block as a factor whose diagonal is multiplied instead of
		/// divided. bc gets -bp on dual rows and, on primal rows, adds that full symmetric row
		/// times x to its incoming value.
		/// </summary>
		public static Vector Solve(SpMatrix a, Vector x, Vector bp, Vector bc)
		{
			int i, j;
			int n = a.Dim;

			for (i = 0; i < n; i++)
			{
				if (a[i].Status == LineStatus.dual)
				{
					x[i] = bp[i];
				}
			}
			for (i = 0; i < n; i++)
			{
				SpMatrixLine s = a[i];
				// Only columns from Profile up to the diagonal are stored for each row.
				// Only prescribed (primal) rows carry known values in x.
				for (j = s.Profile; j < i; j++)
				{
					if (a[i].Status == LineStatus.primal && a[j].Status == LineStatus.dual)
					{
						x[j] -= s[j] * x[i];
					}
				}
			}
			for (i = 0; i < n; i++)
			{
				if (a[i].Status == LineStatus.dual)
				{
					SpMatrixLine s = a[i];
					for (j = s.Profile; j < i; j++)
					{
						if (a[j].Status == LineStatus.primal)
						{
							x[i] -= s[j] * x[j];
						}
					}
				}
			}
			for (i = 0; i < n; i++)
			{
				if (a[i].Status == LineStatus.dual)
				{
					SpMatrixLine s = a[i];
					for (j = s.Profile; j < i; j++)
					{
						if (a[j].Status == LineStatus.dual)
						{
							x[i] -= s[j] * x[j];
						}
					}
					x[i] *= s[i];
				}
			}
			for (i = n - 1; i >= 0; i--)
			{
				if (a[i].Status == LineStatus.dual)
				{
					SpMatrixLine s = a[i];

					x[i] *= s[i];
					for (j = s.Profile; j < i; j++)
					{
						if (a[j].Status == LineStatus.dual)
						{
							x[j] -= s[j] * x[i];
						}
					}
				}
			}
			for (i = 0; i < n; i++)
			{
				if (a[i].Status == LineStatus.dual)
				{
					bc[i] = -bp[i];
				}
			}
			for (i = 0; i < n; i++)
			{
				SpMatrixLine s = a[i];
				for (j = a[i].Profile; j <= i; j++)
				{
					if (a[j].Status == LineStatus.primal)
					{
						bc[j] += s[j] * x[i];
					}
				}
			}
			for (i = 0; i < n; i++)
			{
				if (a[i].Status == LineStatus.primal)
				{
					SpMatrixLine s = a[i];
					for (j = a[i].Profile; j < i; j++)
					{
						bc[i] += s[j] * x[j];
					}
				}
			}
			return x;
		}
	}
}
