using BRINOFEN.Common;
#region Imports
#endregion

namespace BRINOFEN.Geometry
{
  /// <summary>Stores a plane using a vector for X and Y direction (and the Z is cross product of X/Y),
  /// and a point the lower left of the plane.</summary>
  public struct Plane3D
  {
    public Vector3D xAxis;
    public Vector3D yAxis;
    public Vector3D zAxis;
    public Point3D origin;
    
    /// <summary>
    /// The axes are stored as given. Nothing here checks that zAxis is the cross product of the
    /// other two.
    /// </summary>
    public Plane3D(Point3D origin, Vector3D xAxis, Vector3D yAxis, Vector3D zAxis)
    {
      this.origin = origin;
      this.xAxis = xAxis;
      this.yAxis = yAxis;
      this.zAxis = zAxis;
    }

    /// <summary>Constructor from a Matrix representation of a plane.</summary>
    public Plane3D(Matrix3D matrix)
    {
      // The matrix translation becomes the plane's origin.
      this.origin = matrix.translation;
      this.xAxis = matrix.xAxis;
      this.yAxis = matrix.yAxis;
      this.zAxis = matrix.zAxis;
    }

    /// <summary>Returns the X axis point described by this plane.</summary>
    public Point3D xPoint
    {
      // Only xAxis.x is used. The point is offset from origin along world X, and the y and z parts
      // of xAxis are ignored.
      get { return new Point3D(origin.x + xAxis.x, origin.y, origin.z); }
    }

    /// <summary>Returns the Y axis point described by this plane.</summary>
    public Point3D yPoint
    {
      get { return new Point3D(origin.x, origin.y + yAxis.y, origin.z); }
    }

    /// <summary>Rotates this plane by the angle about vector.</summary>
    public void Rotate(Vector3D axis, double angle, AngleType angleType)
    {
      if (angleType == AngleType.Radians)
      {
        angle *= 57.29577951308232;
        angleType = AngleType.Degrees;
      }

      // All three axes turn about the same axis. The origin is not moved.
      this.xAxis.Rotate(axis, angle, angleType);
      this.yAxis.Rotate(axis, angle, angleType);
      this.zAxis.Rotate(axis, angle, angleType);
    }


    /// <summary>Rotates this plane by the angle about an axis.</summary>
    public void Rotate(AxisType axisType, double angle, AngleType angleType)
    {
      if (angleType == AngleType.Radians)
      {
        angle *= 57.29577951308232;
        angleType = AngleType.Degrees;
      }

      this.xAxis.Rotate(axisType, angle, angleType);
      this.yAxis.Rotate(axisType, angle, angleType);
      this.zAxis.Rotate(axisType, angle, angleType);
    }
  }
}
