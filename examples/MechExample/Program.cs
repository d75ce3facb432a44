// Mech example: one line, its climate and pole, and the report the plug-in's calculation writes.
// Usage: dotnet run --project examples/MechExample -- <report.pdf>
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Mech;

CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
string path = args.Length > 0 ? args[0] : "Mech.pdf";

// Units as Mech expects them: diameter m, mass kg/m, section m², E Pa, α 1/°C, tensions N, heights m.
var sip2 = new Conductor("СИП-2 3х70+1х70", 0.038, 0.985, 70e-6, 62e9, 23e-6, 8240, 6180, 6180, 7000, 7.0, Conductor.voltage.LV, 5, 4, 0.1);
var sip4 = new Conductor("СИП-4 4х25", 0.024, 0.35, 100e-6, 63e9, 23e-6, 4000, 3000, 3000, 2000, 6.5, Conductor.voltage.LV, 5, 4, 0.1);
var feeder = new Feeder(new List<Conductor> { sip2, sip4 }, "Ф1");
var drop = new Branch("СИП-4 4х25", 0.024, 0.35, 100e-6, 63e9, 23e-6, 4000, 3000, 3000, 800, 6.0, 25);
var fittings = new ObservableCollection<Fitting> { new Fitting("SO99+SOT29.10", 1.535, 7, 0) };
var variant = new Variant(new List<Feeder> { feeder }, new List<Branch> { drop }, fittings);

var climat = new LineEnvironment(2, 2, 0, -40, 40, 1, 1, LineEnvironment.TypeOfTerrain.Populated, LineEnvironment.TypeOfTerrainByWind.B);
var climatForBranches = (LineEnvironment)climat.Clone();
climatForBranches.φ = Math.PI;
var pole = new Intermediate_pole("СВ105-5", 50000, 10.5, 2.5, 1.64, 850, 0.4, 0.8, 2);

var op = new OutPDF();
op.WriteHeader("Исходные данные", 1);
climat.WriteToPDF(op);
pole.WriteToPDF(op);
variant.WriteTableOfWires(climat, op);
Engine.CalculateSagsTable(variant, climat, new List<double> { 30, 35, 40 }, true, op, false);
Engine.ComputeAllUniqueClearanceSpans(climat, variant, op);
double windSpan = Engine.ComputeWindSpan(climat, climatForBranches, variant, pole, op, true);
Engine.CalculateSpansTable(new List<Variant> { variant }, pole, climat, op);
op.Save(path);

foreach (Conductor c in feeder.Conductors)
    Console.WriteLine($"Габаритный пролет {c.Name}, h={c.H} м: {Engine.ComputeClearanceSpan(climat, c, variant, op, false)} м");
Console.WriteLine($"Ветровой пролет: {windSpan} м");
Console.WriteLine($"Отчет: {path}");
