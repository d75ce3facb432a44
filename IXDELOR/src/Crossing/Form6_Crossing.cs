/*
 * Computes how high a wire hangs above an object it crosses between two poles, and draws a profile
 * block of that crossing in the active AutoCAD drawing. On load the form resets pole heights and
 * elevations to defaults, measures the span and the pole-to-object distance in plan, and binds its
 * numeric boxes to the two UtilityPole objects and a new Span. Each edit of a bound box or an
 * elevation box reruns CalculateAll. CalculateAll checks the inputs, recomputes clearance and sag
 * from the parabola in getWire_Y, and enables the draw button only when the checks pass. The
 * button closes the form, and DrawResults then builds a uniquely named block with the wire, ground
 * profile, result text, table and elevation ruler, and inserts it at a picked point. The thread UI
 * culture is switched to the preferences culture for the form's lifetime and restored when it
 * closes.
 */
namespace IXDELOR.Crossing;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

public class Form6_Crossing : Form
{
    /// <summary>
    /// Poles supplied by the caller; the form writes their Height and the Z of their Position
    /// directly while the user edits.
    /// </summary>
    private UtilityPole uPole1;
    private UtilityPole uPole2;
    /// <summary>
    /// Created in Load; holds span length, distance to the object, mid-span sag and the two
    /// computed results, so it must exist before CalculateAll first runs.
    /// </summary>
    private Span span;

    /// <summary>
    /// Decimal separator of the preferences culture, set in Load and used by tb_KeyPress to admit
    /// at most one separator per box.
    /// </summary>
    private string decimalSeparator;

    /// <summary>
    /// Used for every parse, format and binding in the form; prevCulture keeps the thread UI
    /// culture that FormClosed puts back.
    /// </summary>
    private CultureInfo culture = DAL.preferences.Culture;
    private CultureInfo prevCulture;

    private IContainer components;
    internal GroupBox GroupBox4;
    internal TextBox tb_uPole2_height;
    internal TextBox tb_uPole1ToObjectDistance;
    internal TextBox tb_object_topPointZ;
    internal TextBox tb_uPole1_positionZ;
    internal TextBox tb_spanLenght;
    internal TextBox tb_uPole2_positionZ;
    internal TextBox tb_uPole1_height;
    internal GroupBox GroupBox3;
    internal Label Label9;
    internal TextBox tb_SagOfWire_mid;
    internal Label Label7;
    internal GroupBox GroupBox2;
    internal TextBox tb_span_number;
    internal Label Label17;
    internal GroupBox GroupBox1;
    internal Label Label16;
    internal Label Label15;
    internal Label Label14;
    internal Label Label13;
    /// <summary>
    /// Read-only result boxes, refreshed from span by CalculateAll through their bindings.
    /// </summary>
    internal TextBox tb_Clearance;
    internal Label Label12;
    internal TextBox tb_SagOfWire;
    internal Label Label11;
    internal Button Button1;
    private Label label2;
    private TextBox tb_uPole2Number;
    private TextBox tb_uPole1Number;
    private ToolTip toolTip1;
    /// <summary>
    /// Shown, with Button1 disabled, whenever CalculateAll rejects the inputs.
    /// </summary>
    private Label lb_errMess;

    public Form6_Crossing(UtilityPole utilityPole1, UtilityPole utilityPole2)
    {
        // The UI culture must change before InitializeComponent, because ApplyResources there
        // picks texts and layout for the current UI culture.
        prevCulture = Thread.CurrentThread.CurrentUICulture;
        Thread.CurrentThread.CurrentUICulture = DAL.preferences.Culture;
        InitializeComponent();
        uPole1 = utilityPole1;
        uPole2 = utilityPole2;
    }

    private void Form6_Crossing_Load(object sender, EventArgs e)
    {
        // Defaults replace whatever the caller passed: mid-span sag 1.2, both pole heights 7.8,
        // and all three elevations 0, so the profile starts flat.
        span = new Span();
        span.SagOfWire_mid = 1.2;
        uPole1.Height = 7.8;
        uPole2.Height = 7.8;
        uPole1.Position = new Point3d(uPole1.Position.X, uPole1.Position.Y, 0);
        uPole2.Position = new Point3d(uPole2.Position.X, uPole2.Position.Y, 0);
        CrossObject.TopPoint = new Point3d(CrossObject.TopPoint.X, CrossObject.TopPoint.Y, 0);

        double scaleFactor;
        // With UseDWGUnits, plan distances are converted from the drawing's INSUNITS to meters; a
        // drawing in millimeters gives factor 0.001, so 50000 units become a 50.0 m span.
        // Otherwise drawing units are taken as meters.
        if (DAL.preferences.UseDWGUnits)
        {
            scaleFactor = Autodesk.AutoCAD.DatabaseServices.UnitsConverter.GetConversionFactor(
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.
                    Database.Insunits,
                Autodesk.AutoCAD.DatabaseServices.UnitsValue.Meters);
        }
        else
        {
            scaleFactor = 1;
        }

        // Only the XY distance counts; the span is rounded to 0.1 m, while the object distance
        // keeps full precision and is merely shown with F1.
        span.Lenght = Math.Round(GetDistance2D(uPole1.Position, uPole2.Position) * scaleFactor, 1);
        span.uPole1ToObjectDistance = GetDistance2D(uPole1.Position, CrossObject.TopPoint) * scaleFactor;

        decimalSeparator = culture.NumberFormat.NumberDecimalSeparator;

        // Elevation boxes are filled by hand rather than bound; tb_positionZ_TextChanged parses
        // them back into the positions.
        tb_uPole1_positionZ.Text = uPole1.Position.Z.ToString(culture);
        tb_uPole2_positionZ.Text = uPole2.Position.Z.ToString(culture);
        tb_object_topPointZ.Text = CrossObject.TopPoint.Z.ToString(culture);

        // This first call happens before any binding exists, which is why CalculateAll checks
        // DataBindings.Count before refreshing the result boxes.
        CalculateAll();
        // Bindings use formatting with the preferences culture and OnPropertyChanged, so any edit
        // that parses is written at once into the pole or span property. They are added before the
        // TextChanged handlers below, so the source holds the new value by the time CalculateAll
        // reads it.
        tb_uPole1_height.DataBindings.Add("Text", uPole1, "Height", true, DataSourceUpdateMode.OnPropertyChanged,
            "null", "F1", culture);
        tb_uPole2_height.DataBindings.Add("Text", uPole2, "Height", true, DataSourceUpdateMode.OnPropertyChanged,
            "null", "F1", culture);
        tb_uPole1ToObjectDistance.DataBindings.Add("Text", span, "uPole1ToObjectDistance", true,
            DataSourceUpdateMode.OnPropertyChanged,
            "null", "F1", culture);
        tb_spanLenght.DataBindings.Add("Text", span, "Lenght", true, DataSourceUpdateMode.OnPropertyChanged,
            "null", "F1", culture);
        tb_SagOfWire_mid.DataBindings.Add("Text", span, "SagOfWire_mid", true, DataSourceUpdateMode.OnPropertyChanged,
            "null", "F2", culture);
        tb_Clearance.DataBindings.Add("Text", span, "Clearance", true, DataSourceUpdateMode.OnPropertyChanged,
            "null", "F2", culture);
        tb_SagOfWire.DataBindings.Add("Text", span, "SagOfWire", true, DataSourceUpdateMode.OnPropertyChanged,
            "null", "F2", culture);

        // При обновлении значений перерассчитываем все результаты 
        tb_uPole1_height.TextChanged += new EventHandler(tb_TextChanged);
        tb_uPole2_height.TextChanged += new EventHandler(tb_TextChanged);
        tb_uPole1ToObjectDistance.TextChanged += new EventHandler(tb_TextChanged);
        tb_spanLenght.TextChanged += new EventHandler(tb_TextChanged);
        tb_SagOfWire_mid.TextChanged += new EventHandler(tb_TextChanged);

        // The elevation boxes have no binding, so their own handler parses the text into the pole
        // or object position before recalculating.
        tb_uPole1_positionZ.TextChanged += new EventHandler(tb_positionZ_TextChanged);
        tb_uPole2_positionZ.TextChanged += new EventHandler(tb_positionZ_TextChanged);
        tb_object_topPointZ.TextChanged += new EventHandler(tb_positionZ_TextChanged);
    }

    // Основной метод расчета всех значений
    private bool CalculateAll()
    {
        // Проверки на ошибки ввода
        if (span.Lenght == 0 || uPole1.Height <= 0 || uPole2.Height <= 0
            || span.uPole1ToObjectDistance > span.Lenght || span.uPole1ToObjectDistance < 0)
        {
            // Reached when the span is 0, a pole height is 0 or negative, or the object lies
            // outside 0..span from pole 1; with span 50 a distance of 52 fails. Both results are
            // zeroed and drawing stays disabled until the inputs pass again.
            lb_errMess.Visible = true;
            Button1.Enabled = false;
            span.Clearance = 0;
            span.SagOfWire = 0;
            // ReadValue copies the current span values into the read-only result boxes; the guard
            // covers the first call from Load, before any binding is added.
            if (tb_Clearance.DataBindings.Count > 0)
            {
                tb_Clearance.DataBindings[0].ReadValue();
                tb_SagOfWire.DataBindings[0].ReadValue();
            }

            return false;
        }

        lb_errMess.Visible = false;
        Button1.Enabled = true;

        // Both terms are heights above pole 1's base. With span 50, heights 7.8, elevations 0, sag
        // 1.2 and an object 20 m from pole 1 with its top at 3: getWire_Y(20) = 7.8 −
        // 0.4·(4·1.2·0.6) = 6.648, so clearance = 3.648.
        span.Clearance = getWire_Y(span.uPole1ToObjectDistance) - (CrossObject.TopPoint.Z - uPole1.Position.Z);
        // Sag at the object's distance, below the chord; 1.152 for the same example.
        span.SagOfWire = SagOfWire();

        if (tb_Clearance.DataBindings.Count > 0)
        {
            tb_Clearance.DataBindings[0].ReadValue();
            tb_SagOfWire.DataBindings[0].ReadValue();
        }

        return true;
    }

    private void Button1_Click(object sender, EventArgs e)
    {
        // Inputs are checked again before drawing; on success the dialog closes first, so the
        // point prompt in DrawResults runs without it.
        if (CalculateAll())
        {
            Close();
            DrawResults();
        }
        else
        {
            Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog("Некорректный ввод данных!");
        }
    }

    /// <summary>
    /// Builds a new block definition in local units, with X as distance along the span from pole 1
    /// and Y as elevation above pole 1's base, then inserts one reference at a picked point.
    /// Nothing is created if the user cancels the prompt.
    /// </summary>
    public void DrawResults()
    {
        var ed = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
        var db = HostApplicationServices.WorkingDatabase;
        PromptPointResult pres = ed.GetPoint("\nУкажите точку вставки: ");
        if (pres.Status != PromptStatus.OK)
        {
            return;
        }

        // The document is locked for the write, as AutoCAD requires when the database is changed
        // from a form event rather than a command.
        using (ed.Document.LockDocument())
        {
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var acBlkTbl = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                if (acBlkTbl == null)
                {
                    tr.Abort();
                    return;
                }

                // A new Guid per run gives each drawing its own block name, so repeated runs add
                // separate definitions.
                string acBlkTblRecName = "IXDELOR_cross_" + Guid.NewGuid();

                if (acBlkTbl.Has(acBlkTblRecName))
                {
                    ed.WriteMessage("\nОШИБКА! Блок с таким именем уже есть!");
                    return;
                }

                BlockTableRecord acBlkTblRec = new BlockTableRecord();
                acBlkTblRec.Name = acBlkTblRecName;
                acBlkTblRec.Origin = new Point3d(0, 0, 0);

                // The block table was opened for read; it switches to write only once the new
                // record is ready to add.
                acBlkTbl.UpgradeOpen();
                ObjectId acBlkTblRecId = acBlkTbl.Add(acBlkTblRec);
                tr.AddNewlyCreatedDBObject(acBlkTblRec, true);

                // Here h is the ground difference between the pole bases, not the top difference
                // used inside getWire_Y; pole 2's base sits at (span, h).
                double h = uPole2.Position.Z - uPole1.Position.Z;

                // Кривая провода
                Spline spline = new Spline(CreatePointCollection(), 4, 0);
                // Fitted through the 11 points of CreatePointCollection with order 4 and zero fit
                // tolerance, so the curve passes through each sampled wire point.
                spline.SetDatabaseDefaults();
                spline.LineWeight = LineWeight.LineWeight050;
                acBlkTblRec.AppendEntity(spline);
                tr.AddNewlyCreatedDBObject(spline, true);

                // Прямая между точками подвеса провода
                Line line1 = new Line(new Point3d(0, getWire_Y(0), 0),
                    new Point3d(span.Lenght, getWire_Y(span.Lenght), 0));
                // The chord runs from pole 1's top, getWire_Y(0) = its height, to pole 2's top
                // relative to pole 1's base; the sag is measured down from this line.
                line1.SetDatabaseDefaults();
                acBlkTblRec.AppendEntity(line1);
                tr.AddNewlyCreatedDBObject(line1, true);

                // Полилиния профиля через вершину объекта
                Polyline polyline1 = new Polyline();
                polyline1.SetDatabaseDefaults();
                // Ground profile through three points: pole 1 base at the origin, the object's top
                // at its distance, and pole 2 base at (span, h).
                polyline1.AddVertexAt(0, new Autodesk.AutoCAD.Geometry.Point2d(0, 0), 0, 0, 0);
                polyline1.AddVertexAt(1,
                    new Autodesk.AutoCAD.Geometry.Point2d(span.uPole1ToObjectDistance,
                        CrossObject.TopPoint.Z - uPole1.Position.Z), 0, 0, 0);
                polyline1.AddVertexAt(2, new Autodesk.AutoCAD.Geometry.Point2d(span.Lenght, h), 0, 0, 0);
                acBlkTblRec.AppendEntity(polyline1);
                tr.AddNewlyCreatedDBObject(polyline1, true);

                // Линии высоты опор
                line1 = new Line(new Point3d(0, 0, 0), new Point3d(0, uPole1.Height, 0));
                // Pole 1 is drawn from its base up to its height.
                line1.SetDatabaseDefaults();
                line1.LineWeight = LineWeight.LineWeight100;
                acBlkTblRec.AppendEntity(line1);
                tr.AddNewlyCreatedDBObject(line1, true);
                // Pole 2 is drawn from its own base up to getWire_Y(span), its top.
                line1 = new Line(new Point3d(span.Lenght, h, 0), new Point3d(span.Lenght, getWire_Y(span.Lenght), 0));
                line1.SetDatabaseDefaults();
                line1.LineWeight = LineWeight.LineWeight100;
                acBlkTblRec.AppendEntity(line1);
                tr.AddNewlyCreatedDBObject(line1, true);

                // Текст с результатами
                double result = getWire_Y(span.uPole1ToObjectDistance) - (CrossObject.TopPoint.Z - uPole1.Position.Z);
                // Same clearance formula as CalculateAll, recomputed from the current values.
                var mText1 = new MText();
                mText1.SetDatabaseDefaults();
                mText1.Location = new Point3d(50, 50, 0);
                mText1.TextHeight = 1.5;
                // \P is the MText paragraph break; in the contents, \H0.7x; scales the following
                // text to 0.7 height and \S...; stacks it as an index beside L and f.
                string newLineChar = @"\P";
                mText1.Contents = "Пересечение №" + tb_span_number.Text + newLineChar
                                  + "L{\\H0.7x;\\S^проект.;} = " + Math.Round(span.Lenght, 1).ToString(culture) +
                                  " м" + newLineChar
                                  + "(f{\\H0.7x;\\S^c;} = " + span.SagOfWire_mid.ToString(culture) + " м)" +
                                  newLineChar
                                  + "f = " + Math.Round(SagOfWire(), 2).ToString(culture) + " м" + newLineChar
                                  + "Δh = " + Math.Round(result, 2).ToString(culture) + " м (по ПУЭ > ?? м)";
                acBlkTblRec.AppendEntity(mText1);
                tr.AddNewlyCreatedDBObject(mText1, true);


                // Таблица 1
                polyline1 = new Polyline();
                polyline1.SetDatabaseDefaults();
                // Table frame, 100 wide from y −8 to −84, closed by repeating the first vertex.
                polyline1.AddVertexAt(0, new Autodesk.AutoCAD.Geometry.Point2d(-50, -8), 0, 0, 0);
                polyline1.AddVertexAt(1, new Autodesk.AutoCAD.Geometry.Point2d(50, -8), 0, 0, 0);
                polyline1.AddVertexAt(2, new Autodesk.AutoCAD.Geometry.Point2d(50, -84), 0, 0, 0);
                polyline1.AddVertexAt(3, new Autodesk.AutoCAD.Geometry.Point2d(-50, -84), 0, 0, 0);
                polyline1.AddVertexAt(4, new Autodesk.AutoCAD.Geometry.Point2d(-50, -8), 0, 0, 0);
                acBlkTblRec.AppendEntity(polyline1);
                tr.AddNewlyCreatedDBObject(polyline1, true);
                for (var i = 0; i <= 5; i++) // Горизонтальные линии
                {
                    // Row lines at y = −48, −54, −60, −66, −72 and −78 for i = 0..5.
                    line1 = new Line(new Point3d(-50, -48 - 6 * i, 0), new Point3d(50, -48 - 6 * i, 0));
                    line1.SetDatabaseDefaults();
                    acBlkTblRec.AppendEntity(line1);
                    tr.AddNewlyCreatedDBObject(line1, true);
                }

                // Вертикальные линии
                polyline1 = new Polyline();
                polyline1.SetDatabaseDefaults();
                // Ruler spine at x = −19 from the table bottom up to 16, doubled by a 0.5-wide
                // strip at x = −19.5 from 16 back down to −8.
                polyline1.AddVertexAt(0, new Autodesk.AutoCAD.Geometry.Point2d(-19, -84), 0, 0, 0);
                polyline1.AddVertexAt(1, new Autodesk.AutoCAD.Geometry.Point2d(-19, 16), 0, 0, 0);
                polyline1.AddVertexAt(2, new Autodesk.AutoCAD.Geometry.Point2d(-19.5, 16), 0, 0, 0);
                polyline1.AddVertexAt(3, new Autodesk.AutoCAD.Geometry.Point2d(-19.5, -8), 0, 0, 0);
                acBlkTblRec.AppendEntity(polyline1);
                tr.AddNewlyCreatedDBObject(polyline1, true);

                // Guide lines drop to the table from pole 1's base, pole 2's base and the object.
                line1 = new Line(new Point3d(0, 0, 0), new Point3d(0, -84, 0));
                line1.SetDatabaseDefaults();
                acBlkTblRec.AppendEntity(line1);
                tr.AddNewlyCreatedDBObject(line1, true);
                line1 = new Line(new Point3d(span.Lenght, h, 0), new Point3d(span.Lenght, -84, 0));
                line1.SetDatabaseDefaults();
                acBlkTblRec.AppendEntity(line1);
                tr.AddNewlyCreatedDBObject(line1, true);
                // getWire_Y(d) + SagOfWire() is the chord height at the object, 7.8 in the example
                // above; the line falls from there to −78.
                line1 = new Line(new Point3d(span.uPole1ToObjectDistance,
                    getWire_Y(span.uPole1ToObjectDistance) + SagOfWire(), 0),
                    new Point3d(span.uPole1ToObjectDistance, -78, 0));
                line1.SetDatabaseDefaults();
                acBlkTblRec.AppendEntity(line1);
                tr.AddNewlyCreatedDBObject(line1, true);

                // Текст в таблице 1
                var dbText = new DBText();
                dbText.SetDatabaseDefaults();
                // Vertical texts are rotated π/2 and shifted 0.5 left of their guide lines. The
                // rows hold base elevations at −65.5, pole-top elevations (base + height) at −83.5
                // and the object top at −77.5.
                dbText.Position = new Point3d(-0.5, -65.5, 0);
                dbText.Height = 1.25;
                dbText.Rotation = 1.570796327; // угол поворота в радианах: 0.5pi=90град
                dbText.TextString = uPole1.Position.Z.ToString(culture);
                acBlkTblRec.AppendEntity(dbText);
                tr.AddNewlyCreatedDBObject(dbText, true);
                dbText = new DBText();
                dbText.SetDatabaseDefaults();
                dbText.Position = new Point3d(span.Lenght - 0.5, -65.5, 0);
                dbText.Height = 1.25;
                dbText.Rotation = 1.570796327;
                dbText.TextString = uPole2.Position.Z.ToString(culture);
                acBlkTblRec.AppendEntity(dbText);
                tr.AddNewlyCreatedDBObject(dbText, true);
                dbText = new DBText();
                dbText.SetDatabaseDefaults();
                dbText.Position = new Point3d(-0.5, -83.5, 0);
                dbText.Height = 1.25;
                dbText.Rotation = 1.570796327;
                dbText.TextString = (uPole1.Position.Z + uPole1.Height).ToString(culture);
                acBlkTblRec.AppendEntity(dbText);
                tr.AddNewlyCreatedDBObject(dbText, true);
                dbText = new DBText();
                dbText.SetDatabaseDefaults();
                dbText.Position = new Point3d(span.Lenght - 0.5, -83.5, 0);
                dbText.Height = 1.25;
                dbText.Rotation = 1.570796327;
                dbText.TextString = (uPole2.Position.Z + uPole2.Height).ToString(culture);
                acBlkTblRec.AppendEntity(dbText);
                tr.AddNewlyCreatedDBObject(dbText, true);
                dbText = new DBText();
                dbText.SetDatabaseDefaults();
                dbText.Position = new Point3d(span.uPole1ToObjectDistance - 0.5, -77.5, 0);
                dbText.Height = 1.25;
                dbText.Rotation = 1.570796327;
                dbText.TextString = CrossObject.TopPoint.Z.ToString(culture);
                acBlkTblRec.AppendEntity(dbText);
                tr.AddNewlyCreatedDBObject(dbText, true);

                dbText = new DBText();
                dbText.SetDatabaseDefaults();
                // Row captions sit in the left column at x = −49.
                dbText.Position = new Point3d(-49, -52, 0);
                dbText.Height = 1.5;
                dbText.Rotation = 0;
                dbText.TextString = "Ометки профиля";
                acBlkTblRec.AppendEntity(dbText);
                tr.AddNewlyCreatedDBObject(dbText, true);
                dbText = new DBText();
                dbText.SetDatabaseDefaults();
                dbText.Position = new Point3d(-49, -58, 0);
                dbText.Height = 1.5;
                dbText.Rotation = 0;
                dbText.TextString = "Расстояние";
                acBlkTblRec.AppendEntity(dbText);
                tr.AddNewlyCreatedDBObject(dbText, true);
                dbText = new DBText();
                dbText.SetDatabaseDefaults();
                dbText.Position = new Point3d(-49, -64, 0);
                dbText.Height = 1.5;
                dbText.Rotation = 0;
                dbText.TextString = "Отметки мест установки опор";
                acBlkTblRec.AppendEntity(dbText);
                tr.AddNewlyCreatedDBObject(dbText, true);
                dbText = new DBText();
                dbText.SetDatabaseDefaults();
                dbText.Position = new Point3d(-49, -70, 0);
                dbText.Height = 1.5;
                dbText.Rotation = 0;
                dbText.TextString = "Длина пролета";
                acBlkTblRec.AppendEntity(dbText);
                tr.AddNewlyCreatedDBObject(dbText, true);
                dbText = new DBText();
                dbText.SetDatabaseDefaults();
                dbText.Position = new Point3d(-49, -74.5, 0);
                dbText.Height = 1.5;
                dbText.Rotation = 0;
                dbText.TextString = "Отметка верхней образующей";
                acBlkTblRec.AppendEntity(dbText);
                tr.AddNewlyCreatedDBObject(dbText, true);
                dbText = new DBText();
                dbText.SetDatabaseDefaults();
                dbText.Position = new Point3d(-49, -77, 0);
                dbText.Height = 1.5;
                dbText.Rotation = 0;
                dbText.TextString = "пересекаемого сооружения";
                acBlkTblRec.AppendEntity(dbText);
                tr.AddNewlyCreatedDBObject(dbText, true);
                dbText = new DBText();
                dbText.SetDatabaseDefaults();
                dbText.Position = new Point3d(-49, -82, 0);
                dbText.Height = 1.5;
                dbText.Rotation = 0;
                dbText.TextString = "Отметки нижнего провода";
                acBlkTblRec.AppendEntity(dbText);
                tr.AddNewlyCreatedDBObject(dbText, true);

                // Текст "Абрис"
                dbText = new DBText();
                dbText.SetDatabaseDefaults();
                dbText.Position = new Point3d(-48, -29, 0);
                dbText.Height = 2.5;
                dbText.Rotation = 0;
                dbText.TextString = "Абрис";
                acBlkTblRec.AppendEntity(dbText);
                tr.AddNewlyCreatedDBObject(dbText, true);

                // Вертикальная линейка
                double kt = 0;
                int ks = 0; // ks нужна, чтобы %4==0
                ks = 0;
                // kt starts as the offset from pole 1's base to its integer part. Of four
                // consecutive integers exactly one is divisible by 4, so the loop fires once and
                // moves kt to the local Y of that elevation. For Z = 125.3, kt = −0.3, then ik = 3
                // hits 128, so kt = 2.7 and ks = 3.
                kt = Math.Truncate(uPole1.Position.Z) - uPole1.Position.Z;
                for (var ik = 0; ik <= 3; ik++)
                {
                    if (Math.IEEERemainder(Math.Truncate(uPole1.Position.Z) + ik, 4) == 0)
                    {
                        kt = kt + ik;
                        ks = ik;
                    }
                }

                // Major ticks every 4 m within −8..15, labelled with the integer elevation 0.5
                // above the tick. For Z = 125.3 the ticks sit at −5.3, −1.3, 2.7 … 14.7 and read
                // 120, 124, 128 … 140.
                for (var im = -3; im <= 5; im++)
                {
                    if (kt + 4 * im > -8 & kt + 4 * im < 15)
                    {
                        line1 = new Line(new Point3d(-25, kt + 4 * im, 0), new Point3d(-19, kt + 4 * im, 0));
                        line1.SetDatabaseDefaults();
                        acBlkTblRec.AppendEntity(line1);
                        tr.AddNewlyCreatedDBObject(line1, true);
                        dbText = new DBText();
                        dbText.SetDatabaseDefaults();
                        dbText.Position = new Point3d(-25, kt + 0.5 + 4 * im, 0);
                        dbText.Height = 1.5;
                        dbText.Rotation = 0;
                        dbText.TextString = (Math.Truncate(uPole1.Position.Z) + ks + 4 * im).ToString();
                        acBlkTblRec.AppendEntity(dbText);
                        tr.AddNewlyCreatedDBObject(dbText, true);
                    }
                }

                // Medium ticks halfway between the major ones, 2 m off, kept within −8..16.
                for (var io = -5; io <= 5; io++)
                {
                    if (kt + 2 + 4 * io > -8 & kt + 2 + 4 * io < 16)
                    {
                        line1 = new Line(new Point3d(-21, kt + 2 + 4 * io, 0), new Point3d(-19, kt + 2 + 4 * io, 0));
                        line1.SetDatabaseDefaults();
                        acBlkTblRec.AppendEntity(line1);
                        tr.AddNewlyCreatedDBObject(line1, true);
                    }
                }

                // Short ticks on the odd metres between the others, drawn on the 0.5-wide strip.
                for (var ir = -7; ir <= 7; ir++)
                {
                    if (kt + 1 + 2 * ir > -8 & kt + 1 + 2 * ir < 16)
                    {
                        line1 = new Line(new Point3d(-19.5, kt + 1 + 2 * ir, 0),
                            new Point3d(-19, kt + 1 + 2 * ir, 0));
                        line1.SetDatabaseDefaults();
                        acBlkTblRec.AppendEntity(line1);
                        tr.AddNewlyCreatedDBObject(line1, true);
                    }
                }

                // Create a reference to that block in the current space
                var acBlkTblRecModelSpace = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                // The reference goes into whichever space is current, at the picked point.
                var acBlkRef = new BlockReference(pres.Value, acBlkTblRecId);
                acBlkTblRecModelSpace.AppendEntity(acBlkRef);
                tr.AddNewlyCreatedDBObject(acBlkRef, true);
                // Changes are kept only here; leaving the using block by an earlier return
                // discards them.
                tr.Commit();
            }
        }
    }

    private Point3dCollection CreatePointCollection()
    {
        // Samples the wire at eleven equal steps; with span 50 that is x = 0, 5, … 50.
        var resultCollection = new Point3dCollection();
        double x = 0;

        // Точки кривой провода
        for (var i = 0; i <= 10; i++)
        {
            x = i * span.Lenght / 10;
            resultCollection.Add(new Point3d(x, getWire_Y(x), 0));
        }

        return resultCollection;
    }

    // Расчет высоты провода над начальной точкой (у искусственного сооружения)
    public double getWire_Y(double x)
    {
        // h is the difference between the pole tops. Both branches reduce to the same parabola, y
        // = H1 − (x/L)·h − 4f·(x/L)·(1 − x/L), with f the mid-span sag, so at L/2 the wire is f
        // below the chord. This divides by the span, so callers rely on CalculateAll rejecting a
        // zero span.
        double h = uPole1.Position.Z + uPole1.Height - (uPole2.Position.Z + uPole2.Height);
        if (h >= 0)
        {
            return uPole1.Height - x / span.Lenght * (h + 4 * span.SagOfWire_mid * (1 - x / span.Lenght));
        }
        else
        {
            return uPole1.Height + x / span.Lenght * (Math.Abs(h) + 4 * span.SagOfWire_mid * (x / span.Lenght - 1));
        }
    }

    public double SagOfWire()
    {
        // Rewritten, this is H1 + (y(L) − y(0))·d/L − y(d): the chord height at distance d minus
        // the wire height there, i.e. the sag at the object.
        return (span.Lenght * uPole1.Height +
                ((getWire_Y(span.Lenght) - getWire_Y(0)) * span.uPole1ToObjectDistance))
            / span.Lenght - getWire_Y(span.uPole1ToObjectDistance);
    }

    private double GetDistance2D(Point3d point1, Point3d point2)
    {
        // Horizontal distance; Z is ignored.
        return Math.Sqrt(Math.Pow(point1.X - point2.X, 2) + Math.Pow(point1.Y - point2.Y, 2));
    }


    private void tb_KeyPress(object sender, KeyPressEventArgs e)
    {
        // Allows digits, backspace (8), and the culture separator once per box. A minus is allowed
        // only in the three elevation boxes, only at the start, and only if none is present, so
        // heights and distances cannot be typed negative.
        var tb = (TextBox)sender;

        if (!char.IsDigit(e.KeyChar))
        {
            if (e.KeyChar.ToString() != decimalSeparator && e.KeyChar != 8 && e.KeyChar != '-')
            {
                e.Handled = true;
            }
        }

        if (e.KeyChar.ToString() == decimalSeparator && tb.Text.Contains(decimalSeparator))
        {
            e.Handled = true;
        }

        if (e.KeyChar == '-')
        {
            if (tb.Name == "tb_uPole1_positionZ" || tb.Name == "tb_uPole2_positionZ" ||
                tb.Name == "tb_object_topPointZ")
            {
                if (tb.Text.Contains("-"))
                {
                    e.Handled = true;
                }

                if (tb.SelectionStart != 0)
                {
                    e.Handled = true;
                }
            }
            else
            {
                e.Handled = true;
            }
        }
    }

    private void tb_TextChanged(object sender, EventArgs e)
    {
        CalculateAll();
    }

    private void tb_positionZ_TextChanged(object sender, EventArgs e)
    {
        var tb = (TextBox)sender;
        double positionZ;
        // Parsing uses the preferences culture. Text that fails, such as an empty box or a lone
        // "-", is replaced by "0"; that re-enters this handler, which then sets the elevation to
        // 0.
        if (double.TryParse(tb.Text, NumberStyles.Number, culture, out positionZ))
        {
            switch (tb.Name)
            {
                case "tb_uPole1_positionZ":
                    uPole1.Position = new Point3d(uPole1.Position.X, uPole1.Position.Y, positionZ);
                    break;
                case "tb_uPole2_positionZ":
                    uPole2.Position = new Point3d(uPole2.Position.X, uPole2.Position.Y, positionZ);
                    break;
                case "tb_object_topPointZ":
                    CrossObject.TopPoint = new Point3d(CrossObject.TopPoint.X, CrossObject.TopPoint.Y, positionZ);
                    break;
            }
        }
        else
        {
            tb.Text = "0";
        }

        CalculateAll();
    }

    private void Form6_Crossing_FormClosed(object sender, FormClosedEventArgs e)
    {
        // Restores the UI culture switched in the constructor.
        Thread.CurrentThread.CurrentUICulture = prevCulture;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the controls, applies localized layout and tooltips for the current UI culture, and
    /// attaches tb_KeyPress to the numeric input boxes. It also makes the result boxes read-only
    /// and wires Load, FormClosed and the button click.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        var resources = new ComponentResourceManager(typeof(Form6_Crossing));
        GroupBox4 = new GroupBox();
        tb_uPole2Number = new TextBox();
        tb_uPole1Number = new TextBox();
        tb_uPole2_height = new TextBox();
        tb_uPole1ToObjectDistance = new TextBox();
        tb_object_topPointZ = new TextBox();
        tb_uPole1_positionZ = new TextBox();
        tb_spanLenght = new TextBox();
        tb_uPole2_positionZ = new TextBox();
        tb_uPole1_height = new TextBox();
        GroupBox3 = new GroupBox();
        label2 = new Label();
        Label9 = new Label();
        tb_SagOfWire_mid = new TextBox();
        Label7 = new Label();
        GroupBox2 = new GroupBox();
        tb_span_number = new TextBox();
        Label17 = new Label();
        GroupBox1 = new GroupBox();
        Label16 = new Label();
        Label15 = new Label();
        Label14 = new Label();
        Label13 = new Label();
        tb_Clearance = new TextBox();
        Label12 = new Label();
        tb_SagOfWire = new TextBox();
        Label11 = new Label();
        Button1 = new Button();
        toolTip1 = new ToolTip(components);
        lb_errMess = new Label();
        GroupBox4.SuspendLayout();
        GroupBox3.SuspendLayout();
        GroupBox2.SuspendLayout();
        GroupBox1.SuspendLayout();
        SuspendLayout();
        // 
        // GroupBox4
        // 
        resources.ApplyResources(GroupBox4, "GroupBox4");
        GroupBox4.BackgroundImage = Res_Images.Crossing_background;
        GroupBox4.Controls.Add(tb_uPole2Number);
        GroupBox4.Controls.Add(tb_uPole1Number);
        GroupBox4.Controls.Add(tb_uPole2_height);
        GroupBox4.Controls.Add(tb_uPole1ToObjectDistance);
        GroupBox4.Controls.Add(tb_object_topPointZ);
        GroupBox4.Controls.Add(tb_uPole1_positionZ);
        GroupBox4.Controls.Add(tb_spanLenght);
        GroupBox4.Controls.Add(tb_uPole2_positionZ);
        GroupBox4.Controls.Add(tb_uPole1_height);
        GroupBox4.Name = "GroupBox4";
        GroupBox4.TabStop = false;
        toolTip1.SetToolTip(GroupBox4, resources.GetString("GroupBox4.ToolTip"));
        // 
        // tb_uPole2Number
        // 
        resources.ApplyResources(tb_uPole2Number, "tb_uPole2Number");
        tb_uPole2Number.Name = "tb_uPole2Number";
        toolTip1.SetToolTip(tb_uPole2Number, resources.GetString("tb_uPole2Number.ToolTip"));
        // 
        // tb_uPole1Number
        // 
        resources.ApplyResources(tb_uPole1Number, "tb_uPole1Number");
        tb_uPole1Number.Name = "tb_uPole1Number";
        toolTip1.SetToolTip(tb_uPole1Number, resources.GetString("tb_uPole1Number.ToolTip"));
        // 
        // tb_uPole2_height
        // 
        resources.ApplyResources(tb_uPole2_height, "tb_uPole2_height");
        tb_uPole2_height.Name = "tb_uPole2_height";
        toolTip1.SetToolTip(tb_uPole2_height, resources.GetString("tb_uPole2_height.ToolTip"));
        tb_uPole2_height.KeyPress += new KeyPressEventHandler(tb_KeyPress);
        // 
        // tb_uPole1ToObjectDistance
        // 
        resources.ApplyResources(tb_uPole1ToObjectDistance, "tb_uPole1ToObjectDistance");
        tb_uPole1ToObjectDistance.Name = "tb_uPole1ToObjectDistance";
        toolTip1.SetToolTip(tb_uPole1ToObjectDistance, resources.GetString("tb_uPole1ToObjectDistance.ToolTip"));
        tb_uPole1ToObjectDistance.KeyPress += new KeyPressEventHandler(tb_KeyPress);
        // 
        // tb_object_topPointZ
        // 
        resources.ApplyResources(tb_object_topPointZ, "tb_object_topPointZ");
        tb_object_topPointZ.BackColor = Color.FromArgb(255, 255, 192);
        tb_object_topPointZ.Name = "tb_object_topPointZ";
        toolTip1.SetToolTip(tb_object_topPointZ, resources.GetString("tb_object_topPointZ.ToolTip"));
        tb_object_topPointZ.KeyPress += new KeyPressEventHandler(tb_KeyPress);
        // 
        // tb_uPole1_positionZ
        // 
        resources.ApplyResources(tb_uPole1_positionZ, "tb_uPole1_positionZ");
        tb_uPole1_positionZ.BackColor = Color.FromArgb(255, 255, 192);
        tb_uPole1_positionZ.Name = "tb_uPole1_positionZ";
        toolTip1.SetToolTip(tb_uPole1_positionZ, resources.GetString("tb_uPole1_positionZ.ToolTip"));
        tb_uPole1_positionZ.KeyPress += new KeyPressEventHandler(tb_KeyPress);
        // 
        // tb_spanLenght
        // 
        resources.ApplyResources(tb_spanLenght, "tb_spanLenght");
        tb_spanLenght.Name = "tb_spanLenght";
        toolTip1.SetToolTip(tb_spanLenght, resources.GetString("tb_spanLenght.ToolTip"));
        tb_spanLenght.KeyPress += new KeyPressEventHandler(tb_KeyPress);
        // 
        // tb_uPole2_positionZ
        // 
        resources.ApplyResources(tb_uPole2_positionZ, "tb_uPole2_positionZ");
        tb_uPole2_positionZ.BackColor = Color.FromArgb(255, 255, 192);
        tb_uPole2_positionZ.Name = "tb_uPole2_positionZ";
        toolTip1.SetToolTip(tb_uPole2_positionZ, resources.GetString("tb_uPole2_positionZ.ToolTip"));
        tb_uPole2_positionZ.KeyPress += new KeyPressEventHandler(tb_KeyPress);
        // 
        // tb_uPole1_height
        // 
        resources.ApplyResources(tb_uPole1_height, "tb_uPole1_height");
        tb_uPole1_height.Name = "tb_uPole1_height";
        toolTip1.SetToolTip(tb_uPole1_height, resources.GetString("tb_uPole1_height.ToolTip"));
        tb_uPole1_height.KeyPress += new KeyPressEventHandler(tb_KeyPress);
        // 
        // GroupBox3
        // 
        resources.ApplyResources(GroupBox3, "GroupBox3");
        GroupBox3.Controls.Add(label2);
        GroupBox3.Controls.Add(Label9);
        GroupBox3.Controls.Add(tb_SagOfWire_mid);
        GroupBox3.Controls.Add(Label7);
        GroupBox3.Name = "GroupBox3";
        GroupBox3.TabStop = false;
        toolTip1.SetToolTip(GroupBox3, resources.GetString("GroupBox3.ToolTip"));
        // 
        // label2
        // 
        resources.ApplyResources(label2, "label2");
        label2.Name = "label2";
        toolTip1.SetToolTip(label2, resources.GetString("label2.ToolTip"));
        // 
        // Label9
        // 
        resources.ApplyResources(Label9, "Label9");
        Label9.Name = "Label9";
        toolTip1.SetToolTip(Label9, resources.GetString("Label9.ToolTip"));
        // 
        // tb_SagOfWire_mid
        // 
        resources.ApplyResources(tb_SagOfWire_mid, "tb_SagOfWire_mid");
        tb_SagOfWire_mid.Name = "tb_SagOfWire_mid";
        toolTip1.SetToolTip(tb_SagOfWire_mid, resources.GetString("tb_SagOfWire_mid.ToolTip"));
        tb_SagOfWire_mid.TextChanged += new EventHandler(tb_TextChanged);
        tb_SagOfWire_mid.KeyPress += new KeyPressEventHandler(tb_KeyPress);
        // 
        // Label7
        // 
        resources.ApplyResources(Label7, "Label7");
        Label7.Name = "Label7";
        toolTip1.SetToolTip(Label7, resources.GetString("Label7.ToolTip"));
        // 
        // GroupBox2
        // 
        resources.ApplyResources(GroupBox2, "GroupBox2");
        GroupBox2.Controls.Add(tb_span_number);
        GroupBox2.Controls.Add(Label17);
        GroupBox2.Name = "GroupBox2";
        GroupBox2.TabStop = false;
        toolTip1.SetToolTip(GroupBox2, resources.GetString("GroupBox2.ToolTip"));
        // 
        // tb_span_number
        // 
        resources.ApplyResources(tb_span_number, "tb_span_number");
        tb_span_number.Name = "tb_span_number";
        toolTip1.SetToolTip(tb_span_number, resources.GetString("tb_span_number.ToolTip"));
        // 
        // Label17
        // 
        resources.ApplyResources(Label17, "Label17");
        Label17.Name = "Label17";
        toolTip1.SetToolTip(Label17, resources.GetString("Label17.ToolTip"));
        // 
        // GroupBox1
        // 
        resources.ApplyResources(GroupBox1, "GroupBox1");
        GroupBox1.Controls.Add(Label16);
        GroupBox1.Controls.Add(Label15);
        GroupBox1.Controls.Add(Label14);
        GroupBox1.Controls.Add(Label13);
        GroupBox1.Controls.Add(tb_Clearance);
        GroupBox1.Controls.Add(Label12);
        GroupBox1.Controls.Add(tb_SagOfWire);
        GroupBox1.Controls.Add(Label11);
        GroupBox1.Name = "GroupBox1";
        GroupBox1.TabStop = false;
        toolTip1.SetToolTip(GroupBox1, resources.GetString("GroupBox1.ToolTip"));
        // 
        // Label16
        // 
        resources.ApplyResources(Label16, "Label16");
        Label16.Name = "Label16";
        toolTip1.SetToolTip(Label16, resources.GetString("Label16.ToolTip"));
        // 
        // Label15
        // 
        resources.ApplyResources(Label15, "Label15");
        Label15.Name = "Label15";
        toolTip1.SetToolTip(Label15, resources.GetString("Label15.ToolTip"));
        // 
        // Label14
        // 
        resources.ApplyResources(Label14, "Label14");
        Label14.Name = "Label14";
        toolTip1.SetToolTip(Label14, resources.GetString("Label14.ToolTip"));
        // 
        // Label13
        // 
        resources.ApplyResources(Label13, "Label13");
        Label13.Name = "Label13";
        toolTip1.SetToolTip(Label13, resources.GetString("Label13.ToolTip"));
        // 
        // tb_Clearance
        // 
        resources.ApplyResources(tb_Clearance, "tb_Clearance");
        tb_Clearance.Name = "tb_Clearance";
        tb_Clearance.ReadOnly = true;
        toolTip1.SetToolTip(tb_Clearance, resources.GetString("tb_Clearance.ToolTip"));
        // 
        // Label12
        // 
        resources.ApplyResources(Label12, "Label12");
        Label12.Name = "Label12";
        toolTip1.SetToolTip(Label12, resources.GetString("Label12.ToolTip"));
        // 
        // tb_SagOfWire
        // 
        resources.ApplyResources(tb_SagOfWire, "tb_SagOfWire");
        tb_SagOfWire.Name = "tb_SagOfWire";
        tb_SagOfWire.ReadOnly = true;
        toolTip1.SetToolTip(tb_SagOfWire, resources.GetString("tb_SagOfWire.ToolTip"));
        // 
        // Label11
        // 
        resources.ApplyResources(Label11, "Label11");
        Label11.Name = "Label11";
        toolTip1.SetToolTip(Label11, resources.GetString("Label11.ToolTip"));
        // 
        // Button1
        // 
        resources.ApplyResources(Button1, "Button1");
        Button1.Name = "Button1";
        toolTip1.SetToolTip(Button1, resources.GetString("Button1.ToolTip"));
        Button1.UseVisualStyleBackColor = true;
        Button1.Click += new EventHandler(Button1_Click);
        // 
        // toolTip1
        // 
        toolTip1.AutomaticDelay = 300;
        // 
        // lb_errMess
        // 
        resources.ApplyResources(lb_errMess, "lb_errMess");
        lb_errMess.ForeColor = Color.Red;
        lb_errMess.Name = "lb_errMess";
        toolTip1.SetToolTip(lb_errMess, resources.GetString("lb_errMess.ToolTip"));
        // 
        // Form6_Crossing
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(lb_errMess);
        Controls.Add(GroupBox4);
        Controls.Add(GroupBox3);
        Controls.Add(GroupBox2);
        Controls.Add(GroupBox1);
        Controls.Add(Button1);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "Form6_Crossing";
        ShowInTaskbar = false;
        toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
        Load += new EventHandler(Form6_Crossing_Load);
        FormClosed += new FormClosedEventHandler(Form6_Crossing_FormClosed);
        GroupBox4.ResumeLayout(false);
        GroupBox4.PerformLayout();
        GroupBox3.ResumeLayout(false);
        GroupBox3.PerformLayout();
        GroupBox2.ResumeLayout(false);
        GroupBox2.PerformLayout();
        GroupBox1.ResumeLayout(false);
        GroupBox1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
