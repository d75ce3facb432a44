// Part of the AutoCAD stand-in: table entities that keep their cells' text, table styles and text styles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum CellAlignment { MiddleLeft = 4, MiddleCenter = 5 }
    public enum TableBreakFlowDirection { Right = 1 }
    [Flags] public enum TableBreakOptions { EnableBreaking = 1, RepeatTopLabels = 2, AllowManualHeights = 8 }
    public enum RotationAngle { Degrees090 = 1 }
    public enum CellMargins { Top = 1, Left = 2, Bottom = 4, Right = 8 }
    [Flags] public enum GridLineType { HorizontalBottom = 4, VerticalGridLines = 56, AllGridLines = 63 }

    /// <summary>A grid of rows and columns; a new table has one row and one column.</summary>
    public class Table : Entity
    {
        internal readonly List<Row> RowList = new List<Row> { new Row(1) };
        internal readonly List<Column> ColumnList = new List<Column> { new Column() };
        private readonly List<CellRange> merged = new List<CellRange>();
        internal override string DxfName => "ACAD_TABLE";

        public Point3d Position { get; set; }
        public ObjectId TableStyle { get; set; }
        public bool BreakEnabled { get; set; }
        public TableBreakFlowDirection BreakFlowDirection { get; set; }
        public TableBreakOptions BreakOptions { get; set; }
        public CellRange Cells => new CellRange(this, 0, 0, RowList.Count - 1, ColumnList.Count - 1);
        public RowsCollection Rows => new RowsCollection(RowList);
        public ColumnsCollection Columns => new ColumnsCollection(ColumnList);

        /// <summary>Inserts rows before index row (row == count appends).</summary>
        public void InsertRows(int row, double height, int rows)
        {
            for (int i = 0; i < rows; i++) RowList.Insert(row, new Row(ColumnList.Count) { Height = height });
        }

        public void InsertColumns(int col, double width, int columns)
        {
            for (int i = 0; i < columns; i++)
            {
                ColumnList.Insert(col, new Column { Width = width });
                foreach (Row r in RowList) r.Cells.Insert(col, new Cell());
            }
        }

        public void DeleteRows(int row, int rows) => RowList.RemoveRange(row, rows);

        public void DeleteColumns(int col, int columns)
        {
            ColumnList.RemoveRange(col, columns);
            foreach (Row r in RowList) r.Cells.RemoveRange(col, columns);
        }

        /// <summary>
        /// Only records the range: cells keep their own text, and no merge shows up in ToString,
        /// unlike an AutoCAD merge.
        /// </summary>
        public void MergeCells(CellRange range) => merged.Add(range);
        public void SetTextRotation(int row, int column, RotationAngle angle) => RowList[row].Cells[column].Rotation = angle;
        // Page breaks and layout only affect how the table is displayed.
        public void SetBreakSpacing(double spacing) { }
        public void SetBreakHeight(int index, double height) { }
        public void GenerateLayout() { }
        public override void TransformBy(Matrix3d transform) => Position = Position.TransformBy(transform);

        public override string ToString() =>
            "at " + Position + string.Concat(RowList.Select(r => Environment.NewLine + "    | " + string.Join(" | ", r.Cells.Select(c => c.TextString))));
    }

    public sealed class CellRange
    {
        private readonly Table table;
        private readonly int top, left, bottom, right;
        internal CellRange(Table t, int top, int left, int bottom, int right) { table = t; this.top = top; this.left = left; this.bottom = bottom; this.right = right; }
        public static CellRange Create(Table table, int topRow, int leftColumn, int bottomRow, int rightColumn) =>
            new CellRange(table, topRow, leftColumn, bottomRow, rightColumn);
        public Cell this[int row, int column] => table.RowList[top + row].Cells[left + column];
    }

    public sealed class Cell
    {
        internal RotationAngle Rotation;
        internal Cell() { }
        public string TextString { get; set; } = "";
        public CellAlignment? Alignment { get; set; }
        public CellBorders Borders { get; } = new CellBorders();
    }

    public sealed class Row
    {
        internal readonly List<Cell> Cells;
        internal Row(int columns) { Cells = Enumerable.Range(0, columns).Select(i => new Cell()).ToList(); }
        public string Style { get; set; }
        public double Height { get; set; }
        public CellBorders Borders { get; } = new CellBorders();
    }

    public sealed class Column
    {
        internal Column() { }
        public double Width { get; set; }
        public CellAlignment? Alignment { get; set; }
    }

    public sealed class CellBorders
    {
        internal CellBorders() { }
        /// <summary>
        /// Only Top, Bottom and Right exist here; AutoCAD's CellBorders also has Left, among
        /// others.
        /// </summary>
        public CellBorder Top { get; } = new CellBorder();
        public CellBorder Bottom { get; } = new CellBorder();
        public CellBorder Right { get; } = new CellBorder();
    }

    public sealed class CellBorder
    {
        internal CellBorder() { }
        public LineWeight? LineWeight { get; set; }
    }

    public sealed class RowsCollection : IEnumerable<Row>
    {
        private readonly List<Row> rows;
        internal RowsCollection(List<Row> rows) { this.rows = rows; }
        public int Count => rows.Count;
        public Row this[int index] => rows[index];
        public IEnumerator<Row> GetEnumerator() => rows.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => rows.GetEnumerator();
    }

    public sealed class ColumnsCollection : IEnumerable<Column>
    {
        private readonly List<Column> columns;
        internal ColumnsCollection(List<Column> columns) { this.columns = columns; }
        public int Count => columns.Count;
        public Column this[int index] => columns[index];
        public IEnumerator<Column> GetEnumerator() => columns.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => columns.GetEnumerator();
    }

    /// <summary>Table style; its settings only affect how tables are displayed.</summary>
    public class TableStyle : DBObject
    {
        public void SetMargin(CellMargins margin, double value, string cellStyle) { }
        public void SetGridLineWeight(LineWeight lineWeight, int gridLineTypes, int rowTypes) { }
        public void SetTextHeight(double height, int rowTypes) { }
        public void SetAlignment(CellAlignment alignment, int rowTypes) { }

        /// <summary>Stores the style under its name in the drawing's table-style dictionary.</summary>
        public ObjectId PostTableStyleToDatabase(Database database, string styleName) =>
            ((DBDictionary)database.Find(database.TableStyleDictionaryId.Handle)).SetAt(styleName, this);
    }

    public sealed class TextStyleTableRecord : DBObject
    {
        internal TextStyleTableRecord() { }
        /// <summary>
        /// The same descriptor is returned for every style, whereas AutoCAD returns the style's own
        /// font.
        /// </summary>
        public FontDescriptor Font => new FontDescriptor("");
    }
}
