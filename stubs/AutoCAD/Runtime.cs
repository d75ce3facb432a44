// Part of the AutoCAD stand-in: command attributes, errors, colours, transient graphics, palettes.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.Runtime
{
    [Flags]
    public enum CommandFlags { Modal = 0, UsePickSet = 2 }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) : this(globalName, CommandFlags.Modal) { }
        /// <summary>
        /// flags is dropped, whereas AutoCAD's attribute keeps it in a Flags property.
        /// </summary>
        public CommandMethodAttribute(string globalName, CommandFlags flags) { GlobalName = globalName; }
        public string GlobalName { get; }
    }

    /// <summary>A database error, named by its status (e.g. eNullObjectId).</summary>
    public class Exception : System.Exception
    {
        internal Exception(string message) : base(message) { }
    }
}

namespace Autodesk.AutoCAD.Colors
{
    public sealed class Color
    {
        private readonly System.Drawing.Color value;
        private Color(System.Drawing.Color value) { this.value = value; }
        public static Color FromColor(System.Drawing.Color color) => new Color(color);
    }
}

namespace Autodesk.AutoCAD.GraphicsInterface
{
    public abstract class Drawable
    {
        internal Drawable() { }
    }

    public sealed class ViewportDraw
    {
        internal ViewportDraw() { }
        public ViewportGeometry Geometry { get; } = new ViewportGeometry();
        public Viewport Viewport { get; } = new Viewport();
    }

    public sealed class ViewportGeometry
    {
        internal ViewportGeometry() { }
        /// <summary>
        /// Draws nothing and always returns true.
        /// </summary>
        public bool Draw(Drawable value) => true;
    }

    public sealed class Viewport
    {
        internal Viewport() { }
        /// <summary>
        /// Always (1,1), whereas AutoCAD's result depends on the view's zoom.
        /// </summary>
        public Point2d GetNumPixelsInUnitSquare(Point3d givenWorldPoint) => new Point2d(1, 1);
    }

    public struct FontDescriptor
    {
        internal FontDescriptor(string typeFace) { TypeFace = typeFace; }
        public string TypeFace { get; }
    }
}

namespace Autodesk.AutoCAD.Windows
{
    /// <summary>A palette window: keeps its palettes' controls, visibility and active tab.</summary>
    public class PaletteSet
    {
        private readonly List<(string Name, System.Windows.Forms.Control Control)> palettes = new List<(string, System.Windows.Forms.Control)>();
        private int active;
        public PaletteSet(string name, string cmd, Guid toolID) { }
        public bool Visible { get; set; }
        public void Add(string name, System.Windows.Forms.Control control) => palettes.Add((name, control));
        public void Activate(int index) => active = index;
    }
}

namespace Autodesk.AutoCAD.LayerManager
{
    /// <summary>Gives the plug-in's imported namespace a type; nothing in it is used.</summary>
    public sealed class LayerFilter
    {
        private LayerFilter() { }
    }
}
