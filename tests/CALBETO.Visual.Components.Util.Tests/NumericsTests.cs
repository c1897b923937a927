/*
 * Tests the vector and matrix types in Geometry3D, VMP and Numerics: vector products, angles and
 * direction checks, dense, symmetric and skyline matrices with their decompositions and solvers,
 * Jacobi eigenvalues, Gauss rules, shape functions and interpolated functions. Most checks compare
 * with values worked out by hand for small inputs, or with finite differences, using a digit
 * precision argument.
 */
using System;
using CALBETO.Visual.Components.Util.Geometry3D;
using CALBETO.Visual.Components.Util.Numerics;
using CALBETO.Visual.Components.Util.VMP;
using Xunit;
using NCommon = CALBETO.Visual.Components.Util.Numerics.Common;

namespace CALBETO.Visual.Components.Util.Tests
{
    public class VectorMatrixTests
    {
        [Fact]
        public void VectorArithmeticAndDirections()
        {
            var x = new Vector3(1, 0, 0);
            var y = new Vector3(0, 1, 0);
            // x cross y is z, and the dot product of (1,2,3) and (4,5,6) is 4 + 10 + 18 = 32.
            Vector3 z = x.CrossProduct(y);
            Assert.Equal(new[] { 0.0, 0, 1 }, new[] { z.X, z.Y, z.Z });
            Assert.Equal(32.0, new Vector(new double[] { 1, 2, 3 }).DotProduct(new Vector(new double[] { 4, 5, 6 })), 12);
            // (3,4) has length 5, so the first normalized component is 3/5 = 0.6.
            Vector n = new Vector(new double[] { 3, 4 }).Normalize();
            Assert.Equal(0.6, n[0], 12);
            Assert.Equal(System.Math.PI / 2, x.AngleBetween(y), 9);
            var a = new Vector3(0.2827292239678694, 0.6153464082699951, 0.7042515355647782);
            double k = 7.0179667542772215;
            // No precision is given here, so the angle between a and a scaled copy of it must come
            // out as exactly 0 despite rounding in the scaled components.
            Assert.Equal(0.0, a.AngleBetween(new Vector3(a.X * k, a.Y * k, a.Z * k)));

            // A vector of length 2 pointing along -x counts as opposite and collinear with x,
            // while x and a perpendicular y are neither, and y classifies as undefined.
            var minusX = new Vector3(-2, 0, 0);
            Assert.True(x.IsParallel(new Vector3(2, 0, 0), false));
            Assert.True(x.IsOpposite(minusX, false));
            Assert.False(x.IsOpposite(x, true));
            Assert.False(x.IsOpposite(y, true));
            Assert.True(x.IsCollinear(minusX, false));
            Assert.Equal(EDirectionClassification.opposed, x.ClassifyDirection(minusX, false));
            Assert.Equal(EDirectionClassification.undefined, x.ClassifyDirection(y, true));

            var r = new Vector3(1, 0, 0);
            // The angle is in degrees: 90 turns (1,0,0) onto the y axis.
            r.RotateZ(90);
            Assert.Equal(1.0, r.Y, 9);
            Vector c = VMP.Common.CrossProduct(new Vector(new double[] { 1, 0, 0 }), new double[] { 0, 1, 0 });
            Assert.Equal(1.0, c[2], 12);
        }

        [Fact]
        public void DenseAndSymmetricMatrices()
        {
            var a = new AMatrix(new double[,] { { 1, 2 }, { 3, 4 } });
            var b = new AMatrix(new double[,] { { 0, 1 }, { 1, 0 } });
            // b swaps columns, so a * b is [[2,1],[4,3]]; the transpose moves 3 to [0,1], and the
            // determinant is 1*4 - 2*3 = -2.
            AMatrix p = a * b;
            Assert.Equal(new[] { 2.0, 1, 4, 3 }, new[] { p[0, 0], p[0, 1], p[1, 0], p[1, 1] });
            Assert.Equal(3.0, a.T()[0, 1]);
            Assert.Equal(4.0, (a + b)[1, 0]);
            Assert.Equal(-2.0, a.Determinant, 12);
            // Multiplying a 2x2 by a 3x3 matrix yields null instead of throwing.
            Assert.Null(a * new AMatrix(3));

            // Multiply with a scalar scales the matrix in place.
            a.Multiply(2);
            Assert.Equal(new[] { 2.0, 4, 6, 8 }, new[] { a[0, 0], a[0, 1], a[1, 0], a[1, 1] });
            var big = new AMatrix(4);
            big.LoadIdentity();
            big.Multiply(3);
            Assert.Equal(3.0, big[3, 3]);

            // The six values fill the lower triangle row by row: 1; 2, 3; 4, 5, 6. So s is
            // [[1,2,4],[2,3,5],[4,5,6]], s[2,0] = 4 and s[1,1] = 3, and the determinant is
            // expanded along the first row.
            var s = new SMatrix(3, new double[] { 1, 2, 3, 4, 5, 6 });
            Assert.Equal(s[0, 2], s[2, 0]);
            Assert.Equal(4.0, s[2, 0]);
            Assert.Equal(6.0, (s + s)[1, 1]);
            Assert.Equal(1 * (3 * 6 - 5 * 5) - 2 * (2 * 6 - 5 * 4) + 4 * (2 * 5 - 3 * 4), s.Determinant, 9);
        }

        [Fact]
        public void DenseSolveWithNegativePivot()
        {
            // [[4,2],[2,3]] times (1,1) is (6,5), so the solution is (1,1).
            var a = new AMatrix(new double[,] { { 4, 2 }, { 2, 3 } });
            Assert.True(a.Decompose());
            Vector x = NCommon.Solve(a, new Vector(new double[] { 6, 5 }));
            Assert.Equal(1.0, x[0], 12);
            Assert.Equal(1.0, x[1], 12);

            // A negative first pivot still decomposes: [[-2,1],[1,3]] times (1,1) is (-1,4).
            var n = new AMatrix(new double[,] { { -2, 1 }, { 1, 3 } });
            Assert.True(n.Decompose());
            x = NCommon.Solve(n, new Vector(new double[] { -1, 4 }));
            Assert.Equal(1.0, x[0], 12);
            Assert.Equal(1.0, x[1], 12);

            // The zero leading entry makes Decompose report false even though the matrix is
            // invertible.
            Assert.False(new AMatrix(new double[,] { { 0, 1 }, { 1, 0 } }).Decompose());
        }

        [Fact]
        public void SymmetricSolve()
        {
            // The packed values 4, 2, 3 give [[4,2],[2,3]], the same system as the dense test.
            var s = new SMatrix(2, new double[] { 4, 2, 3 });
            bool ok = false;
            s.Decompose(ref ok);
            Assert.True(ok);
            Vector x = NCommon.Solve(s, new Vector(new double[] { 6, 5 }));
            Assert.Equal(1.0, x[0], 12);
            Assert.Equal(1.0, x[1], 12);

            // [[-1,0],[0,1]] is rejected by the symmetric decomposition, unlike the negative pivot
            // the dense one accepts.
            new SMatrix(2, new double[] { -1, 0, 1 }).Decompose(ref ok);
            Assert.False(ok);
        }

        /// <summary>
        /// Builds a skyline matrix from packed lower-triangle values, gives line i the i-th status,
        /// then decomposes; status needs at least dim entries.
        /// </summary>
        private static SpMatrix Skyline(double[] lower, int dim, params LineStatus[] status)
        {
            var sp = new SpMatrix(new SMatrix(dim, lower));
            for (int i = 0; i < dim; i++)
                sp[i].Status = status[i];
            sp.Decompose();
            return sp;
        }

        [Fact]
        public void SkylineSolveWithUnknownAndPrescribedLines()
        {
            SpMatrix sp = Skyline(new double[] { 4, 2, 3 }, 2, LineStatus.dual, LineStatus.dual);
            Vector x = NCommon.Solve(sp, new Vector(2), new Vector(new double[] { 6, 5 }), new Vector(2));
            Assert.Equal(1.0, x[0], 12);
            Assert.Equal(1.0, x[1], 12);

            sp = Skyline(new double[] { 4, 2, 5, 0, 1, 2 }, 3, LineStatus.dual, LineStatus.dual, LineStatus.primal);
            var bc = new Vector(3);
            x = NCommon.Solve(sp, new Vector(new double[] { 0, 0, 1 }), new Vector(new double[] { 6, 8, 0 }), bc);
            Assert.Equal(1.0, x[0], 12);
            Assert.Equal(1.0, x[1], 12);
            Assert.Equal(1.0, x[2], 12);
            // The reaction at the prescribed line is its row times the solution.
            Assert.Equal(3.0, bc[2], 12);

            // A copy is decomposed on its own lines.
            var original = new SpMatrix(new SMatrix(2, new double[] { 4, 2, 3 }));
            original[0].Status = original[1].Status = LineStatus.dual;
            // Decomposing the copy must leave the original's entry 4 unchanged.
            new SpMatrix(original).Decompose();
            Assert.Equal(4.0, original[0][0]);

            // Lines whose profile was set but whose bands are not yet made copy too.
            var profiled = new SpMatrix(2);
            int errorLine = -1;
            profiled.SetLeftProfile(2, new[] { 0, 1 }, ref errorLine);
            // The test passes when initializing the copy does not throw.
            new SpMatrix(profiled).init();
        }

        [Fact]
        public void JacobiEigenvalues()
        {
            var s = new SMatrix(2, new double[] { 2, 1, 2 });
            var v = new AMatrix(2);
            // [[2,1],[1,2]] has eigenvalues 3 and 1 with eigenvectors (1,1) and (1,-1) over sqrt
            // 2. The transformation overwrites s with the diagonal and fills the columns of v, in
            // no fixed order, so the larger value is located first.
            NCommon.JacobiTransformation(s, v);
            int big = s[0, 0] > s[1, 1] ? 0 : 1;
            Assert.Equal(3.0, s[big, big], 9);
            Assert.Equal(1.0, s[1 - big, 1 - big], 9);
            Assert.Equal(0.0, s[0, 1], 9);
            double r = System.Math.Sqrt(0.5);
            Assert.Equal(r, System.Math.Abs(v[0, big]), 9);
            Assert.Equal(v[0, big], v[1, big], 9);
            Assert.Equal(-v[0, 1 - big], v[1, 1 - big], 9);

            // [[4,1,0],[1,3,1],[0,1,2]]: det(A - l I) = 0 at each diagonal value, and A v = l v.
            double[] lower = { 4, 1, 3, 0, 1, 2 };
            var m = new SMatrix(3, lower);
            var vectors = new AMatrix(3);
            NCommon.JacobiTransformation(m, vectors);
            // m now holds the eigenvalues, so the original matrix is rebuilt from the same packed
            // values.
            var a = new SMatrix(3, lower);
            for (int k = 0; k < 3; k++)
            {
                double l = m[k, k];
                // Expanding det(A - l I) along the first row: (4 - l)((3 - l)(2 - l) - 1) - 1 * (2
                // - l).
                double det = (4 - l) * ((3 - l) * (2 - l) - 1) - 1 * (2 - l);
                Assert.Equal(0.0, det, 6);
                for (int i = 0; i < 3; i++)
                {
                    double av = 0;
                    for (int j = 0; j < 3; j++)
                        av += a[i, j] * vectors[j, k];
                    Assert.Equal(l * vectors[i, k], av, 6);
                }
            }
            // The trace 4 + 3 + 2 = 9 is kept by the transformation.
            Assert.Equal(9.0, m[0, 0] + m[1, 1] + m[2, 2], 9);
        }
    }

    public class NumericsTests
    {
        /// <summary>
        /// Applies a quadrature rule as the weighted sum of f at its points.
        /// </summary>
        private static double Integrate(Func<double, double> f, Vector points, Vector weights)
        {
            double sum = 0;
            for (int i = 0; i < points.Dim; i++)
                sum += weights[i] * f(points[i]);
            return sum;
        }

        [Fact]
        public void GaussRulesIntegratePolynomialsExactly()
        {
            // An n-point Gauss rule on [-1, 1] is exact up to degree 2n - 1, so 2, 3 and 4 points
            // integrate z^2, z^4 and z^6 to 2/3, 2/5 and 2/7.
            Assert.Equal(2.0 / 3, Integrate(z => z * z, GP.P2c, GP.P2w()), 9);
            Assert.Equal(2.0 / 5, Integrate(z => System.Math.Pow(z, 4), GP.P3c(), GP.P3w()), 9);
            Assert.Equal(2.0 / 7, Integrate(z => System.Math.Pow(z, 6), GP.P4c(), GP.P4w()), 9);
            // The one-point rule, weight 2 at 0, gives 2 cos 0 = 2.
            Assert.Equal(2.0, GP.P1w() * System.Math.Cos(GP.P1c()), 12);

            // On the reference triangle: the integral of z1 is 1/6, of z1*z2 is 1/24.
            Vector c = GP.P1Tc();
            Assert.Equal(1.0 / 6, GP.P1Tw() * c[0], 12);
            // The three area coordinates of the point add up to 1.
            Assert.Equal(1.0, c[0] + c[1] + c[2], 12);
            double sum = 0;
            for (int i = 0; i < 3; i++)
                sum += GP.P3Tw(i) * GP.P3Tc(i)[0] * GP.P3Tc(i)[1];
            Assert.Equal(1.0 / 24, sum, 9);
        }

        [Fact]
        public void ShapeFunctionsSumToOneAndDerive()
        {
            // The functions of each element add to 1 at any point, so the derivatives of the
            // two-node line add to 0.
            Assert.Equal(1.0, Sum(new SF_1D2N().CaseOperator(0.3)), 12);
            Assert.Equal(0.0, Sum(new SF_1D2N().D()), 12);
            Assert.Equal(1.0, Sum(new SF_2DQ4N().CaseOperation(0.3, -0.6)), 12);
            Assert.Equal(1.0, Sum(new SF_2DQ8N().CaseOperation(0.3, -0.6)), 12);
            Assert.Equal(1.0, Sum(new SF_2DT3N().CaseOperation(0.2, 0.3, 0.5)), 12);
            Assert.Equal(1.0, new SF_2DT3N().D()[1, 1]);

            // Central differences with step 1e-6 approximate each derivative; columns 0 and 1 of D
            // are the derivatives in z1 and z2, matched to six digits.
            double h = 1e-6;
            var q8 = new SF_2DQ8N();
            AMatrix d = q8.D(0.3, -0.6);
            for (int i = 0; i < 8; i++)
            {
                double dz1 = (q8.CaseOperation(0.3 + h, -0.6)[i] - q8.CaseOperation(0.3 - h, -0.6)[i]) / (2 * h);
                double dz2 = (q8.CaseOperation(0.3, -0.6 + h)[i] - q8.CaseOperation(0.3, -0.6 - h)[i]) / (2 * h);
                Assert.Equal(dz1, d[i, 0], 6);
                Assert.Equal(dz2, d[i, 1], 6);
            }
            var hermite = new SF_1DH2N();
            double dh = (hermite.CaseOperator(0.4 + h)[3] - hermite.CaseOperator(0.4 - h)[3]) / (2 * h);
            Assert.Equal(dh, hermite.D(0.4)[3], 6);
        }

        private static double Sum(Vector v)
        {
            double s = 0;
            for (int i = 0; i < v.Dim; i++)
                s += v[i];
            return s;
        }

        [Fact]
        public void InterpolatedFunctionsAndCopies()
        {
            // x^3 on [-1, 1]: values -1 and 1, slopes 3 and 3.
            var cube = new Function_1DH2N(-1, 1, 3, 3, -1, 1);
            // A cubic is reproduced exactly, so U(0.5) = 0.5^3 = 0.125 and the slope is 3 * 0.25 =
            // 0.75.
            Assert.Equal(0.125, cube.U(0.5), 12);
            Assert.Equal(0.75, cube.Du_dz(0.5), 12);
            Assert.Equal(0.125, new Function_1DH2N(cube).U(0.5), 12);

            // The values 1, 0, 1 at -1, 0, 1 give z^2, so U(0.5) = 0.25; z = 0 maps to 4, the
            // middle of the limits 2 and 6.
            var parabola = new Function_1DL(new Vector(new double[] { 1, 0, 1 }), 2, 6);
            Assert.Equal(0.25, parabola.U(0.5), 12);
            Assert.Equal(4.0, parabola.Transform_zx(0));
            var copy = new Function_1DL(parabola);
            Assert.Equal(new[] { 2.0, 6.0 }, new[] { copy.Limits[0], copy.Limits[1] });
            Assert.Equal(0.25, copy.U(0.5), 12);

            var linear = new Function_1DL2N(2, 6, 10, 20);
            var linearCopy = new Function_1DL2N(linear);
            Assert.Equal(new[] { 10.0, 20.0 }, new[] { linearCopy.Limits[0], linearCopy.Limits[1] });
            Assert.Equal(0.0, linearCopy.Z(4), 12);
            // z = 0 maps to 15, the middle of the limits 10 and 20.
            Assert.Equal(15.0, linearCopy.Transform_zx(0), 12);

            var plane = new Function_2DT3N(1, 2, 3);
            // The value at area coordinates (0.2, 0.3, 0.5) is 0.2*1 + 0.3*2 + 0.5*3 = 2.3.
            Assert.Equal(2.3, new Function_2DT3N(plane).N(0.2, 0.3, 0.5), 12);

            // The Lagrange weights at 0.5 for nodes 0, 1, 2 are 0.375, 0.75 and -0.125, so the
            // result is 0.375 + 3 - 1.125 = 2.25.
            Assert.Equal(0.375 * 1 + 0.75 * 4 - 0.125 * 9,
                NCommon.Lagrange(0.5, new Vector(new double[] { 0, 1, 2 }), new Vector(new double[] { 1, 4, 9 })), 12);
        }
    }
}
