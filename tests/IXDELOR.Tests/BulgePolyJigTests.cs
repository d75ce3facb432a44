using System;
using Autodesk.AutoCAD.Geometry;
using Xunit;

namespace IXDELOR.Tests
{
    public class BulgePolyJigTests
    {
        /// <summary>The bulge the jig gives an arc segment: tan of half the angle ComputeAngle finds.</summary>
        static double Bulge(double x, double y) =>
            Math.Tan(BulgePolyJig.ComputeAngle(Point3d.Origin, new Point3d(x, y, 0), Vector3d.XAxis, new Matrix3d()) * 0.5);

        [Fact]
        public void AnArcFollowsItsStartTangent_AndEndingSquareToItIsAHalfCircle()
        {
            Assert.Equal(Math.Tan(Math.PI / 8), Bulge(1, 1), 9);
            Assert.Equal(1, Bulge(0, 2), 9);
            Assert.Equal(-1, Bulge(0, -2), 9);
        }
    }
}
