/*
 * Tests a line-calculation library by building a sample line, running each report job in the
 * plug-in's order and checking the MigraDoc document the jobs write, either as serialized DDL text
 * or as cells of its tables. Later tests check the numeric rules behind those jobs: the state
 * equation and choice of initial mode, interpolated and clamped factors, reliability factors, ice
 * wind pressure and clearance spans. Every helper returns new objects on each call, so tests share
 * no state. Most reports begin with the header that Pdf() writes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.IO;
using MigraDocCore.DocumentObjectModel.Tables;
using PdfSharpCore.Pdf.IO;
using Xunit;
using static Mech.LineEnvironment;

namespace Mech.Tests
{
    public class MechTests
    {
        // The example's line: W2/I2, tсг 0, tmin −40, tmax 40; SI units (m, kg/m, m², Pa, N).
        static LineEnvironment Env(TypeOfTerrain terrain = TypeOfTerrain.Populated) =>
            new LineEnvironment(2, 2, 0, -40, 40, 1, 1, terrain, TypeOfTerrainByWind.B);
        /// <summary>
        /// tmax and tAnnual default to the values the report tests use; the initial-mode theory
        /// lowers one of them to change which mode wins. tAnnual fills two constructor slots.
        /// </summary>
        static Conductor Sip2(double tmax = 8240, double tAnnual = 6180) =>
            new Conductor("СИП-2 3х70+1х70", 0.038, 0.985, 70e-6, 62e9, 23e-6, tmax, tAnnual, tAnnual, 7000, 7, Conductor.voltage.LV, 5, 4, 0.1);
        static Conductor Sip4() =>
            new Conductor("СИП-4 4х25", 0.024, 0.35, 100e-6, 63e9, 23e-6, 4000, 3000, 3000, 2000, 6.5, Conductor.voltage.LV, 5, 4, 0.1);
        /// <summary>
        /// Gives one feeder with two wires (СИП-2 then СИП-4) and a branch of the same СИП-4 mark,
        /// so wire tables have three wire columns.
        /// </summary>
        static Variant Line() => new Variant(
            new List<Feeder> { new Feeder(new List<Conductor> { Sip2(), Sip4() }, "Ф1") },
            new List<Branch> { new Branch("СИП-4 4х25", 0.024, 0.35, 100e-6, 63e9, 23e-6, 4000, 3000, 3000, 800, 6, 25) },
            new ObservableCollection<Fitting> { new Fitting("SO99+SOT29.10", 1.535, 7, 0) });
        static LineEnvironment ForBranches(LineEnvironment env)
        {
            // Works on a clone so the caller's environment keeps its φ; only the copy, with φ = π,
            // is passed to ComputeWindSpan as the branch environment.
            var b = (LineEnvironment)env.Clone();
            b.φ = Math.PI;
            return b;
        }
        // Every caller starts the report with a header, as the plug-in does.
        static OutPDF Pdf()
        {
            var op = new OutPDF();
            op.WriteHeader("Исходные данные", 1);
            return op;
        }
        /// <summary>
        /// Serializes the whole document, so text assertions can match any section. Subscripts
        /// written as _[x] come out in DDL as markup ending in ]{x}, which is why the assertions
        /// match that tail.
        /// </summary>
        static string Ddl(OutPDF op) => DdlWriter.WriteToString(op.document);
        static Table LastTable(Section s) => s.Elements.OfType<Table>().Last();
        /// <summary>
        /// Assumes the cell's first element is a paragraph whose first element is plain Text; any
        /// other layout makes a cast throw.
        /// </summary>
        static string Cell(Table t, int row, int col) =>
            ((Text)((Paragraph)t.Rows[row].Cells[col].Elements[0]).Elements[0]).Content;

        // ---- the jobs of the report, in the plug-in's order ----

        [Fact]
        public void LineEnvironmentWritesTerrainAndRegionLoads()
        {
            var op = Pdf();
            Env().WriteToPDF(op);
            string ddl = Ddl(op);
            Assert.Contains("Населенная", ddl);
            // Wind region 2 gives W0 = 500 Pa, and ice region 2 gives a 15 mm ice wall.
            Assert.Contains("]{0} = 500 Па", ddl);
            Assert.Contains("]{г} = 200 Па", ddl);
            Assert.Contains("]{э} = 15 мм", ddl);
        }

        [Fact]
        public void PoleWritesItsDataAndAbovegroundHeight()
        {
            var op = Pdf();
            new Intermediate_pole("СВ95-3", 30000, 10, 2, 1.35, 560, 0.4, 0.8, 2).WriteToPDF(op);
            string ddl = Ddl(op);
            Assert.Contains("СВ95-3 - Марка стойки", ddl);
            Assert.Contains("]{ст} = 30000 Н∙м", ddl);
            // The aboveground height is the third argument minus the fourth: 10 − 2 = 8 m.
            Assert.Contains(" = 10 - 2 = 8 м", ddl);
        }

        [Fact]
        public void TableOfWiresHasAColumnPerWireAndBranch()
        {
            var op = Pdf();
            Line().WriteTableOfWires(Env(), op);
            var t = LastTable(op.document.LastSection);
            Assert.Equal(Orientation.Landscape, op.document.LastSection.PageSetup.Orientation);
            // Five columns: columns 2 and 3 hold the feeder's two wires, and column 4 holds the
            // branch.
            Assert.Equal(5, t.Columns.Count);
            Assert.Equal(new[] { "СИП-2 3х70+1х70", "СИП-4 4х25", "СИП-4 4х25" }, new[] { 2, 3, 4 }.Select(c => Cell(t, 1, c)));
            Assert.Equal("Ответвления к вводам", Cell(t, 0, 4));
            // The СИП-2 mass of 0.985 kg/m appears as 985.
            Assert.Equal("985", Cell(t, 3, 2));
            // Row 21 is filled only for the branch, with its last constructor argument (25);
            // feeder wires show "-".
            Assert.Equal(new[] { "-", "-", "25" }, new[] { 2, 3, 4 }.Select(c => Cell(t, 21, c)));
        }

        [Fact]
        public void SagsTableHasARowPerDistinctSpanForEachWire()
        {
            var op = Pdf();
            // The span 35 is listed twice but is counted once.
            Engine.CalculateSagsTable(Line(), Env(), new List<double> { 30, 35, 40, 35 }, true, op, false);
            // The header section plus one section for each of the two feeder wires.
            Assert.Equal(3, op.document.Sections.Count);
            var sip2 = LastTable(op.document.Sections[1]);
            var sip4 = LastTable(op.document.Sections[2]);
            // Two header rows plus three rows for the distinct spans 30, 35 and 40.
            Assert.Equal(5, sip2.Rows.Count);
            Assert.Equal(new[] { "30", "35", "40" }, new[] { 2, 3, 4 }.Select(r => Cell(sip2, r, 0)));
            // The initial mode's state carries its limit: tmin at T_p_доп = 7000 N, ВГ (Pmax) at 2000 N.
            Assert.Equal(new[] { "tmin", "7000" }, new[] { 1, 5 }.Select(c => Cell(sip2, 2, c)));
            Assert.Equal(new[] { "Pmax", "2000" }, new[] { 1, 2 }.Select(c => Cell(sip4, 2, c)));
        }

        [Fact]
        public void ClearanceSpansAreDerivedForEachDistinctWire()
        {
            var op = Pdf();
            Engine.ComputeAllUniqueClearanceSpans(Env(), Line(), op);
            // As in the sags table, the report adds one section per distinct wire after the
            // header's section.
            Assert.Equal(3, op.document.Sections.Count);
            string ddl = Ddl(op);
            Assert.Contains("]{габ.} = 67 м", ddl);
            Assert.Contains("]{габ.} = 38 м", ddl);
        }

        [Fact]
        public void WindSpanIsTheSmallerOfTheNoIceAndIceModes()
        {
            var env = Env();
            var op = Pdf();
            // 275 is the smaller of the two modes' spans (331 and 275); the report states that
            // choice as a min(...) line.
            Assert.Equal(275, Engine.ComputeWindSpan(env, ForBranches(env), Line(), new Intermediate_pole(), op, true));
            Assert.Contains("min(331; 275) = 275 м", Ddl(op));
            // Each mode's moment line adds up: its terms and its total are those of the reported span.
            var sums = Regex.Matches(Ddl(op), @"\]\{b\} = (.+?) = (\S+) Н∙м - Суммарный момент, действующий");
            Assert.Equal(2, sums.Count);
            foreach (Match m in sums)
                Assert.True(Math.Abs(m.Groups[1].Value.Split(" + ").Sum(double.Parse) - double.Parse(m.Groups[2].Value)) < 0.1, m.Value);
        }

        [Fact]
        public void SpansTableHoldsUnpopulatedPopulatedAndWindSpansPerRegionPair()
        {
            var op = Pdf();
            Engine.CalculateSpansTable(new List<Variant> { Line() }, new Intermediate_pole(), Env(), op);
            var t = LastTable(op.document.LastSection);
            // Seventeen columns hold the wind × ice region pairs.
            Assert.Equal(17, t.Columns.Count);
            // Wind region 2 × ice region 2 is column 6; the three blocks' data rows are 6, 8 and 10.
            Assert.Equal(new[] { "50", "38", "275" }, new[] { 6, 8, 10 }.Select(r => Cell(t, r, 6)));
        }

        [Fact]
        public void WholeReportIsSavedAsPdf()
        {
            var env = Env();
            var line = Line();
            var pole = new Intermediate_pole();
            var op = Pdf();
            env.WriteToPDF(op);
            pole.WriteToPDF(op);
            line.WriteTableOfWires(env, op);
            Engine.CalculateSagsTable(line, env, new List<double> { 30, 35, 40 }, true, op, false);
            Engine.ComputeAllUniqueClearanceSpans(env, line, op);
            Engine.ComputeWindSpan(env, ForBranches(env), line, pole, op, true);
            Engine.CalculateSpansTable(new List<Variant> { line }, pole, env, op);
            // A unique temp name keeps parallel runs from colliding, and the finally block removes
            // the file even if the assertion fails.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            try
            {
                op.Save(path);
                using (var pdf = PdfReader.Open(path, PdfDocumentOpenMode.Import))
                    Assert.True(pdf.PageCount >= op.document.Sections.Count, $"{pdf.PageCount} pages for {op.document.Sections.Count} sections");
            }
            finally { File.Delete(path); }
        }

        // ---- the rules they rest on ----

        [Fact]
        public void StatesSolveTheStateEquationFromTheInitialMode()
        {
            var c = Sip2();
            var env = Env();
            const double L = 30;
            // The factors 0.8 and 0.9 are those γ_nw and γ_nг return for a single LV feeder. The
            // two mounting temperatures give the two mounting states checked below.
            var res = c.Calculate(L, L, env, 0.8, 0.9, new List<double> { -20, 10 }, Pdf(), false);
            Assert.Equal("tmin", res.BaseModeName);
            // σ − γ²L²E/(24σ²) + αEt is the same in every state: here the initial one (tmin, γ_1, σ_p_доп).
            double K(double t, double γ, double σ) => σ - γ * γ * L * L * c.E / (24 * σ * σ) + c.α * c.E * t;
            // The initial state has only the wire's own weight as load, γ = Mass·g/S, and it is
            // stretched to σ_p_доп at tmin.
            double k0 = K(env.tmin, c.Mass * env.g / c.S, c.σ_p_доп);
            foreach (var s in res.States_pue.Concat(res.States_mounting))
            {
                // A tolerance of 1 Pa allows for the solver's rounding.
                Assert.Equal(k0, K(s.t, s.γ, s.σ), 1.0);
                // For L = 30 the sag is 900γ/(8σ) = 112.5·γ/σ, checked to nine decimal places.
                Assert.Equal(s.γ * L * L / (8 * s.σ), s.f, 9);
            }
            Assert.Equal(2, res.States_mounting.Count);
        }

        [Theory]
        [InlineData(1000, 6180, "Pmax", "ВГ (Pmax)", 1000)]
        [InlineData(8240, 2000, "tсг", "tсг", 2000)]
        public void InitialModeIsTheFirstTrialThatKeepsTheOthersWithinLimits(double tmax, double tAnnual, string mode, string state, double tension)
        {
            // With tmax lowered to 1000 N, Pmax becomes the initial mode held at 1000 N. With
            // tAnnual lowered to 2000 N, tсг becomes the initial mode at 2000 N.
            var res = Sip2(tmax, tAnnual).Calculate(30, 30, Env(), 0.8, 0.9, new List<double>(), Pdf(), false);
            Assert.Equal(mode, res.BaseModeName);
            Assert.Equal(tension, res.States_pue.Single(s => s.ModeName == state).T, 2);
        }

        [Fact]
        public void NoPassingInitialModeThrows()
        {
            // With a zero span no trial mode passes. Assert.Throws needs the exact Exception type,
            // not a subclass.
            var e = Assert.Throws<Exception>(() => Sip2().Calculate(0, 0, Env(), 0.8, 0.9, new List<double>(), Pdf(), false));
            Assert.Equal("Не удалось определить исходный режим", e.Message);
        }

        [Theory]
        [InlineData(150, 1)]
        [InlineData(260, 0.91)]
        [InlineData(900, 0.7)]
        public void WindUnevennessFactorIsInterpolatedAndClamped(double w, double expected) =>
            Assert.Equal(expected, Sip2().a_w(w), 9);

        [Theory]
        [InlineData(Conductor.voltage.LV, 125, 1)]
        [InlineData(Conductor.voltage.MV, 20, 1.2)]
        [InlineData(Conductor.voltage.MV, 125, 1.075)]
        [InlineData(Conductor.voltage.MV, 400, 1)]
        public void SpanLengthFactorIsOneForLvAndInterpolatedAndClampedForMv(Conductor.voltage v, double l, double expected)
        {
            var c = Sip2();
            // Changing Voltage on an existing conductor is enough to switch k_l between its LV and
            // MV rules.
            c.Voltage = v;
            Assert.Equal(expected, c.k_l(l), 9);
        }

        [Theory]
        [InlineData(0, 1, 0.8, 0.9)]
        [InlineData(0, 2, 1.0, 1.2)]
        [InlineData(1, 1, 1.0, 1.0)]
        [InlineData(2, 1, 1.1, 1.3)]
        public void ReliabilityFactorsCountTheFeedersOfTheHighestVoltage(int mv, int lv, double nw, double nг)
        {
            // Each feeder holds one АС 50/8 wire and is named Ф0, Ф1 and so on. The MV feeders
            // come first, then the LV ones.
            var feeders = Enumerable.Repeat(Conductor.voltage.MV, mv).Concat(Enumerable.Repeat(Conductor.voltage.LV, lv))
                .Select((v, i) => new Feeder(new List<Conductor> { new Conductor("АС 50/8", 0.0096, 0.195, 56.24e-6, 82.5e9, 19.2e-6, 6524, 4893, 2250, 6524, 8, v, 7, 6, 0) }, "Ф" + i))
                .ToList();
            var line = new Variant(feeders, new List<Branch>(), new ObservableCollection<Fitting>());
            // Only the count at the highest voltage present matters. One LV feeder gives 0.8/0.9
            // and two give 1.0/1.2. One MV feeder gives 1.0/1.0 even with an LV feeder beside it,
            // and two MV feeders give 1.1/1.3.
            Assert.Equal(nw, Engine.γ_nw(line));
            Assert.Equal(nг, Engine.γ_nг(line));
        }

        [Fact]
        public void ReliabilityFactorsNeedAFeeder()
        {
            var line = new Variant(new List<Feeder>(), new List<Branch>(), new ObservableCollection<Fitting>());
            // Both factors throw on a variant with no feeders.
            Assert.Throws<Exception>(() => Engine.γ_nw(line));
            Assert.Throws<Exception>(() => Engine.γ_nг(line));
        }

        [Fact]
        public void IceWindPressureIsAQuarterOfW0AtLeast200RoundedUpTo40() =>
            Assert.Equal(new double[] { 200, 200, 200, 200, 280, 320, 400 },
                Enumerable.Range(1, 7).Select(r => new LineEnvironment(r, 1, 0, -40, 40, 1, 1, TypeOfTerrain.Populated, TypeOfTerrainByWind.B).Wг));

        [Fact]
        public void ClearanceSpanFollowsTheTerrain()
        {
            var line = Line();
            var sip2 = line.Feeders[0].Conductors[0];
            // With the same wire, unpopulated terrain gives 83 m.
            Assert.Equal(83, Engine.ComputeClearanceSpan(Env(TypeOfTerrain.Unpopulated), sip2, line, Pdf(), false));
        }

        [Fact]
        public void ConductorOutsideTheVariantGivesZeroAndAnErrorLine()
        {
            var op = Pdf();
            // Sip2() is a new instance with the same data as the variant's wire, yet it is
            // reported as not contained, so membership is decided by reference. The span is 0 and,
            // with the last argument true, an error line is written.
            Assert.Equal(0, Engine.ComputeClearanceSpan(Env(), Sip2(), Line(), op, true));
            Assert.Contains("не содержится в рассматриваемом варианте", Ddl(op));
        }

        [Fact]
        public void WriteLnAndWriteStartTheFirstParagraphOfAFreshDocument()
        {
            // No header here: WriteLn and Write must open the first paragraph of an empty document
            // themselves.
            var line = new OutPDF();
            line.WriteLn("L_[в1] = 5 м");
            var text = new OutPDF();
            text.Write("Исходные данные");
            Assert.Contains("]{в1} = 5 м", Ddl(line));
            Assert.Contains("Исходные данные", Ddl(text));
        }

        [Fact]
        public void SagsTableNeedsSpans() =>
            Assert.Throws<Exception>(() => Engine.CalculateSagsTable(Line(), Env(), new List<double>(), false, Pdf(), false));
    }
}
