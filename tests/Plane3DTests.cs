/*
 * Checks Plane3D rotations on the standard axes: a quarter turn about Z should carry the x axis
 * (1,0,0) onto (0,1,0).
 */
using System;
using BRINOFEN.Common;
using BRINOFEN.Geometry;
using Xunit;

namespace BRINOFEN.Tests
{
    public class Plane3DTests
    {
        [Theory]
        [InlineData(90.0, AngleType.Degrees)]
        [InlineData(Math.PI / 2, AngleType.Radians)]
        public void QuarterTurnAboutZMovesXAxisOntoYAxis(double angle, AngleType angleType)
        {
            Plane3D plane = new Plane3D(new Point3D(0, 0, 0), new Vector3D(1, 0, 0), new Vector3D(0, 1, 0), new Vector3D(0, 0, 1));

            plane.Rotate(AxisType.Z, angle, angleType);

            // The comparison uses 9 decimals, since the cosine of pi/2 in floating point is close
            // to zero but not exactly zero.
            Assert.Equal(0.0, plane.xAxis.x, 9);
            Assert.Equal(1.0, plane.xAxis.y, 9);
            Assert.Equal(0.0, plane.xAxis.z, 9);
        }

        [Fact]
        public void QuarterTurnInRadiansAboutAVectorMovesXAxisOntoYAxis()
        {
            Plane3D plane = new Plane3D(new Point3D(0, 0, 0), new Vector3D(1, 0, 0), new Vector3D(0, 1, 0), new Vector3D(0, 0, 1));

            plane.Rotate(new Vector3D(0, 0, 1), Math.PI / 2, AngleType.Radians);

            Assert.Equal(0.0, plane.xAxis.x, 9);
            Assert.Equal(1.0, plane.xAxis.y, 9);
        }
    }
}
