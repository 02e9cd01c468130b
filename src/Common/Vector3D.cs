using System;

namespace BRINOFEN.Common
{
    public enum AngleType
    {
        Degrees,
        Radians
    }

    public enum AxisType
    {
        X,
        Y,
        Z
    }

    public struct Point3D
    {
        public double x;
        public double y;
        public double z;

        public Point3D(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Vector3D
    {
        public double x;
        public double y;
        public double z;

        public Vector3D(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>Rotates this vector by the angle about the axis, counter-clockwise looking down the axis.</summary>
        public void Rotate(Vector3D axis, double angle, AngleType angleType)
        {
            if (angleType == AngleType.Degrees)
                angle *= Math.PI / 180.0;

            double length = Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            double kx = axis.x / length, ky = axis.y / length, kz = axis.z / length;
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            double dot = (kx * x + ky * y + kz * z) * (1.0 - cos);

            // Rodrigues' rotation formula.
            double rx = x * cos + (ky * z - kz * y) * sin + kx * dot;
            double ry = y * cos + (kz * x - kx * z) * sin + ky * dot;
            double rz = z * cos + (kx * y - ky * x) * sin + kz * dot;

            x = rx;
            y = ry;
            z = rz;
        }

        public void Rotate(AxisType axisType, double angle, AngleType angleType)
        {
            Rotate(new Vector3D(axisType == AxisType.X ? 1 : 0, axisType == AxisType.Y ? 1 : 0, axisType == AxisType.Z ? 1 : 0), angle, angleType);
        }
    }

    public struct Matrix3D
    {
        public Point3D translation;
        public Vector3D xAxis;
        public Vector3D yAxis;
        public Vector3D zAxis;
    }
}
