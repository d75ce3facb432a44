/*
 * Runs an interactive drag that builds a polyline vertex by vertex in the current UCS, where each
 * segment is either straight or an arc. The constructor places an empty polyline on a plane
 * perpendicular to the UCS Z axis and gives it one moving vertex. On each drag, Sampler reads a
 * point or keyword and Update moves the last vertex there; in arc mode Update also sets a bulge so
 * that the arc continues the direction of the previous segment. Between drags, IsUndoing and
 * IsSwitchedToSelectMode report keyword choices, AddDummyVertex and RemoveLastVertex grow or
 * shrink the vertex list, and Append stores the finished polyline for a Conductor or Trench.
 */
using System;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using IXDELOR.Properties;

namespace IXDELOR
{
    public class BulgePolyJig : EntityJig
    {
        /// <summary>
        /// Latest cursor point from Sampler; Update writes it into the last vertex, and comparing
        /// against it detects a cursor that has not moved.
        /// </summary>
        private Point3d _tempPoint;           // second point
        /// <summary>
        /// Plane through the world origin with the UCS Z axis as its normal; Update uses it to turn
        /// 3D picks into the polyline's 2D vertex coordinates.
        /// </summary>
        private Plane _plane;
        /// <summary>
        /// Set by the Arc and Linear keywords and restored by RemoveLastVertex; when true, Update
        /// gives the segment that ends at the moving vertex a computed bulge.
        /// </summary>
        private bool _isArcSeg;               // is arc or line
        /// <summary>
        /// Cleared at the start of every Sampler call, so it is true only for the sample in which
        /// Undo was entered.
        /// </summary>
        private bool _isUndoing;
        /// <summary>
        /// Nothing in this class clears this flag, so once the Select keyword is entered it stays
        /// true.
        /// </summary>
        private bool _isSwitchedToSelectMode;
        private Matrix3d _ucs;                // the current UCS

        public BulgePolyJig(Matrix3d ucs)
            : base(new Polyline())
        {
            _ucs = ucs;
            CoordinateSystem3d ucsCoordSystem = _ucs.CoordinateSystem3d;
            Vector3d ucsZAxis = ucsCoordSystem.Zaxis;
            _plane = new Plane(Point3d.Origin, ucsZAxis);

            Polyline pl = Entity as Polyline;
            pl.SetDatabaseDefaults();

            pl.Normal = ucsZAxis;
            // Elevation is the signed offset of the UCS origin from _plane along Z. For example,
            // an origin at (0,0,5) with Z up projects to (0,0,0), giving distance (0,0,-5). That
            // vector is not codirectional with Z, so the elevation is 5.
            Vector3d distance = ucsCoordSystem.Origin.Project(_plane, ucsZAxis) - ucsCoordSystem.Origin;
            pl.Elevation = distance.IsCodirectionalTo(ucsZAxis) ? -distance.Length : distance.Length;
            // The single starting vertex makes Sampler ask for the first point, because
            // NumberOfVertices == 1.
            AddDummyVertex();
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            JigPromptPointOptions jigOpt = new JigPromptPointOptions();
            // Any prompt status other than Keyword or OK, including the empty response these
            // controls accept, ends the sample with Cancel.
            jigOpt.UserInputControls = UserInputControls.GovernedByOrthoMode
                | UserInputControls.NullResponseAccepted | UserInputControls.NoNegativeResponseAccepted
                | UserInputControls.Accept3dCoordinates;
            _isUndoing = false;
            Polyline pl = Entity as Polyline;

            PromptPointResult result;
            if (pl.NumberOfVertices == 1) //first pick, we don't wan't to return the <Arc> or <Line> keyword, so we don't pass them along
            {
                string keywords = Res_Strings.ed_key_Select;
                string msg = string.Format(Environment.NewLine + Res_Strings.ed_SpecifyFirstPointOr, keywords);
                jigOpt.SetMessageAndKeywords(msg, keywords);
            }
            else if (pl.NumberOfVertices > 1)
            {
                // After the first vertex, the keyword list offers switching to the opposite mode:
                // the ed_LinearUndo resource while drawing arcs, and ed_ArcUndo while drawing
                // lines.
                string msg = _isArcSeg ? Environment.NewLine + Res_Strings.ed_plineEndPointOfArc : Environment.NewLine + Res_Strings.ed_NextPoint;
                string keywords = _isArcSeg ? Res_Strings.ed_LinearUndo : Res_Strings.ed_ArcUndo;
                jigOpt.SetMessageAndKeywords(msg, keywords);
            }
            else
            {
                // A polyline with no vertices, for example after RemoveLastVertex has emptied it,
                // cannot be sampled.
                return SamplerStatus.Cancel;
            }

            result = prompts.AcquirePoint(jigOpt);

            // Keywords are matched without regard to case, by upper-casing both sides; Undo is
            // compared with a literal rather than a resource. Returning OK leaves _tempPoint
            // unchanged, so Update redraws the same point in the new mode.
            if (result.Status == PromptStatus.Keyword)
            {
                if (result.StringResult.ToUpper() == Res_Strings.ed_Arc.ToUpper())
                {
                    _isArcSeg = true;
                }
                else if (result.StringResult.ToUpper() == Res_Strings.ed_Linear.ToUpper())
                {
                    _isArcSeg = false;
                }
                else if (result.StringResult.ToUpper() == "UNDO")
                {
                    _isUndoing = true;
                }
                else if (result.StringResult.ToUpper() == Res_Strings.ed_key_Select.ToUpper())
                {
                    _isSwitchedToSelectMode = true;
                }
                return SamplerStatus.OK;
            }
            else if (result.Status == PromptStatus.OK)
            {
                // An identical point returns NoChange, which skips the Update redraw.
                if (_tempPoint == result.Value)
                {
                    return SamplerStatus.NoChange;
                }
                else
                {
                    _tempPoint = result.Value;
                    return SamplerStatus.OK;
                }
            }
            return SamplerStatus.Cancel;
        }

        protected override bool Update()
        {
            Polyline pl = Entity as Polyline;

            if (_isArcSeg)
            {
                // The bulge at NumberOfVertices - 2 belongs to the segment that runs from
                // startPoint to the moving vertex.
                Point3d startPoint = pl.GetPoint3dAt(pl.NumberOfVertices - 2);
                Vector3d initDir;
                if (pl.NumberOfVertices < 3)
                {
                    // The first segment has no previous segment to follow, so a fixed diagonal
                    // start direction is used.
                    initDir = new Vector3d(1.0, 1.0, 0.0);
                }
                else
                {
                    if (pl.GetBulgeAt(pl.NumberOfVertices - 3) != 0)
                    {
                        // After an arc segment, the start direction is the previous arc's tangent
                        // at the shared vertex, multiplied by -1.
                        initDir = pl.GetArcSegmentAt(pl.NumberOfVertices - 3).GetTangent(startPoint).Direction.MultiplyBy(-1);
                    }
                    else
                    {
                        Point3d pt1 = pl.GetPoint3dAt(pl.NumberOfVertices - 3);
                        // After a straight segment, the start direction is that segment's own
                        // direction, from its start to startPoint.
                        initDir = new Vector3d((startPoint.X - pt1.X), (startPoint.Y - pt1.Y), (startPoint.Z - pt1.Z));
                    }
                }
                // Bulge is tan(θ/2), where θ is the angle from initDir to the chord, so the arc
                // leaves startPoint along initDir. For example, with initDir (1,0,0), start (0,0)
                // and cursor (0,2), θ = π/2 and the bulge is tan(π/4) = 1, which gives a
                // counter-clockwise semicircle.
                double newBulge = Math.Tan(ComputeAngle(startPoint, _tempPoint, initDir, _ucs) * 0.5);
                pl.SetBulgeAt(pl.NumberOfVertices - 2, newBulge);
            }
            else
            {
                if (pl.NumberOfVertices > 1)
                {
                    // Resetting to zero straightens a segment that was an arc before the user
                    // switched back to line mode.
                    pl.SetBulgeAt(pl.NumberOfVertices - 2, 0);
                }
            }
            pl.SetPointAt(pl.NumberOfVertices - 1, _tempPoint.Convert2d(_plane));
            return true;
        }

        public bool IsUndoing
        {
            get { return _isUndoing; }
        }

        public bool IsSwitchedToSelectMode
        {
            get { return _isSwitchedToSelectMode; }
        }




        /// <summary>
        /// Appends a vertex at (0,0) with zero bulge and widths; the next Update moves it to the
        /// cursor.
        /// </summary>
        public void AddDummyVertex()
        {
            Polyline pl = Entity as Polyline;
            pl.AddVertexAt(pl.NumberOfVertices, new Point2d(0, 0), 0, 0, 0);
        }

        public void RemoveLastVertex()
        {
            Polyline pl = Entity as Polyline;
            if (pl.NumberOfVertices > 0)
            {
                pl.RemoveVertexAt(pl.NumberOfVertices - 1);
            }
            if (pl.NumberOfVertices >= 2)
            {
                double bulge = pl.GetBulgeAt(pl.NumberOfVertices - 2);
                // The mode follows the segment that now ends the polyline, so stepping back onto
                // an arc continues in arc mode.
                _isArcSeg = bulge == 0.0 ? false : true;
            }
        }

        public void Append(object lineObject)
        {
            Database wdb = HostApplicationServices.WorkingDatabase;
            Document doc = Application.DocumentManager.MdiActiveDocument;

            // If lineObject is neither a Conductor nor a Trench, the transaction still commits but
            // adds nothing.
            Conductor conductor = lineObject as Conductor;
            Trench trench = lineObject as Trench;

            // lock the document, as we are going to modify the database
            using (doc.LockDocument())
            {
                // start a transaction
                using (Transaction tr = wdb.TransactionManager.StartTransaction())
                {
                    // open and typecast the current space of the database
                    BlockTableRecord btr = tr.GetObject(wdb.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;

                    if (conductor != null)
                    {
                        // add the polyline to the objects in the block table record and
                        // inform the transaction
                        conductor.ObjId = btr.AppendEntity(Entity);
                        // The jig's own polyline becomes the database entity, and its new id is
                        // stored in the object's ObjId before SaveToDWG runs after the commit.
                        tr.AddNewlyCreatedDBObject(Entity, true);
                    }

                    if (trench != null)
                    {
                        // add the polyline to the objects in the block table record and
                        // inform the transaction
                        trench.ObjId = btr.AppendEntity(Entity);
                        tr.AddNewlyCreatedDBObject(Entity, true);
                    }

                    // commit the transaction
                    tr.Commit();
                }
            }

            // save changes to DWG
            if (conductor != null)
                conductor.SaveToDWG();
            if (trench != null)
                trench.SaveToDWG();
            return;
        }

        // Atan　function
        public static double Atan(double y, double x)
        {
            // For x ≠ 0 the result lies in (-π/2, π/2) when x > 0 and in (-3π/2, -π/2) when x < 0;
            // x = 0 gives ±π/2.
            if (x > 0)//1 и 4 четверти
            {
                return Math.Atan(y / x);
            }
            else if (x < 0)//2 и 3 четверти
            {
                // For y = 1, x = -1 this gives -π/4 - π = -5π/4, which is 3π/4 minus 2π. After the
                // halving in Update, tan(-5π/8) equals tan(3π/8), so the bulge matches the true
                // direction.
                return Math.Atan(y / x) - Math.PI;
            }
            else //x = 0
            {
                if (y > 0)
                {
                    return Math.PI / 2;
                }
                else if (y < 0)
                {
                    return -Math.PI / 2;

                }
                // With x = 0 and y = 0, which happens when the cursor sits on the start point, the
                // angle is 0 and so is the bulge.
                return 0;
            }
        }

        public static double ComputeAngle(Point3d startPoint, Point3d endPoint,
            Vector3d xdir, Matrix3d ucs)
        {
            // Halving the chord does not change its angle, because only the ratio y/x reaches
            // Atan.
            Vector3d v = new Vector3d((endPoint.X - startPoint.X) / 2.0,
                (endPoint.Y - startPoint.Y) / 2.0, (endPoint.Z - startPoint.Z) / 2.0);
            double x = v.DotProduct(xdir);
            Vector3d transformVector = Vector3d.ZAxis;
            transformVector = transformVector.TransformBy(ucs);
            // y is measured along the UCS Z axis crossed with xdir, which is the in-plane
            // direction to the left of xdir. xdir needs no normalising, since its length scales x
            // and y equally.
            double y = v.DotProduct(transformVector.CrossProduct(xdir));

            return Atan(y, x);
        }

    }
}
