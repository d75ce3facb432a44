/*
 * Tests the crossing dialog Form6_Crossing by showing it modally, as its command does. Show sets
 * the preferences and the crossing's top point and builds the dialog for two poles. It then hooks
 * a one-shot Idle handler that runs the test's action once the modal loop is running and closes
 * the form. Prompts read their answers from the string given as console input. Values are read
 * back in ru-RU formatting, with a comma as the decimal separator.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using IXDELOR.Crossing;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace IXDELOR.Tests
{
    // ESMT_CROSSING's dialog, shown as the command shows it (the Commands class itself holds
    // WPF-typed fields and cannot load on Mono): poles at (0,0) and (100,0), the crossing at x = 25.
    [Collection("DAL.myDataSet")]
    public class CrossingTests
    {
        /// <summary>
        /// act runs inside the modal loop; the result is read only after ShowModalDialog returns.
        /// </summary>
        static T Show<T>(Func<Form6_Crossing, T> act, string answers = "")
        {
            DAL.preferences.CultureName = "ru-RU";
            DAL.preferences.UseDWGUnits = true;
            CrossObject.TopPoint = new Point3d(25, 0, 3);
            var form = new Form6_Crossing(new UtilityPole { Position = new Point3d(0, 0, 4) },
                new UtilityPole { Position = new Point3d(100, 0, 4) });
            T result = default(T);
            EventHandler idle = null;
            idle = (s, e) =>
            {
                // The handler unhooks itself first, so it runs once even though Idle fires many
                // times.
                System.Windows.Forms.Application.Idle -= idle;
                // Closing the form in finally ends ShowModalDialog even when act throws, so the
                // test cannot hang.
                try { result = act(form); }
                finally { if (form.Visible) form.Close(); }
            };
            System.Windows.Forms.Application.Idle += idle;
            // Answers for prompts raised while the dialog is open, such as the insertion point
            // "10,20" in the Insert test.
            Console.SetIn(new StringReader(answers));
            Application.ShowModalDialog(form);
            return result;
        }

        [Fact]
        public void Clearance_IsTheWireHeightAtTheCrossingAboveTheObjectTop_AndGoesNegativeAboveTheWire()
        {
            // L = 100, d = 25, H = 7.8, f = 1.2: the wire is 6.9 m up at the crossing.
            var below = Show(f => { f.tb_object_topPointZ.Text = "5"; return (f.tb_spanLenght.Text, f.tb_Clearance.Text, f.tb_SagOfWire.Text); });
            // The sag at d = 25 is 4·1.2·25·75/100² = 0.90, so the wire is at 7.8 − 0.9 = 6.9, and
            // the clearance above a 5 m top is 1.90.
            Assert.Equal(("100,0", "1,90", "0,90"), below);
            // A top at 8 m lies above the 6.9 m wire, so the clearance is 6.9 − 8 = −1.10.
            Assert.Equal("-1,10", Show(f => { f.tb_object_topPointZ.Text = "8"; return f.tb_Clearance.Text; }));
        }

        [Fact]
        public void SagCurve_RunsFromSuspensionPointToSuspensionPoint_AndHangsTheSagBelowTheChordAtMidSpan()
        {
            // Pole 2 stands 2 m higher: suspension points 7.8 and 9.8 above pole 1's ground.
            var y = Show(f => { f.tb_uPole2_positionZ.Text = "2"; return new[] { f.getWire_Y(0), f.getWire_Y(50), f.getWire_Y(100) }; });
            // At mid-span the chord is at 8.8 and the sag of 1.2 hangs the wire at 7.6; rounding
            // to six places absorbs floating-point error.
            Assert.Equal(new[] { 7.8, 7.6, 9.8 }, y.Select(v => Math.Round(v, 6)));
        }

        [Fact]
        public void ACrossingBeyondTheSpan_IsRefused()
        {
            // A crossing at 150 lies past the 100 m span: insertion is disabled and the clearance
            // shows 0,00.
            var refused = Show(f => { f.tb_uPole1ToObjectDistance.Text = "150"; return (f.Button1.Enabled, f.tb_Clearance.Text); });
            Assert.Equal((false, "0,00"), refused);
        }

        [Fact]
        public void Closing_RestoresTheUICultureTheDialogReplaced()
        {
            CultureInfo old = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
            try
            {
                // While open, the dialog runs under the ru-RU culture set in the preferences.
                Assert.Equal("ru-RU", Show(f => Thread.CurrentThread.CurrentUICulture.Name));
                Assert.Equal("en-US", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally { Thread.CurrentThread.CurrentUICulture = old; }
        }

        [Fact]
        public void Insert_DrawsTheCrossingAsABlockAtThePickedPoint()
        {
            // A new document gives a drawing with an empty current space, so the one block
            // reference found must come from this insertion.
            var db = Application.DocumentManager.Add(null).Database;
            Show(f => { f.tb_object_topPointZ.Text = "5"; f.Button1.PerformClick(); return 0; }, "10,20\n");

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead);
                var reference = space.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<BlockReference>().Single();
                Assert.Equal(new Point3d(10, 20, 0), reference.Position);
                var block = ((BlockTableRecord)tr.GetObject(reference.BlockTableRecord, OpenMode.ForRead))
                    .Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).ToList();
                Assert.Single(block.OfType<Spline>());
                // The label carries the clearance worked out for a 5 m top (1,9 m); the DBText
                // carries the top height itself.
                Assert.Contains(block.OfType<MText>(), t => t.Contents.Contains("Δh = 1,9 м"));
                Assert.Contains(block.OfType<DBText>(), t => t.TextString == "5");
                tr.Commit();
            }
        }
    }
}
