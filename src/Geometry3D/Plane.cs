/*
 * Represents a plane by a unit normal _n and an offset _d, so that a point x lies on it when x·n
 * equals d. The constructors build that pair from a normal and an offset, a point and a normal, or
 * three points, and all but the copy constructor normalize the normal. Classify and Distance both
 * compute the signed distance p·n − d, which is positive on the side the normal points to.
 * Intersection uses those distances for the two ends of a line to find where the line crosses the
 * plane.
 */
using System;
using CALBETO.Visual.Components.Util.VMP;

namespace CALBETO.Visual.Components.Util.Geometry3D
{
  using Math = System.Math;
  [Serializable]
  public class Plane
  {
    #region Fields
    private Vector3 _n;
    private double _d;
    #endregion


    #region Constructors

    public Plane()
    {
      _n = new Vector3();
      _d = 0;
    }

    /// <summary>
    /// d is stored as passed and is not rescaled when n is normalized, so it must already be
    /// measured along a unit normal.
    /// </summary>
    public Plane(Vector3 n, double d)
    {
      _n = n;
      _d = d;
      _n.Normalize();
    }

    /// <summary>
    /// d is the projection of p onto the unit normal, which puts p on the plane: for p=(1,2,3) and
    /// n=(0,0,5), n becomes (0,0,1) and d is 3.
    /// </summary>
    public Plane(Point p, Vector3 n)
    {
      _n = n;
      _n.Normalize();
      _d = p.ToVector().DotProduct(_n);
    }

    public Plane(Plane p)
    {
      _n = p._n;
      _d = p._d;
    }

    /// <summary>
    /// The normal is (v2−v1)×(v3−v1), so the order of the points sets which side is front; swapping
    /// two of them flips the normal, the sign of d and every front/back result.
    /// </summary>
    public Plane(Vector3 v1, Vector3 v2, Vector3 v3)
    {
      Vector3 v12 = v2 - v1;
      Vector3 v13 = v3 - v1;
      _n = v12.CrossProduct(v13);
      _n.Normalize();
      _d = v1.DotProduct(_n);
    }

    public Plane(Point p1, Point p2, Point p3)
    {
      Vector3 v1 = new Vector3(p1.X, p1.Y, p1.Z);
      Vector3 v2 = new Vector3(p2.X, p2.Y, p2.Z);
      Vector3 v3 = new Vector3(p3.X, p3.Y, p3.Z);

      Vector3 v12 = v2 - v1;
      Vector3 v13 = v3 - v1;
      _n = v12.CrossProduct(v13);
      _n.Normalize();
      _d = v1.DotProduct(_n);
    }
    #endregion



    #region Methods

    /// <summary>
    /// Classifies the given 3d point wrt this plane.
    /// </summary>
    public EPlaneClassification Classify(Vector p, double eps)
    {
      double dist;
      return Classify(p, eps, out dist);
    }

    /// <summary>
    /// Classifies the given 3d point wrt this plane.
    /// </summary>
    public EPlaneClassification Classify(Vector p, double eps, out double dist)
    {
      // For n=(0,0,1), d=2 and p=(0,0,5), dist is 3, which is front at eps 0.01; any dist within
      // ±eps counts as planar.
      dist = p.DotProduct(_n) - _d;
      if (dist > eps)
      {
        return EPlaneClassification.front;
      }
      if (dist < -eps)
      {
        return EPlaneClassification.back;
      }
      return EPlaneClassification.planar;
    }

    /// <summary>
    /// Classifies the given 3d point wrt this plane.
    /// </summary>
    public EPlaneClassification Classify(double px, double py, double pz, double eps, out double dist)
    {
      dist = _n.DotProduct(px, py, pz) - _d;
      if (dist > eps)
      {
        return EPlaneClassification.front;
      }
      if (dist < -eps)
      {
        return EPlaneClassification.back;
      }
      return EPlaneClassification.planar;
    }

    public EDirectionClassification ClassifyDirection(Plane planeB)
    {
      // Only the normals are compared and d plays no part, so two parallel planes classify the
      // same at any distance apart.
      return this.N.ClassifyDirection(planeB.N, true);
    }


    public double Distance(Point p)
    {
      Vector v = p.ToVector();
      double dist = v.DotProduct(_n) - _d;
      return dist;
    }

    public void Set(double nx, double ny, double nz, double d)
    {
      // The components are written in place and then normalized; d is stored as passed, as in the
      // (n, d) constructor.
      _n[0] = nx;
      _n[1] = ny;
      _n[2] = nz;
      _n.Normalize();
      _d = d;
    }


    public bool IsEqual(Plane p)
    {
      // A plane given with the opposite normal and a negated d holds the same points but is not
      // equal here.
      if (Math.Abs(_d - p.D) > Eps.Point) return false;
      if (!_n.IsEqual(p.N)) return false;
      return true;
    }

    public Vector3 Intersection(Line line, double eps)
    {
      Vector3 pointIntersection = null;
      // C and D hold, for the line's two ends in order, the classification and the signed
      // distance; eps is made non-negative first.
      var result = line.GetVertexClassification(this, Math.Abs(eps));
      if (result.C[0] == EPlaneClassification.planar)
      {
        // With both ends on the plane the line lies in it and has no single crossing point; with
        // only the first end on it, that end is the answer.
        if (result.C[1] == EPlaneClassification.planar) return null;
        else
        {
          pointIntersection = line.PointA.ToVector3();
          return pointIntersection;
        }
      }
      else
      {
        // Both ends on the same side at the same distance means the line runs parallel to the
        // plane.
        if ((result.C[0] == result.C[1]) && (Math.Abs(result.D[0] - result.D[1]) < Eps.Point)) return null;

        // Each end is projected onto the plane by moving it back along the normal by its signed
        // distance.
        Vector3 vPointA = line.PointA.ToVector3() - N.Multiply_(result.D[0]);
        Vector3 vPointB = line.PointB.ToVector3() - N.Multiply_(result.D[1]);
        Vector3 vAB = (vPointB - vPointA);
        double vABQuantity = vAB.Quantity;
        vAB.Normalize();
        // This moves from projected A toward projected B by t = dA/(dA−dB): dA=2 and dB=−1 give
        // t=2/3. The result lies on the infinite line, so dA=3 and dB=1 give t=1.5, beyond B; if
        // only B is on the plane, t=1.
        pointIntersection = vPointA + vAB.Multiply_((vABQuantity * result.D[0]) / (result.D[0] - result.D[1]));
        return pointIntersection;
      }
    }


    #endregion


    #region Properties
    public Vector3 N { get { return _n; } }
    public double D { get { return _d; } set { _d = value; } }
    #endregion
  }
}
