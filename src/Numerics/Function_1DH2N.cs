using CALBETO.Visual.Components.Util.VMP;

namespace CALBETO.Visual.Components.Util.Numerics
{
  /// <summary>
  /// Polynomial approximation using Hermite polynomials (form functions).
  /// </summary>
  public class Function_1DH2N : Function_1D
  {
    protected Vector _u;

    protected SF_1DH2N _sf = new SF_1DH2N();


    public Function_1DH2N(double u1, double u2, double du1, double du2, double l1, double l2)
      : base(l1, l2)
    {
      _u = new Vector(4);
      _u[0] = u1;
      _u[1] = u2;
      _u[2] = du1;
      _u[3] = du2;
    }

    public Function_1DH2N(Function_1DH2N f)
      : base(f)
    {
      // Shares the coefficient vector with f rather than copying it.
      _u = f._u;
    }


    /// <summary>
    /// returns the 1. order derivative du/dz
    /// </summary>
    public double Du_dz(double z)
    {
      return _u.DotProduct(_sf.D(z));
    }

    /// <summary>
    /// returns the function value at z
    /// </summary>
    /// <param name="z">point</param>
    public double U(double z)
    {
      return _u.DotProduct(_sf.CaseOperator(z));
    }

    /// <summary>
    /// Returns the internal vector, so changes made by the caller alter this function.
    /// </summary>
    public Vector Values()
    {
      return _u;
    }
  }


}
