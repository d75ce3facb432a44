// Part of the AutoCAD stand-in: the command-line editor; prompts are answered from lines of standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { OK, Keyword, None, Cancel, Error }

    /// <summary>
    /// Answers: a point as "x,y" or "x,y,z"; an entity as its hex handle, optionally followed by the
    /// picked point; a selection as handles separated by spaces; a keyword as its word; an empty line
    /// for Enter; the end of input for Cancel.
    /// </summary>
    public sealed class Editor
    {
        private ObjectId[] pickFirst = new ObjectId[0];
        internal Editor(Document document) { Document = document; }
        public Document Document { get; }
        /// <summary>
        /// Always the identity here, as if the world coordinate system were current; AutoCAD
        /// returns the current UCS.
        /// </summary>
        public Matrix3d CurrentUserCoordinateSystem => Matrix3d.Identity;
        // Raised by cursor movement, which a command line does not have.
        public event PointMonitorEventHandler PointMonitor { add { } remove { } }

        public void WriteMessage(string message) => Console.Write(message);

        internal string Ask(string prompt)
        {
            Console.Write(prompt);
            string line = Console.In.ReadLine();
            if (Console.IsInputRedirected) Console.WriteLine(line ?? "*Cancel*");
            return line?.Trim();
        }

        internal static bool TryParsePoint(string text, out Point3d point)
        {
            double[] c = new double[3];
            string[] parts = text.Split(',');
            bool ok = parts.Length >= 2 && parts.Length <= 3 &&
                parts.Select((s, i) => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out c[i])).All(b => b);
            point = new Point3d(c[0], c[1], c[2]);
            return ok;
        }

        /// <summary>An entity of the current space, by its hex handle.</summary>
        private Entity Pick(string handle)
        {
            Database db = Document.Database;
            return long.TryParse(handle, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out long h) &&
                new ObjectId(db, h).Object is Entity e && e.Owner?.Id == db.CurrentSpaceId ? e : null;
        }

        public PromptSelectionResult SelectImplied() =>
            pickFirst.Length > 0 ? new PromptSelectionResult(PromptStatus.OK, new SelectionSet(pickFirst)) : new PromptSelectionResult(PromptStatus.Error, null);

        public void SetImpliedSelection(ObjectId[] selectedObjects)
        {
            pickFirst = selectedObjects.ToArray();
            Document.OnImpliedSelectionChanged();
        }

        public PromptSelectionResult GetSelection(SelectionFilter filter) => GetSelection(new PromptSelectionOptions(), filter);

        /// <summary>
        /// RejectObjectsFromNonCurrentSpace is never read in this stub. Pick already refuses every
        /// entity outside the current space, so that option changes nothing here, unlike AutoCAD,
        /// where the caller chooses this with the option.
        /// </summary>
        public PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter)
        {
            string line = Ask(Environment.NewLine + (options.MessageForAdding ?? "Select objects") + ": ");
            if (line == null) return new PromptSelectionResult(PromptStatus.Cancel, null);
            var ids = new List<ObjectId>();
            foreach (string token in line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Entity e = Pick(token);
                if (e == null) WriteMessage(Environment.NewLine + token + ": not found");
                else if ((filter == null || filter.Matches(e)) &&
                    !(options.RejectObjectsOnLockedLayers && Document.Database.IsLayerLocked(e.Layer)) &&
                    (options.AllowDuplicates || !ids.Contains(e.Id)))
                    ids.Add(e.Id);
            }
            if (ids.Count == 0) return new PromptSelectionResult(line.Length == 0 ? PromptStatus.None : PromptStatus.Error, null);
            return new PromptSelectionResult(PromptStatus.OK, new SelectionSet(ids.ToArray()));
        }

        public PromptPointResult GetPoint(string message) => GetPoint(new PromptPointOptions(message));

        /// <summary>
        /// UseBasePoint, BasePoint and UseDashedLine are never read here, so no line is drawn from
        /// a base point; AutoCAD uses them to draw a rubber-band line from the base point to the
        /// cursor.
        /// </summary>
        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            while (true)
            {
                string line = Ask(options.Message);
                if (line == null) return new PromptPointResult(PromptStatus.Cancel);
                if (line.Length == 0) return new PromptPointResult(PromptStatus.None);
                if (TryParsePoint(line, out Point3d p)) return new PromptPointResult(PromptStatus.OK, p);
                WriteMessage(Environment.NewLine + "Point required: x,y or x,y,z");
            }
        }

        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            while (true)
            {
                string line = Ask(options.Message);
                if (line == null) return new PromptEntityResult(PromptStatus.Cancel);
                if (line.Length == 0) return new PromptEntityResult(PromptStatus.None);
                string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                Entity e = Pick(parts[0]);
                Point3d picked = Point3d.Origin;
                if (e == null || parts.Length > 1 && !TryParsePoint(parts[1], out picked))
                    WriteMessage(Environment.NewLine + "Entity handle required, optionally followed by the picked point x,y[,z]");
                else if (!options.IsAllowed(e))
                    WriteMessage(options.RejectMessage);
                else if (!options.AllowObjectOnLockedLayer && Document.Database.IsLayerLocked(e.Layer))
                    WriteMessage(Environment.NewLine + "The object is on a locked layer.");
                else
                    return new PromptEntityResult(PromptStatus.OK, e.Id, picked);
            }
        }

        /// <summary>A distance typed as a number, or measured between two points.</summary>
        public PromptDoubleResult GetDistance(string message)
        {
            while (true)
            {
                string line = Ask(message);
                if (line == null) return new PromptDoubleResult(PromptStatus.Cancel, 0);
                if (line.Length == 0) return new PromptDoubleResult(PromptStatus.None, 0);
                if (double.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return new PromptDoubleResult(PromptStatus.OK, d);
                if (TryParsePoint(line, out Point3d first))
                {
                    PromptPointResult second = GetPoint(Environment.NewLine + "Second point: ");
                    return new PromptDoubleResult(second.Status, second.Status == PromptStatus.OK ? (second.Value - first).Length : 0);
                }
                WriteMessage(Environment.NewLine + "Distance required: a number or two points");
            }
        }

        /// <summary>Lets a modal window make way for prompts; the command line needs no room, so nothing changes.</summary>
        public IDisposable StartUserInteraction(System.Windows.Window window) => new Interaction();
        private sealed class Interaction : IDisposable { public void Dispose() { } }

        /// <summary>One drag step: the jig samples one answer and, when it accepts it, updates its entity.</summary>
        public PromptResult Drag(Jig jig)
        {
            var prompts = new JigPrompts(this);
            SamplerStatus sampled = jig.Sample(prompts);
            PromptPointResult answer = prompts.Answer;
            if (answer == null || sampled == SamplerStatus.Cancel && answer.Status != PromptStatus.None)
                return new PromptResult(PromptStatus.Cancel);
            if (sampled == SamplerStatus.OK) jig.DoUpdate();
            return new PromptResult(answer.Status, answer.StringResult);
        }
    }

    public class PromptResult
    {
        internal PromptResult(PromptStatus status, string stringResult = "") { Status = status; StringResult = stringResult; }
        public PromptStatus Status { get; }
        public string StringResult { get; }
    }

    public sealed class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus status, Point3d value = default(Point3d), string keyword = "") : base(status, keyword) { Value = value; }
        public Point3d Value { get; }
    }

    public sealed class PromptDoubleResult : PromptResult
    {
        internal PromptDoubleResult(PromptStatus status, double value) : base(status) { Value = value; }
        public double Value { get; }
    }

    public sealed class PromptEntityResult : PromptResult
    {
        internal PromptEntityResult(PromptStatus status, ObjectId id = default(ObjectId), Point3d picked = default(Point3d)) : base(status) { ObjectId = id; PickedPoint = picked; }
        public ObjectId ObjectId { get; }
        public Point3d PickedPoint { get; }
    }

    public sealed class PromptSelectionResult : PromptResult
    {
        internal PromptSelectionResult(PromptStatus status, SelectionSet value) : base(status) { Value = value; }
        public SelectionSet Value { get; }
    }

    public sealed class SelectionSet
    {
        private readonly ObjectId[] ids;
        internal SelectionSet(ObjectId[] ids) { this.ids = ids; }
        public int Count => ids.Length;
        public ObjectId[] GetObjectIds() => ids.ToArray();
    }

    public sealed class PromptPointOptions
    {
        internal readonly string Message;
        public PromptPointOptions(string message) { Message = message; }
        public bool UseBasePoint { get; set; }
        public Point3d BasePoint { get; set; }
        public bool UseDashedLine { get; set; }
    }

    public sealed class PromptEntityOptions
    {
        internal readonly string Message;
        internal string RejectMessage = "";
        private readonly List<(Type Type, bool Exact)> allowed = new List<(Type, bool)>();
        public PromptEntityOptions(string message) { Message = message; }
        public bool AllowObjectOnLockedLayer { get; set; } = true;
        public void SetRejectMessage(string message) => RejectMessage = message;
        /// <summary>
        /// This stub does not check whether SetRejectMessage was called first; AutoCAD throws when
        /// an allowed class is added before a reject message is set.
        /// </summary>
        public void AddAllowedClass(Type type, bool exactMatch) => allowed.Add((type, exactMatch));
        internal bool IsAllowed(Entity e) => allowed.Count == 0 || allowed.Any(a => a.Exact ? e.GetType() == a.Type : a.Type.IsInstanceOfType(e));
    }

    public sealed class PromptSelectionOptions
    {
        public bool AllowDuplicates { get; set; }
        public bool RejectObjectsOnLockedLayers { get; set; }
        public bool RejectObjectsFromNonCurrentSpace { get; set; }
        public string MessageForAdding { get; set; }
    }

    /// <summary>Filter by DXF entity name (code 0, names separated by commas), grouped by -4 "&lt;or" / "&lt;and" / "&lt;not" ... "or&gt;".</summary>
    public sealed class SelectionFilter
    {
        private readonly TypedValue[] values;
        public SelectionFilter(TypedValue[] filter) { values = filter.ToArray(); }

        internal bool Matches(Entity e) { int i = 0; return Group(e, ref i, "and"); }

        private bool Group(Entity e, ref int i, string op)
        {
            var results = new List<bool>();
            while (i < values.Length)
            {
                TypedValue v = values[i++];
                string text = Convert.ToString(v.Value, CultureInfo.InvariantCulture).Trim();
                // Only codes -4 and 0 are understood here, and any other code throws
                // NotSupportedException; AutoCAD filters accept many more codes, such as 8 for the
                // layer. Names under code 0 are compared whole, ignoring case, so "LINE,CIRCLE"
                // matches either type but a wildcard such as "*POLYLINE" matches nothing, while
                // AutoCAD treats such patterns as wildcards.
                if (v.TypeCode == (int)DxfCode.Operator && text.StartsWith("<")) results.Add(Group(e, ref i, text.Substring(1).ToLowerInvariant()));
                else if (v.TypeCode == (int)DxfCode.Operator) break;
                else if (v.TypeCode == (int)DxfCode.Start) results.Add(text.Split(',').Any(n => string.Equals(n.Trim(), e.DxfName, StringComparison.OrdinalIgnoreCase)));
                else throw new NotSupportedException("Selection filter code " + v.TypeCode);
            }
            return op == "or" ? results.Any(b => b) : op == "not" ? !results.All(b => b) : results.All(b => b);
        }
    }

    public delegate void PointMonitorEventHandler(object sender, PointMonitorEventArgs e);

    public sealed class PointMonitorEventArgs : EventArgs
    {
        internal PointMonitorEventArgs() { }
        public InputPointContext Context { get; }
    }

    public sealed class InputPointContext
    {
        internal InputPointContext() { }
        public ViewportDraw DrawContext { get; }
        public Point3d RawPoint { get; }
    }

    public enum SamplerStatus { OK, NoChange, Cancel }

    [Flags]
    public enum UserInputControls { GovernedByOrthoMode = 1, NullResponseAccepted = 2, NoNegativeResponseAccepted = 4, Accept3dCoordinates = 8 }

    public abstract class Jig
    {
        internal Jig() { }
        internal abstract SamplerStatus Sample(JigPrompts prompts);
        internal abstract bool DoUpdate();
    }

    public abstract class EntityJig : Jig
    {
        protected EntityJig(Entity entity) { Entity = entity; }
        protected Entity Entity { get; }
        protected abstract SamplerStatus Sampler(JigPrompts prompts);
        protected abstract bool Update();
        internal override SamplerStatus Sample(JigPrompts prompts) => Sampler(prompts);
        internal override bool DoUpdate() => Update();
    }

    public sealed class JigPrompts
    {
        private readonly Editor editor;
        internal PromptPointResult Answer;
        internal JigPrompts(Editor editor) { this.editor = editor; }

        /// <summary>A point, one of the options' keywords (any case), Enter or Cancel.</summary>
        public PromptPointResult AcquirePoint(JigPromptPointOptions options)
        {
            while (true)
            {
                string line = editor.Ask(options.Message);
                if (line == null) return Answer = new PromptPointResult(PromptStatus.Cancel);
                if (line.Length == 0) return Answer = new PromptPointResult(PromptStatus.None);
                if (Editor.TryParsePoint(line, out Point3d p)) return Answer = new PromptPointResult(PromptStatus.OK, p);
                string keyword = options.Keywords.FirstOrDefault(k => string.Equals(k, line, StringComparison.OrdinalIgnoreCase));
                if (keyword != null) return Answer = new PromptPointResult(PromptStatus.Keyword, default(Point3d), keyword);
                editor.WriteMessage(Environment.NewLine + "Point or keyword required: " + string.Join(", ", options.Keywords));
            }
        }
    }

    public sealed class JigPromptPointOptions
    {
        internal string Message = "";
        internal string[] Keywords = new string[0];
        public UserInputControls UserInputControls { get; set; }

        public void SetMessageAndKeywords(string messageAndKeywords, string globalKeywords)
        {
            Message = messageAndKeywords;
            Keywords = globalKeywords.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
