// Part of the AutoCAD stand-in: points, vectors, matrices and planes with real 3D maths.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.AutoCAD.Geometry
{
    public struct Point2d
    {
        public Point2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public override string ToString() => Point3d.Fmt(X, Y);
    }

    public struct Point3d : IEquatable<Point3d>
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static Point3d Origin => new Point3d(0, 0, 0);

        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static bool operator ==(Point3d a, Point3d b) => a.Equals(b);
        public static bool operator !=(Point3d a, Point3d b) => !a.Equals(b);
        public bool Equals(Point3d o) => X == o.X && Y == o.Y && Z == o.Z;
        public override bool Equals(object o) => o is Point3d p && Equals(p);
        public override int GetHashCode() => (X, Y, Z).GetHashCode();

        public Point3d TransformBy(Matrix3d m) => m.Apply(X, Y, Z, 1);

        /// <summary>Moves the point along dir until it meets the plane.</summary>
        public Point3d Project(Plane plane, Vector3d dir)
        {
            double t = (plane.Origin - this).DotProduct(plane.Normal) / dir.DotProduct(plane.Normal);
            return this + dir.MultiplyBy(t);
        }

        /// <summary>Coordinates in the plane's own axes (world X and Y for a plane normal to Z).</summary>
        public Point2d Convert2d(Plane plane)
        {
            Vector3d d = this - plane.Origin;
            return new Point2d(d.DotProduct(plane.XAxis), d.DotProduct(plane.YAxis));
        }

        internal static string Fmt(params double[] c) =>
            "(" + string.Join(",", Array.ConvertAll(c, v => Math.Round(v, 6).ToString(CultureInfo.InvariantCulture))) + ")";
        public override string ToString() => Fmt(X, Y, Z);
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        /// <summary>
        /// Internal here; in AutoCAD, X, Y and Z are public.
        /// </summary>
        internal double X { get; }
        internal double Y { get; }
        internal double Z { get; }
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        internal static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);

        public double Length => Math.Sqrt(DotProduct(this));
        public double DotProduct(Vector3d v) => X * v.X + Y * v.Y + Z * v.Z;
        public Vector3d CrossProduct(Vector3d v) => new Vector3d(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X);
        public Vector3d MultiplyBy(double f) => new Vector3d(X * f, Y * f, Z * f);
        internal Vector3d GetNormal() => MultiplyBy(1 / Length);
        public Vector3d TransformBy(Matrix3d m) { Point3d p = m.Apply(X, Y, Z, 0); return new Vector3d(p.X, p.Y, p.Z); }

        /// <summary>True when both vectors are non-zero and point the same way.</summary>
        public bool IsCodirectionalTo(Vector3d v)
        {
            double a = Length, b = v.Length;
            if (a < 1e-10 || b < 1e-10) return false;
            return DotProduct(v) / (a * b) > 1 - 1e-10;
        }

        /// <summary>X axis of the plane with this normal, by the DXF arbitrary axis rule.</summary>
        internal Vector3d ArbitraryXAxis()
        {
            Vector3d n = GetNormal();
            return (Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? YAxis.CrossProduct(n) : ZAxis.CrossProduct(n)).GetNormal();
        }
    }

    /// <summary>4x4 affine transform, row-major; the default value is the identity.</summary>
    public struct Matrix3d
    {
        private readonly double[] m;
        /// <summary>
        /// Internal here, while AutoCAD's Matrix3d has a public constructor taking the 16 values.
        /// </summary>
        internal Matrix3d(double[] values) { m = values; }
        internal static Matrix3d Identity => new Matrix3d(null);
        private double this[int r, int c] => m == null ? (r == c ? 1 : 0) : m[r * 4 + c];

        internal Point3d Apply(double x, double y, double z, double w) => new Point3d(
            this[0, 0] * x + this[0, 1] * y + this[0, 2] * z + this[0, 3] * w,
            this[1, 0] * x + this[1, 1] * y + this[1, 2] * z + this[1, 3] * w,
            this[2, 0] * x + this[2, 1] * y + this[2, 2] * z + this[2, 3] * w);

        /// <summary>
        /// Inverts only the upper 3x3 block and the translation, and assumes a bottom row of 0, 0,
        /// 0, 1; AutoCAD inverts a general 4x4 matrix.
        /// </summary>
        public Matrix3d Inverse()
        {
            if (m == null) return this;
            double a = this[0, 0], b = this[0, 1], c = this[0, 2], d = this[1, 0], e = this[1, 1], f = this[1, 2], g = this[2, 0], h = this[2, 1], i = this[2, 2];
            double det = a * (e * i - f * h) - b * (d * i - f * g) + c * (d * h - e * g);
            double[] r = {
                (e * i - f * h) / det, (c * h - b * i) / det, (b * f - c * e) / det, 0,
                (f * g - d * i) / det, (a * i - c * g) / det, (c * d - a * f) / det, 0,
                (d * h - e * g) / det, (b * g - a * h) / det, (a * e - b * d) / det, 0,
                0, 0, 0, 1 };
            for (int k = 0; k < 3; k++)
                r[k * 4 + 3] = -(r[k * 4] * this[0, 3] + r[k * 4 + 1] * this[1, 3] + r[k * 4 + 2] * this[2, 3]);
            return new Matrix3d(r);
        }

        /// <summary>
        /// Carries only the origin and the Z axis; AutoCAD's CoordinateSystem3d also gives the X
        /// and Y axes.
        /// </summary>
        public CoordinateSystem3d CoordinateSystem3d =>
            new CoordinateSystem3d(new Point3d(this[0, 3], this[1, 3], this[2, 3]), new Vector3d(this[0, 2], this[1, 2], this[2, 2]));
    }

    public struct CoordinateSystem3d
    {
        internal CoordinateSystem3d(Point3d origin, Vector3d zAxis) { Origin = origin; Zaxis = zAxis; }
        public Point3d Origin { get; }
        public Vector3d Zaxis { get; }
    }

    public class Plane
    {
        public Plane(Point3d origin, Vector3d normal)
        {
            Origin = origin;
            Normal = normal.GetNormal();
            XAxis = Normal.ArbitraryXAxis();
            YAxis = Normal.CrossProduct(XAxis);
        }
        internal Point3d Origin { get; }
        internal Vector3d Normal { get; }
        internal Vector3d XAxis { get; }
        internal Vector3d YAxis { get; }
    }

    /// <summary>Arc in 3D, running counter-clockwise about its normal.</summary>
    public class CircularArc3d
    {
        private readonly Point3d center;
        private readonly Vector3d normal;
        /// <summary>
        /// Keeps only the centre and normal, with no radius or angles, so it offers far fewer
        /// members than AutoCAD's CircularArc3d.
        /// </summary>
        internal CircularArc3d(Point3d center, Vector3d normal) { this.center = center; this.normal = normal; }
        /// <summary>Tangent at a point of the arc, in the direction of travel.</summary>
        public Line3d GetTangent(Point3d point) => new Line3d(point, normal.CrossProduct(point - center).GetNormal());
    }

    public class Line3d
    {
        internal Line3d(Point3d point, Vector3d direction) { Point = point; Direction = direction; }
        internal Point3d Point { get; }
        public Vector3d Direction { get; }
    }

    public class Point3dCollection
    {
        internal readonly List<Point3d> Items = new List<Point3d>();
        public int Add(Point3d value) { Items.Add(value); return Items.Count - 1; }
    }
}
