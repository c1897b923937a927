namespace CALBETO.Visual.Components.Util.VMP
{
  /// <summary>
  /// 2D vector
  /// </summary>
  public class Vector2 : Vector
  {
    #region Fields

    /// <summary>
    /// Component 0 of the underlying two-element storage.
    /// </summary>
    public double X
    {
      get { return _values[0]; }
      set { _values[0] = value; }
    }

    /// <summary>
    /// Component 1 of the underlying two-element storage.
    /// </summary>
    public double Y
    {
      get { return _values[1]; }
      set { _values[1] = value; }
    }

    #endregion

    #region Constructor/finalizer

    /// <summary>
    /// Initializes a new instance of the <see cref="Vector2"/> class.
    /// </summary>
    public Vector2()
      : base(2)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Vector2"/> class.
    /// </summary>
    /// <param name="rhs"></param>
    public Vector2(Vector2 rhs)
      : base(2)
    {
      // Reads through the properties of rhs, so the new vector holds its own values.
      _values[0] = rhs.X;
      _values[1] = rhs.Y;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Vector2"/> class.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public Vector2(double x, double y)
      : base(2)
    {
      _values[0] = x;
      _values[1] = y;
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="Vector2"/> class.
    /// </summary>
    /// <param name="c"></param>
    public Vector2(double[] c)
      : base(2)
    {
      // Arrays shorter than two leave the vector at the state set by the base constructor, without
      // throwing.
      if (c.Length < 2)
        return;

      // Only the first two entries are copied, so extra elements are ignored.
      for (int i = 0; i < 2; i++)
        _values[i] = c[i];
    }

    /// <summary>
    /// Copies the given values into the vector.
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    public void CopyFrom(double v1, double v2)
    {
      _values[0] = v1;
      _values[1] = v2;
    }
    #endregion
  }
}
