/*
 * Supplies fixed tables of sample coordinates and matching weights, one getter pair per set size.
 * The interval sets hold 1 to 4 coordinates placed symmetrically about zero, with weights that sum
 * to 2. The sets marked T hold coordinate triples that each sum to 1, with weights summing to 0.5.
 * A caller pairs each c getter with the w getter of the same set, index by index.
 */
using CALBETO.Visual.Components.Util.VMP;

namespace CALBETO.Visual.Components.Util.Numerics
{
  public static class GP
  {
    /// <summary>
    /// P2c returns this one shared instance on every call, while the other getters build a new
    /// Vector each time, so a change made to a P2c result is seen by later callers.
    /// </summary>
    private static readonly Vector _p2c = new Vector(new double[] { -0.577350269189626, 0.577350269189626 });

    public static double P1c()
    {
      return 0;
    }

    public static double P1w()
    {
      return 2;
    }

    public static Vector P2c
    {
      get
      {
        return _p2c;
      }
    }

    public static Vector P2w()
    {
      Vector vW = new Vector(new double[] { 1, 1 });
      return vW;
    }

    public static Vector P3c()
    {
      Vector vC = new Vector(new double[] { -0.774596669241483, 0.0, 0.774596669241483 });
      return vC;
    }

    public static Vector P3w()
    {
      Vector vW = new Vector(new double[] { 0.555555555555556, 0.888888888888889, 0.555555555555556 });
      return vW;
    }

    public static Vector P4c()
    {
      Vector vC = new Vector(new double[] { -0.861136311594053, -0.339981043584856, 0.339981043584856, 0.861136311594053 });
      return vC;
    }

    public static Vector P4w()
    {
      Vector vW = new Vector(new double[] { 0.347854845137454, 0.652145154862546, 0.652145154862546, 0.347854845137454 });
      return vW;
    }

    public static Vector P1Tc()
    {
      Vector vC = new Vector(new double[] { 0.3333333333333333, 0.3333333333333333, 0.3333333333333333 });
      return vC;
    }

    public static double P1Tw()
    {
      return 0.5;
    }

    /// <summary>
    /// i picks one of three triples; any other i returns new Vector(0) instead of throwing.
    /// </summary>
    public static Vector P3Tc(int i)
    {
      Vector vC0 = new Vector(new double[] { 0.6666666666666666, 0.16666666666666666, 0.16666666666666666 });
      Vector vC1 = new Vector(new double[] { 0.16666666666666666, 0.6666666666666666, 0.16666666666666666 });
      Vector vC2 = new Vector(new double[] { 0.16666666666666666, 0.16666666666666666, 0.6666666666666666 });

      switch (i)
      {
        case 0: return vC0;
        case 1: return vC1;
        case 2: return vC2;
        default: return new Vector(0);
      }
    }

    public static double P3Tw(int i)
    {
      // The same weight is returned for every i, including values outside 0 to 2.
      return 0.166666666666667;
    }

  }
}
