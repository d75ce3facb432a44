// Part of the AutoCAD stand-in: drawing entities (lines, polylines with bulges, texts, blocks with attributes, leaders).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using AcadException = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum LineWeight { ByLayer = -1, LineWeight015 = 15, LineWeight050 = 50, LineWeight100 = 100 }

    public abstract class Entity : DBObject
    {
        internal Entity() { }
        internal abstract string DxfName { get; }
        public string Layer { get; set; } = "0";
        public Colors.Color Color { get; set; }
        public LineWeight LineWeight { get; set; } = LineWeight.ByLayer;

        /// <summary>Layer "0" and, for texts, the drawing's current text style.</summary>
        public void SetDatabaseDefaults()
        {
            // Always sets layer "0", whereas AutoCAD's SetDatabaseDefaults takes the drawing's
            // current layer, along with its other current settings.
            Layer = "0";
            SetDefaults(Id.IsNull ? HostApplicationServices.WorkingDatabase : Id.Db);
        }

        internal virtual void SetDefaults(Database db) { }
        /// <summary>
        /// Only entities that override this can be transformed here; AutoCAD can transform any
        /// entity.
        /// </summary>
        public virtual void TransformBy(Matrix3d transform) => throw new NotSupportedException(GetType().Name + ".TransformBy");
    }

    public abstract class Curve : Entity
    {
        internal Curve() { }
        /// <summary>
        /// Throws for any curve that does not override it, such as Spline here, whereas AutoCAD
        /// computes the closest point on every curve.
        /// </summary>
        public virtual Point3d GetClosestPointTo(Point3d givenPoint, bool extend) => throw new NotSupportedException(GetType().Name + ".GetClosestPointTo");
    }

    public class Line : Curve
    {
        /// <summary>
        /// These are internal fields here; in AutoCAD, StartPoint and EndPoint are public
        /// read-write properties.
        /// </summary>
        internal Point3d StartPoint, EndPoint;
        public Line(Point3d startPoint, Point3d endPoint) { StartPoint = startPoint; EndPoint = endPoint; }
        internal override string DxfName => "LINE";

        /// <summary>Foot of the perpendicular, kept within the segment unless extend.</summary>
        public override Point3d GetClosestPointTo(Point3d givenPoint, bool extend)
        {
            Vector3d d = EndPoint - StartPoint;
            double len2 = d.DotProduct(d);
            double t = len2 == 0 ? 0 : (givenPoint - StartPoint).DotProduct(d) / len2;
            if (!extend) t = Math.Max(0, Math.Min(1, t));
            return StartPoint + d.MultiplyBy(t);
        }

        public override void TransformBy(Matrix3d transform) { StartPoint = StartPoint.TransformBy(transform); EndPoint = EndPoint.TransformBy(transform); }
        public override string ToString() => StartPoint + " - " + EndPoint;
    }

    /// <summary>Lightweight polyline: 2D vertices with bulges in the plane of Normal at Elevation.</summary>
    public class Polyline : Curve
    {
        private readonly List<(Point2d Point, double Bulge)> vertices = new List<(Point2d, double)>();
        private Vector3d normal = Vector3d.ZAxis;
        internal override string DxfName => "LWPOLYLINE";
        public double Elevation { get; set; }
        public Vector3d Normal { get => normal; set => normal = value.GetNormal(); }
        public int NumberOfVertices => vertices.Count;

        /// <summary>
        /// Only the point and bulge are kept; startWidth and endWidth are dropped, whereas AutoCAD
        /// stores both widths with the vertex.
        /// </summary>
        public void AddVertexAt(int index, Point2d pt, double bulge, double startWidth, double endWidth) => vertices.Insert(index, (pt, bulge));
        public void RemoveVertexAt(int index) => vertices.RemoveAt(index);
        public double GetBulgeAt(int index) => vertices[index].Bulge;
        public void SetBulgeAt(int index, double bulge) => vertices[index] = (vertices[index].Point, bulge);
        public void SetPointAt(int index, Point2d pt) => vertices[index] = (pt, vertices[index].Bulge);
        public Point3d GetPoint3dAt(int index) => ToWcs(vertices[index].Point);

        private Point3d ToWcs(Point2d p)
        {
            Vector3d x = normal.ArbitraryXAxis(), y = normal.CrossProduct(x);
            return Point3d.Origin + x.MultiplyBy(p.X) + y.MultiplyBy(p.Y) + normal.MultiplyBy(Elevation);
        }

        /// <summary>Centre, radius, start angle and signed sweep of the arc segment that starts at vertex i.</summary>
        private (Point2d Center, double Radius, double Start, double Sweep) Arc(int i)
        {
            Point2d p0 = vertices[i].Point, p1 = vertices[i + 1].Point;
            double b = vertices[i].Bulge, dx = p1.X - p0.X, dy = p1.Y - p0.Y, k = (1 - b * b) / (4 * b);
            var c = new Point2d((p0.X + p1.X) / 2 - dy * k, (p0.Y + p1.Y) / 2 + dx * k);
            return (c, Math.Sqrt((p0.X - c.X) * (p0.X - c.X) + (p0.Y - c.Y) * (p0.Y - c.Y)), Math.Atan2(p0.Y - c.Y, p0.X - c.X), 4 * Math.Atan(b));
        }

        private bool IsArc(int i) => vertices[i].Bulge != 0 && !vertices[i].Point.Equals(vertices[i + 1].Point);

        public CircularArc3d GetArcSegmentAt(int index)
        {
            if (index + 1 >= vertices.Count || !IsArc(index)) throw new AcadException("eNotApplicable");
            var arc = Arc(index);
            return new CircularArc3d(ToWcs(arc.Center), arc.Sweep > 0 ? normal : normal.MultiplyBy(-1));
        }

        private double SegmentLength(int i)
        {
            if (!IsArc(i)) return Dist(vertices[i].Point, vertices[i + 1].Point);
            var a = Arc(i);
            return a.Radius * Math.Abs(a.Sweep);
        }

        /// <summary>Sum of the segments, each arc measured along the arc.</summary>
        public double Length => Enumerable.Range(0, Math.Max(0, vertices.Count - 1)).Sum(SegmentLength);

        /// <summary>The point at this distance along the polyline from its first vertex.</summary>
        public Point3d GetPointAtDist(double value)
        {
            if (value < 0 || value > Length + 1e-9) throw new AcadException("eInvalidInput");
            for (int i = 0; i + 1 < vertices.Count; i++)
            {
                double len = SegmentLength(i);
                if (value <= len || i + 2 == vertices.Count)
                {
                    double t = len == 0 ? 0 : Math.Min(1, value / len);
                    if (!IsArc(i))
                    {
                        Point2d p0 = vertices[i].Point, p1 = vertices[i + 1].Point;
                        return ToWcs(new Point2d(p0.X + t * (p1.X - p0.X), p0.Y + t * (p1.Y - p0.Y)));
                    }
                    var a = Arc(i);
                    double angle = a.Start + a.Sweep * t;
                    return ToWcs(new Point2d(a.Center.X + a.Radius * Math.Cos(angle), a.Center.Y + a.Radius * Math.Sin(angle)));
                }
                value -= len;
            }
            return GetPoint3dAt(0);
        }

        private static double Dist(Point2d a, Point2d b) => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));

        /// <summary>
        /// The extend argument is ignored here, so the result always lies on the polyline's own
        /// segments, unlike AutoCAD, where extend can give a point beyond the ends.
        /// </summary>
        public override Point3d GetClosestPointTo(Point3d givenPoint, bool extend)
        {
            Vector3d x = normal.ArbitraryXAxis(), y = normal.CrossProduct(x), g = givenPoint - Point3d.Origin;
            var q = new Point2d(g.DotProduct(x), g.DotProduct(y));
            Point2d best = vertices[0].Point;
            for (int i = 0; i + 1 < vertices.Count; i++)
            {
                Point2d c = IsArc(i) ? ClosestOnArc(i, q) : ClosestOnSegment(vertices[i].Point, vertices[i + 1].Point, q);
                if (Dist(c, q) < Dist(best, q)) best = c;
            }
            return ToWcs(best);
        }

        private static Point2d ClosestOnSegment(Point2d a, Point2d b, Point2d q)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y, len2 = dx * dx + dy * dy;
            double t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((q.X - a.X) * dx + (q.Y - a.Y) * dy) / len2));
            return new Point2d(a.X + t * dx, a.Y + t * dy);
        }

        private Point2d ClosestOnArc(int i, Point2d q)
        {
            var arc = Arc(i);
            double angle = Math.Atan2(q.Y - arc.Center.Y, q.X - arc.Center.X);
            double t = (angle - arc.Start) * Math.Sign(arc.Sweep) % (2 * Math.PI);
            if (t < 0) t += 2 * Math.PI;
            if (t <= Math.Abs(arc.Sweep) && Dist(q, arc.Center) > 0)
                return new Point2d(arc.Center.X + arc.Radius * Math.Cos(angle), arc.Center.Y + arc.Radius * Math.Sin(angle));
            Point2d p0 = vertices[i].Point, p1 = vertices[i + 1].Point;
            return Dist(p0, q) <= Dist(p1, q) ? p0 : p1;
        }

        public override string ToString() =>
            string.Join(" ", vertices.Select(v => v.Point + (v.Bulge != 0 ? " b=" + Math.Round(v.Bulge, 6) : ""))) + " L=" + Math.Round(Length, 6);
    }

    public class Spline : Curve
    {
        private readonly List<Point3d> fitPoints;
        /// <summary>
        /// Only the fit points are kept; order and fitTolerance are ignored, whereas AutoCAD builds
        /// the spline curve from all three.
        /// </summary>
        public Spline(Point3dCollection fitPoints, int order, double fitTolerance) { this.fitPoints = fitPoints.Items.ToList(); }
        internal override string DxfName => "SPLINE";
        public override string ToString() => "fit " + string.Join(" ", fitPoints);
    }

    public class DBText : Entity
    {
        internal override string DxfName => "TEXT";
        public Point3d Position { get; set; }
        public double Height { get; set; }
        public double Rotation { get; set; }
        public string TextString { get; set; } = "";
        /// <summary>
        /// Only the insertion point moves; Rotation and Height stay as they were, whereas AutoCAD
        /// also turns and scales the text under a rotating or scaling transform.
        /// </summary>
        public override void TransformBy(Matrix3d transform) => Position = Position.TransformBy(transform);
        public override string ToString() => "\"" + TextString + "\" at " + Position;
    }

    public class AttributeDefinition : DBText
    {
        internal override string DxfName => "ATTDEF";
        public string Tag { get; set; } = "";
        public bool Constant { get; set; }
        public override string ToString() => Tag + " " + base.ToString();
    }

    public class AttributeReference : DBText
    {
        internal override string DxfName => "ATTRIB";
        public string Tag { get; set; } = "";

        /// <summary>Takes the definition's tag, default text, height, rotation and layer, placed by the block's transform.</summary>
        public void SetAttributeFromBlock(AttributeDefinition attribute, Matrix3d blockTransform)
        {
            Tag = attribute.Tag;
            TextString = attribute.TextString;
            Height = attribute.Height;
            Rotation = attribute.Rotation;
            Layer = attribute.Layer;
            Position = attribute.Position.TransformBy(blockTransform);
        }

        public override string ToString() => Tag + "=" + base.ToString();
    }

    /// <summary>Insert of a block definition, with its attribute references.</summary>
    public class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            BlockTableRecord = blockTableRecord;
            AttributeCollection = new AttributeCollection(this);
        }

        internal override string DxfName => "INSERT";
        public Point3d Position { get; set; }
        public ObjectId BlockTableRecord { get; }
        internal string Name => (BlockTableRecord.Object as BlockTableRecord)?.Name;
        public AttributeCollection AttributeCollection { get; }

        /// <summary>Maps block-definition coordinates to the drawing: moves the definition's origin to Position.</summary>
        public Matrix3d BlockTransform
        {
            get
            {
                Vector3d d = Position - ((BlockTableRecord.Object as BlockTableRecord)?.Origin ?? Point3d.Origin);
                // A pure translation: this stub keeps no scale, rotation or normal, all of which
                // AutoCAD's BlockTransform includes.
                return new Matrix3d(new double[] { 1, 0, 0, d.X, 0, 1, 0, d.Y, 0, 0, 1, d.Z, 0, 0, 0, 1 });
            }
        }

        /// <summary>
        /// Only Position moves; in AutoCAD a rotating or scaling transform also changes the
        /// reference's rotation and scale factors.
        /// </summary>
        public override void TransformBy(Matrix3d transform) => Position = Position.TransformBy(transform);
        internal override void Unlink(ObjectId id) { AttributeCollection.Ids.Remove(id); base.Unlink(id); }
        public override string ToString() =>
            Name + " at " + Position + string.Concat(AttributeCollection.Select(id => " " + id.Object));
    }

    public sealed class AttributeCollection : IEnumerable<ObjectId>
    {
        private readonly BlockReference owner;
        internal readonly List<ObjectId> Ids = new List<ObjectId>();
        internal AttributeCollection(BlockReference owner) { this.owner = owner; }

        public ObjectId AppendAttribute(AttributeReference attribute)
        {
            if (owner.Id.IsNull) throw new AcadException("eNoDatabase");
            ObjectId id = owner.Id.Db.Add(attribute, owner);
            Ids.Add(id);
            return id;
        }

        public IEnumerator<ObjectId> GetEnumerator() => Ids.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => Ids.GetEnumerator();
    }

    public class MText : Entity
    {
        internal override string DxfName => "MTEXT";
        public ObjectId TextStyleId { get; set; }
        public string Contents { get; set; } = "";
        public Point3d Location { get; set; }
        public double TextHeight { get; set; }
        internal override void SetDefaults(Database db) => TextStyleId = db.Textstyle;
        public override void TransformBy(Matrix3d transform) => Location = Location.TransformBy(transform);
        public override string ToString() => "\"" + Contents + "\" at " + Location;
    }

    public enum ContentType { MTextContent = 2 }

    /// <summary>Multileader: leaders with doglegs, leader lines of vertices, and MText content.</summary>
    public class MLeader : Entity
    {
        private readonly List<Vector3d> doglegs = new List<Vector3d>();
        private readonly List<List<Point3d>> lines = new List<List<Point3d>>();
        internal override string DxfName => "MULTILEADER";
        public ContentType ContentType { get; set; }
        public ObjectId TextStyleId { get; set; }
        public MText MText { get; set; }
        internal override void SetDefaults(Database db) => TextStyleId = db.Textstyle;

        public int AddLeader() { doglegs.Add(Vector3d.XAxis); return doglegs.Count - 1; }
        /// <summary>
        /// leaderIndex is ignored, so the line belongs to no leader, whereas AutoCAD attaches the
        /// new line to that leader.
        /// </summary>
        public int AddLeaderLine(int leaderIndex) { lines.Add(new List<Point3d>()); return lines.Count - 1; }
        public void AddFirstVertex(int leaderLineIndex, Point3d point) => lines[leaderLineIndex].Insert(0, point);
        public void AddLastVertex(int leaderLineIndex, Point3d point) => lines[leaderLineIndex].Add(point);
        public void SetDogleg(int leaderIndex, Vector3d direction) => doglegs[leaderIndex] = direction;

        public override void TransformBy(Matrix3d transform)
        {
            foreach (var line in lines) for (int i = 0; i < line.Count; i++) line[i] = line[i].TransformBy(transform);
            for (int i = 0; i < doglegs.Count; i++) doglegs[i] = doglegs[i].TransformBy(transform);
            MText?.TransformBy(transform);
        }

        public override string ToString() =>
            string.Join("; ", lines.Select(l => string.Join(" - ", l))) + " \"" + MText?.Contents + "\"";
    }
}
