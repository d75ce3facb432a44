using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using IXDELOR.Properties;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace IXDELOR
{
    /// <summary>
    /// Automatic placement of poles along a route. A click on a pole assembly in the catalogue
    /// closes the form with OK; the route polyline and the span are then asked for, and the assembly
    /// is inserted from the route's start at every span, numbered 1, 2, 3...
    /// </summary>
    internal partial class Form8_AutomaticPlacement : Form
    {
        public Form8_AutomaticPlacement()
        {
            InitializeComponent();
            Text = Res_Strings.palette_assemblies;
        }

        private void Form8_AutomaticPlacement_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
                return;

            BlockObject assembly = ctrl1_InsertBlockRef.uPole;
            assembly.CutName();
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            PromptEntityOptions peo = new PromptEntityOptions(Environment.NewLine + Res_Strings.ed_SelectObject);
            peo.SetRejectMessage(Environment.NewLine + Res_Strings.ed_InvalidObjectType);
            peo.AddAllowedClass(typeof(Polyline), true);
            PromptEntityResult per = ed.GetEntity(peo);
            if (per.Status != PromptStatus.OK)
                return;

            PromptDoubleResult span = ed.GetDistance(Environment.NewLine + Res_Strings.loc_length);
            if (span.Status != PromptStatus.OK || span.Value <= 0)
                return;

            List<Point3d> points = new List<Point3d>();
            using (Transaction tr = ed.Document.Database.TransactionManager.StartTransaction())
            {
                Polyline route = (Polyline)tr.GetObject(per.ObjectId, OpenMode.ForRead);
                for (int i = 0; i * span.Value <= route.Length; i++)
                    points.Add(route.GetPointAtDist(i * span.Value));
                tr.Commit();
            }

            // Each pole is a copy, so every block reference carries its own number.
            for (int i = 0; i < points.Count; i++)
            {
                BlockObject pole = assembly.Clone();
                pole.Number = (i + 1).ToString();
                pole.InsertBlockReference(points[i]);
            }
        }
    }
}
