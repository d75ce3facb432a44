/*
 * Builds AutoCAD table entities from bill-of-materials data and from DataTables, then lets the
 * user place each one in the drawing. Every Draw method creates a Table that uses the
 * "IXDELOR_Specification" table style from CreateMyTableStyle, falling back to the drawing's
 * current table style if that id is null. It then fills cells and row styles and hands the table
 * to DrawTable. DrawTable stores the table in the shared tempCadTable field so that MyInputMonitor
 * can draw it at the cursor while the user picks a point. On a confirmed pick, DrawTable appends
 * the table to the current space. Several methods switch the thread's UI culture to the preference
 * culture while they run, so the Res_Strings texts come out in that language.
 */
using System.Data;
using System.Linq;
using System.Threading;

using CADb = Autodesk.AutoCAD.DatabaseServices;
using CADe = Autodesk.AutoCAD.EditorInput;
using CADr = Autodesk.AutoCAD.Runtime;
using CADg = Autodesk.AutoCAD.GraphicsInterface;

namespace IXDELOR
{
    static class ExportToAutoCAD
    {
        /// <summary>
        /// Table being placed, shared by DrawTable and MyInputMonitor. It is set just before the
        /// point prompt and reset to null in DrawTable's finally block, so the monitor draws
        /// nothing at any other time.
        /// </summary>
        static CADb.Table tempCadTable;

        /// <summary>
        /// Writes nine columns. For each top-level header that has parts or subheaders, it adds a
        /// blank row, a heading row and its own parts sorted by ID_element. Then, for each
        /// subheader that has parts directly, it adds a blank row, a heading row and that
        /// subheader's parts. Deeper header levels are not visited.
        /// </summary>
        public static void DrawSpecification(BillOfMaterials bom)
        {
            var curedb = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            var tableStyleId = CreateMyTableStyle();
            var cadTable = new CADb.Table();

            // A null style id means no specification style could be obtained, so the table keeps
            // the drawing's current table style.
            if (tableStyleId == CADb.ObjectId.Null)
                cadTable.TableStyle = curedb.Tablestyle;
            else
                cadTable.TableStyle = tableStyleId;

            // Widths in drawing units, one for each of the nine headings below; the two arrays are
            // read by the same index.
            int[] colWidth = new[] { 20, 130, 60, 35, 45, 20, 20, 25, 40 };
            string[] colHead = new[]
            {
                                IXDELOR.Properties.Res_Strings.sp_position,
                                IXDELOR.Properties.Res_Strings.sp_name,
                                IXDELOR.Properties.Res_Strings.sp_type,
                                IXDELOR.Properties.Res_Strings.sp_code,
                                IXDELOR.Properties.Res_Strings.sp_manufacturer,
                                IXDELOR.Properties.Res_Strings.sp_unit,
                                IXDELOR.Properties.Res_Strings.sp_quantity,
                                IXDELOR.Properties.Res_Strings.sp_weight,
                                IXDELOR.Properties.Res_Strings.sp_note
            };

            // Row 0, height 25, holds the column headings. The inserts go in front of the row and
            // column the new table starts with, so those end up last and are deleted below.
            cadTable.InsertRows(0, 25, 1);

            for (var i = 0; i < 9; i++)
            {
                cadTable.InsertColumns(i, colWidth[i], 1);
                cadTable.Cells[0, i].TextString = colHead[i];
            }

            cadTable.DeleteColumns(cadTable.Columns.Count() - 1, 1);
            cadTable.DeleteRows(cadTable.Rows.Count() - 1, 1);

            // k is the index of the last row written. Each InsertRows(k, …) therefore appends at
            // the bottom with height 8, because k always equals the row count at that moment.
            var k = 0;
            foreach (var h1 in bom.Headers.OrderBy(n => n.Order))
            {
                // Headers with neither subheaders nor parts produce no rows at all. A header whose
                // subheaders are all empty still gets its blank and heading rows.
                if (h1.Headers.Any() || h1.Parts.Any())
                {
                    k++;
                    // Blank spacer row before each group. The following row carries the group
                    // number and name wrapped in formatting codes; the top-level name also gets
                    // the \L…\l underline codes.
                    cadTable.InsertRows(k, 8, 1);
                    cadTable.Rows[k].Style = "_DATA";
                    k++;
                    cadTable.InsertRows(k, 8, 1);
                    cadTable.Rows[k].Style = "_DATA";
                    cadTable.Cells[k, 0].TextString = @"\B" + h1.Number + @"\b";
                    cadTable.Cells[k, 1].TextString = @"\B\L" + h1.Name + @"\l\b";
                    cadTable.Cells[k, 1].Alignment = CADb.CellAlignment.MiddleLeft;

                    // Each part entry pairs a part object (Key) with its position text (Value),
                    // which fills column 0.
                    foreach (var part in h1.Parts.OrderBy(n => n.Key.ID_element))
                    {
                        k++;
                        cadTable.InsertRows(k, 8, 1);
                        cadTable.Cells[k, 0].TextString = part.Value;
                        cadTable.Cells[k, 1].TextString = part.Key.LongName;
                        cadTable.Cells[k, 1].Alignment = CADb.CellAlignment.MiddleLeft;
                        cadTable.Cells[k, 2].TextString = part.Key.ID_element;
                        cadTable.Cells[k, 3].TextString = part.Key.Code;
                        cadTable.Cells[k, 4].TextString = part.Key.Supplier;
                        cadTable.Cells[k, 5].TextString = part.Key.Unit;
                        cadTable.Cells[k, 6].TextString = part.Key.QuantityToString;
                        cadTable.Cells[k, 7].TextString = part.Key.WeightToString;
                        cadTable.Cells[k, 8].TextString = part.Key.Comment;
                    }
                    // Second-level headers are only emitted when they hold parts themselves; their
                    // own subheaders are never read.
                    foreach (var h2 in h1.Headers.OrderBy(n => n.Order))
                    {
                        if (h2.Parts.Any())
                        {
                            k++;
                            cadTable.InsertRows(k, 8, 1);
                            k++;
                            cadTable.InsertRows(k, 8, 1);
                            cadTable.Cells[k, 0].TextString = @"\B" + h2.Number + @"\b";
                            cadTable.Cells[k, 1].TextString = @"\B" + h2.Name + @"\b";
                            cadTable.Cells[k, 1].Alignment = CADb.CellAlignment.MiddleLeft;

                            foreach (var part in h2.Parts.OrderBy(n => n.Key.ID_element))
                            {
                                k++;
                                cadTable.InsertRows(k, 8, 1);
                                cadTable.Cells[k, 0].TextString = part.Value;
                                cadTable.Cells[k, 1].TextString = part.Key.LongName;
                                cadTable.Cells[k, 1].Alignment = CADb.CellAlignment.MiddleLeft;
                                cadTable.Cells[k, 2].TextString = part.Key.ID_element;
                                cadTable.Cells[k, 3].TextString = part.Key.Code;
                                cadTable.Cells[k, 4].TextString = part.Key.Supplier;
                                cadTable.Cells[k, 5].TextString = part.Key.Unit;
                                cadTable.Cells[k, 6].TextString = part.Key.QuantityToString;
                                cadTable.Cells[k, 7].TextString = part.Key.WeightToString;
                                cadTable.Cells[k, 8].TextString = part.Key.Comment;
                            }

                        }
                    }
                }
            }

            // Row 0 holds the headings. Rows 1 and 2 exist only if at least one group was written,
            // hence the three-row check before styling them.
            cadTable.Rows[0].Style = "_TITLE";
            if (cadTable.Rows.Count() >= 3)
            {
                cadTable.Rows[1].Style = "_HEADER";
                cadTable.Rows[2].Style = "_DATA";
                cadTable.Rows[1].Borders.Bottom.LineWeight = CADb.LineWeight.LineWeight015;
            }

            // Splits a tall table into side-by-side fragments, 25 units apart. The top labels
            // repeat on each fragment, and the first fragment is cut at height 230.
            cadTable.BreakEnabled = true;
            cadTable.BreakFlowDirection = CADb.TableBreakFlowDirection.Right;
            cadTable.SetBreakSpacing(25);
            cadTable.BreakOptions = CADb.TableBreakOptions.EnableBreaking | CADb.TableBreakOptions.RepeatTopLabels |
                                    CADb.TableBreakOptions.AllowManualHeights;
            cadTable.SetBreakHeight(0, 230);

            DrawTable(cadTable);
        }

        /// <summary>
        /// Per-pole bill of materials with six columns. Only second-level headers that have parts
        /// are written; top-level headers add no rows of their own. Part rows show the position,
        /// ID_element, LongName, quantity, weight and comment.
        /// </summary>
        public static void DrawBOMFor1SelectedPole(BillOfMaterials bom)
        {
            // The caller's UI culture is saved so it can be restored once the table has been
            // placed.
            var ci = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = DAL.preferences.Culture;

            var curedb =
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            var tableStyleId = CreateMyTableStyle();

            var cadTable = new CADb.Table();

            if (tableStyleId == CADb.ObjectId.Null)
                cadTable.TableStyle = curedb.Tablestyle;
            else
                cadTable.TableStyle = tableStyleId;

            int[] colWidth = new[] { 15, 60, 65, 10, 15, 20 };
            string[] colHead = new[]
                                     {
                                         IXDELOR.Properties.Res_Strings.sp_position,
                                         IXDELOR.Properties.Res_Strings.sp_nameShort1,
                                         IXDELOR.Properties.Res_Strings.sp_name1,
                                         IXDELOR.Properties.Res_Strings.sp_quantity,
                                         IXDELOR.Properties.Res_Strings.sp_weight,
                                         IXDELOR.Properties.Res_Strings.sp_note
                                     };

            cadTable.InsertRows(0, 15, 1);

            // colWidth has six entries, matching the six headings.
            for (var i = 0; i < colWidth.Count(); i++)
            {
                cadTable.InsertColumns(i, colWidth[i], 1);
                cadTable.Cells[0, i].TextString = colHead[i];
            }

            cadTable.DeleteColumns(cadTable.Columns.Count() - 1, 1);
            cadTable.DeleteRows(cadTable.Rows.Count() - 1, 1);

            var k = 0;

            foreach (var h1 in bom.Headers.OrderBy(n => n.Order))
            {
                foreach (var h2 in h1.Headers.OrderBy(n => n.Order))
                {
                    if (h2.Parts.Any())
                    {
                        k++;
                        cadTable.InsertRows(k, 8, 1);
                        k++;
                        cadTable.InsertRows(k, 8, 1);
                        cadTable.Cells[k, 0].TextString = @"\B" + h2.Number + @"\b";
                        cadTable.Cells[k, 1].TextString = @"\B" + h2.Name + @"\b";
                        cadTable.Cells[k, 1].Alignment = CADb.CellAlignment.MiddleLeft;

                        foreach (var p in h2.Parts.OrderBy(n => n.Key.ID_element))
                        {
                            k++;
                            cadTable.InsertRows(k, 8, 1);
                            cadTable.Cells[k, 0].TextString = p.Value;
                            cadTable.Cells[k, 1].TextString = p.Key.ID_element;
                            cadTable.Cells[k, 2].TextString = p.Key.LongName;
                            cadTable.Cells[k, 2].Alignment = CADb.CellAlignment.MiddleLeft;
                            cadTable.Cells[k, 3].TextString = p.Key.QuantityToString;
                            cadTable.Cells[k, 4].TextString = p.Key.WeightToString;
                            cadTable.Cells[k, 5].TextString = p.Key.Comment;
                        }

                    }
                }
            }

            // Row 0 holds the headings, and row 1 only exists once a group was added.
            if (cadTable.Rows.Count() >= 2)
            {
                cadTable.Rows[0].Style = "_HEADER";
                cadTable.Rows[1].Style = "_DATA";
            }

            DrawTable(cadTable);
            // Puts back the UI culture saved at the start.
            Thread.CurrentThread.CurrentUICulture = ci;
        }

        /// <summary>
        /// Builds a table whose columns mirror the DataTable's columns minus the first one. Row 0
        /// holds rotated captions and row 1 holds the first DataTable row's values. These are
        /// followed by one block per heading group, with item rows sorted by item_name.
        /// </summary>
        public static void DrawSupportsSpecification(DataTable dataTable)
        {
            var curedb = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            var tableStyleId =
                CreateMyTableStyle();
            var cadTable = new CADb.Table();

            if (tableStyleId == CADb.ObjectId.Null)
                cadTable.TableStyle = curedb.Tablestyle;
            else
                cadTable.TableStyle = tableStyleId;

            // Row 0 is 70 units high because its captions are rotated 90 degrees further down. Row
            // 1, height 8, receives the first data row.
            cadTable.InsertRows(0, 70, 1);
            cadTable.InsertRows(1, 8, 1);
            // One column of width 11 for every DataTable column except column 0. With 10 DataTable
            // columns that is 9 table columns, and the table's original trailing column is then
            // deleted.
            cadTable.InsertColumns(0, 11, dataTable.Columns.Count - 1);
            cadTable.DeleteColumns(cadTable.Columns.Count() - 1, 1);
            cadTable.DeleteRows(cadTable.Rows.Count() - 1, 1);

            // Table column i-1 takes DataTable column i, because DataTable column 0 has no table
            // column.
            for (var i = 1; i < dataTable.Columns.Count; i++)
            {
                cadTable.Cells[0, i - 1].TextString = dataTable.Columns[i].Caption;
                cadTable.Cells[1, i - 1].TextString = dataTable.Rows[0][i].ToString();
            }

            var wHeading = DAL.myDataSet.Tables["specification_headings"];
            // Keeps rows in the Unchanged, Modified or Added state and drops rows whose heading is
            // "numbers". Grouping happens after sorting by item_name, and GroupBy keeps element
            // order within each group, so items stay alphabetical inside their group. Groups are
            // ordered by DAL.GetHeaderOrder of their heading.
            var wHeadinggroupby =
                from w in dataTable.AsEnumerable()
                where
                    w.RowState == DataRowState.Unchanged || w.RowState == DataRowState.Modified ||
                    w.RowState == DataRowState.Added
                where (w.Field<string>("heading") != "numbers")
                orderby w.Field<string>("item_name")
                group w by w.Field<string>("heading")
                    into newGroup
                    orderby DAL.GetHeaderOrder(newGroup.Key)
                    select newGroup;

            // Group output starts below the two header rows. Every group gets a blank spacer row
            // and then a heading row holding the group key.
            var wRowIndex = 2;
            foreach (var wGroup in wHeadinggroupby)
            {
                if (wRowIndex > 1)
                {
                    cadTable.InsertRows(wRowIndex, 8, 1);
                    wRowIndex++;
                    cadTable.InsertRows(wRowIndex, 8, 1);
                    cadTable.Cells[wRowIndex, 0].TextString = @"\B" + wGroup.Key + @"\b";
                    wRowIndex++;
                }

                foreach (var w in wGroup)
                {
                    cadTable.InsertRows(wRowIndex, 8, 1);

                    // Cell colIndex shows ItemArray[colIndex + 1], skipping DataTable column 0.
                    // The second-to-last column is bolded: with 9 table columns, cell 7 is bolded
                    // and shows ItemArray[8].
                    for (var colIndex = 0; colIndex < cadTable.Columns.Count; colIndex++)
                    {
                        if (colIndex == cadTable.Columns.Count - 2)
                        {
                            cadTable.Cells[wRowIndex, colIndex].TextString = @"\B" + w.ItemArray[colIndex + 1] + @"\b";
                        }
                        else
                        {
                            cadTable.Cells[wRowIndex, colIndex].TextString = w.ItemArray[colIndex + 1].ToString();
                        }
                    }
                    wRowIndex++;
                }
            }

            // Fixed widths for the first two columns and the last one replace the default width of
            // 11.
            cadTable.Columns[0].Width = 70;
            cadTable.Columns[1].Width = 30;
            cadTable.Columns.Last().Width = 15;

            cadTable.Rows[0].Style = "_HEADER";
            cadTable.Rows[1].Style = "_HEADER";
            cadTable.Rows[1].Borders.Bottom.LineWeight = CADb.LineWeight.LineWeight050;

            // With more than six columns, thin right borders go on columns 2 through Count-5 in
            // every row. With 9 columns, that means columns 2, 3 and 4.
            if (cadTable.Columns.Count > 6)
            {
                for (var colIndex = 2; colIndex < cadTable.Columns.Count - 4; colIndex++)
                {
                    for (var wRowIndex2 = 0; wRowIndex2 < cadTable.Rows.Count; wRowIndex2++)
                    {
                        cadTable.Cells[wRowIndex2, colIndex].Borders.Right.LineWeight = CADb.LineWeight.LineWeight015;
                    }
                }
            }

            // Every heading cell except column 0 is rotated to vertical text, which is why row 0
            // was made 70 high.
            cadTable.Columns[0].Alignment = CADb.CellAlignment.MiddleLeft;
            for (var c = 1; c < cadTable.Columns.Count; c++)
            {
                cadTable.SetTextRotation(0, c, CADb.RotationAngle.Degrees090);
            }

            DrawTable(cadTable);
        }

        /// <summary>
        /// Table with a merged title row (the DataTable's TableName), a caption row and then the
        /// data rows. colWidth is indexed by table column, so the DataTable may have at most five
        /// columns.
        /// </summary>
        public static void DrawListOfPoles(DataTable dataTable)
        {
            var cadTable = CreateCadTableFromData(dataTable, true, true);

            int[] colWidth = new[] { 40, 50, 40, 35, 20 };

            for (var i = 0; i < cadTable.Columns.Count; i++)
            {
                cadTable.Columns[i].Width = colWidth[i];
            }

            // Rows 0 to 2 exist only when the DataTable has at least one row, since title and
            // caption rows are always added.
            cadTable.Rows[0].Style = "_TITLE";
            cadTable.Rows[1].Style = "_HEADER";
            cadTable.Rows[2].Style = "_DATA";

            cadTable.Rows[1].Height = 15;

            cadTable.Rows[0].Borders.Bottom.LineWeight = CADb.LineWeight.LineWeight050;
            cadTable.Rows[1].Borders.Bottom.LineWeight = CADb.LineWeight.LineWeight050;
            // The last row is framed by heavy lines at its top and bottom.
            cadTable.Rows[cadTable.Rows.Count() - 1].Borders.Top.LineWeight = CADb.LineWeight.LineWeight050;
            cadTable.Rows[cadTable.Rows.Count() - 1].Borders.Bottom.LineWeight = CADb.LineWeight.LineWeight050;

            for (var r = 2; r < cadTable.Rows.Count; r++)
            {
                // Every column but the last is left-aligned in the data rows.
                for (var c = 0; c < cadTable.Columns.Count - 1; c++)
                {
                    cadTable.Cells[r, c].Alignment = CADb.CellAlignment.MiddleLeft;
                }
            }

            DrawTable(cadTable);
        }

        /// <summary>
        /// Cable list: raw data rows under a three-row header block built with merged cells.
        /// colWidth has nine entries, so the DataTable is expected to have nine columns.
        /// </summary>
        public static void DrawListOfCables(DataTable dataTable)
        {
            var ci = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = DAL.preferences.Culture;

            var cadTable = CreateCadTableFromData(dataTable, false, false);

            int[] colWidth = new[] { 25, 60, 60, 20, 35, 16, 20, 35, 16 };

            for (var i = 0; i < cadTable.Columns.Count; i++)
            {
                cadTable.Columns[i].Width = colWidth[i];
            }

            // Adds two 7.5-high header rows at the top and a 20-high third header row, which
            // pushes the data down to row 3.
            cadTable.InsertRows(0, 7.5, 2);
            cadTable.InsertRows(2, 20, 1);
            // CellRange.Create takes top row, left column, bottom row and right column. Column 0
            // spans rows 0–2, and row 0 spans columns 1–2 and 3–8. Row 1 spans columns 3–5 and
            // 6–8, and columns 1 and 2 each span rows 1–2.
            cadTable.MergeCells(CADb.CellRange.Create(cadTable, 0, 0, 2, 0));
            cadTable.MergeCells(CADb.CellRange.Create(cadTable, 0, 1, 0, 2));
            cadTable.MergeCells(CADb.CellRange.Create(cadTable, 0, 3, 0, 8));
            cadTable.MergeCells(CADb.CellRange.Create(cadTable, 1, 3, 1, 5));
            cadTable.MergeCells(CADb.CellRange.Create(cadTable, 1, 6, 1, 8));
            cadTable.MergeCells(CADb.CellRange.Create(cadTable, 1, 1, 2, 1));
            cadTable.MergeCells(CADb.CellRange.Create(cadTable, 1, 2, 2, 2));
            cadTable.Cells[0, 0].TextString = IXDELOR.Properties.Res_Strings.loc_mark;
            cadTable.Cells[0, 1].TextString = IXDELOR.Properties.Res_Strings.loc_root;
            cadTable.Cells[1, 1].TextString = IXDELOR.Properties.Res_Strings.loc_start;
            cadTable.Cells[1, 2].TextString = IXDELOR.Properties.Res_Strings.loc_end;
            cadTable.Cells[0, 3].TextString = IXDELOR.Properties.Res_Strings.loc_cabel;
            cadTable.Cells[1, 3].TextString = IXDELOR.Properties.Res_Strings.loc_byProject;
            cadTable.Cells[1, 6].TextString = IXDELOR.Properties.Res_Strings.loc_byFact;
            // Row 2 repeats the same three sub-headings under both row-1 groups (columns 3–5 and
            // 6–8).
            cadTable.Cells[2, 3].TextString = IXDELOR.Properties.Res_Strings.loc_;
            cadTable.Cells[2, 4].TextString = IXDELOR.Properties.Res_Strings.loc_qty;
            cadTable.Cells[2, 5].TextString = IXDELOR.Properties.Res_Strings.loc_length + ", " +
                                              IXDELOR.Properties.Res_Strings.units_meter;
            cadTable.Cells[2, 6].TextString = IXDELOR.Properties.Res_Strings.loc_;
            cadTable.Cells[2, 7].TextString = IXDELOR.Properties.Res_Strings.loc_qty;
            cadTable.Cells[2, 8].TextString = IXDELOR.Properties.Res_Strings.loc_length + ", " +
                                              IXDELOR.Properties.Res_Strings.units_meter;

            cadTable.Rows[0].Style = "_HEADER";
            cadTable.Rows[1].Style = "_HEADER";
            cadTable.Rows[2].Style = "_HEADER";
            cadTable.Rows[3].Style = "_DATA";

            cadTable.Rows[2].Borders.Bottom.LineWeight = CADb.LineWeight.LineWeight050;
            cadTable.Rows[cadTable.Rows.Count() - 1].Borders.Bottom.LineWeight = CADb.LineWeight.LineWeight050;

            // Left-aligns every data column except the last, starting below the three header rows.
            for (var r = 3; r < cadTable.Rows.Count; r++)
            {
                for (var c = 0; c < cadTable.Columns.Count - 1; c++)
                {
                    cadTable.Cells[r, c].Alignment = CADb.CellAlignment.MiddleLeft;
                }
            }

            DrawTable(cadTable);
            Thread.CurrentThread.CurrentUICulture = ci;
        }

        /// <summary>
        /// Trench table: one row per DataTable row and a sum row. Two header rows are added on top,
        /// the second holding column names from column 2 on. Columns 2 onward are read with
        /// Field&lt;double?&gt;, so they must be double-typed.
        /// </summary>
        public static void DrawListOfTrenches(DataTable dataTable)
        {
            var ci = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = DAL.preferences.Culture;

            var curedb = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            var tableStyleId = CreateMyTableStyle();

            var cadTable = new CADb.Table();

            if (tableStyleId == CADb.ObjectId.Null)
                cadTable.TableStyle = curedb.Tablestyle;
            else
                cadTable.TableStyle = tableStyleId;

            // One 8-high row per DataTable row. The table's original row ends up last and is
            // deleted below, so table rows match DataTable rows one to one.
            cadTable.InsertRows(0, 8, dataTable.Rows.Count);

            // Column widths are 10 for column 0, 60 for column 1 and 15 for all others.
            for (var i = 0; i < dataTable.Columns.Count; i++)
            {
                double width;
                if (i == 0)
                    width = 10;
                else if (i == 1)
                    width = 60;
                else
                    width = 15;

                cadTable.InsertColumns(i, width, 1);
            }

            cadTable.DeleteColumns(cadTable.Columns.Count() - 1, 1);
            cadTable.DeleteRows(cadTable.Rows.Count() - 1, 1);

            for (var r = 0; r < cadTable.Rows.Count; r++)
            {
                for (var c = 0; c < cadTable.Columns.Count; c++)
                {
                    string cellTxt;
                    // Doubles are formatted with the preference culture. Any other value uses
                    // ToString, so a DBNull cell becomes an empty string.
                    var datum = dataTable.Rows[r].ItemArray[c];
                    if (datum is double)
                    {
                        cellTxt = ((double)datum).ToString(DAL.preferences.Culture);
                    }
                    else
                    {
                        cellTxt = datum.ToString();
                    }

                    cadTable.Cells[r, c].TextString = cellTxt;
                }
            }

            // Appends the sum row, with its label in column 1.
            cadTable.InsertRows(cadTable.Rows.Count(), 8, 1);
            cadTable.Cells[cadTable.Rows.Count() - 1, 1].TextString = IXDELOR.Properties.Res_Strings.tr_sum_by_type;
            for (var c = 2; c < dataTable.Columns.Count; c++)
            {
                var sumCab = 0.0;
                // Rows with a null value in column c are skipped. For values 12.5, null and 3, the
                // sum is 15.5.
                foreach (var dataRow in dataTable.Rows.Cast<DataRow>().Where(row => row.Field<double?>(c).HasValue))
                {
                    sumCab += dataRow.Field<double>(c);
                }

                cadTable.Cells[cadTable.Rows.Count() - 1, c].TextString = sumCab.ToString(DAL.preferences.Culture);
            }

            // Two header rows are inserted after the data and sums are written, so the data row
            // indices used above stay valid. Afterwards the data starts at row 2.
            cadTable.InsertRows(0, 8, 2);
            // Columns 0 and 1 each span both header rows. Row 0 spans columns 2 to the last column
            // under one type heading.
            cadTable.MergeCells(CADb.CellRange.Create(cadTable, 0, 0, 1, 0));
            cadTable.MergeCells(CADb.CellRange.Create(cadTable, 0, 1, 1, 1));
            cadTable.MergeCells(CADb.CellRange.Create(cadTable, 0, 2, 0, cadTable.Columns.Count - 1));

            cadTable.Cells[0, 0].TextString = IXDELOR.Properties.Res_Strings.sp_position;
            cadTable.Cells[0, 1].TextString = IXDELOR.Properties.Res_Strings.tr_segment_num;
            cadTable.Cells[0, 2].TextString = IXDELOR.Properties.Res_Strings.tr_type;
            // Row 1 labels each numeric column with its DataTable column name.
            for (var i = 2; i < cadTable.Columns.Count; i++)
            {
                cadTable.Cells[1, i].TextString = dataTable.Columns[i].ColumnName;
            }

            cadTable.Rows[0].Style = "_HEADER";
            cadTable.Rows[1].Style = "_HEADER";
            cadTable.Rows[2].Style = "_DATA";

            // Heavy lines separate the header block and frame the sum row, which is the table's
            // last row.
            cadTable.Rows[1].Borders.Bottom.LineWeight = CADb.LineWeight.LineWeight050;
            cadTable.Rows.Last().Borders.Top.LineWeight = CADb.LineWeight.LineWeight050;
            cadTable.Rows.Last().Borders.Bottom.LineWeight = CADb.LineWeight.LineWeight050;

            for (var r = 2; r < cadTable.Rows.Count; r++)
            {
                cadTable.Cells[r, 1].Alignment = CADb.CellAlignment.MiddleLeft;
            }

            DrawTable(cadTable);
            Thread.CurrentThread.CurrentUICulture = ci;
        }

        /// <summary>
        /// Work-scope table: four data columns under a single 15-high header row. colWidth has four
        /// entries, so the DataTable is expected to have four columns.
        /// </summary>
        public static void DrawWorkScopeTable(DataTable dataTable)
        {
            var ci = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = DAL.preferences.Culture;

            var cadTable = CreateCadTableFromData(dataTable, false, false);

            int[] colWidth = new[] { 15, 60, 10, 20 };

            for (var i = 0; i < cadTable.Columns.Count; i++)
            {
                cadTable.Columns[i].Width = colWidth[i];
            }

            // Adds the header row on top, which shifts the data down to row 1.
            cadTable.InsertRows(0, 8, 1);
            cadTable.Cells[0, 0].TextString = IXDELOR.Properties.Res_Strings.sp_position;
            cadTable.Cells[0, 1].TextString = IXDELOR.Properties.Res_Strings.sp_works;
            cadTable.Cells[0, 2].TextString = IXDELOR.Properties.Res_Strings.sp_unit2;
            cadTable.Cells[0, 3].TextString = IXDELOR.Properties.Res_Strings.sp_quantity2;

            cadTable.Rows[0].Style = "_HEADER";
            cadTable.Rows[1].Style = "_DATA";

            cadTable.Rows[0].Height = 15;

            for (var r = 1; r < cadTable.Rows.Count; r++)
            {
                cadTable.Cells[r, 1].Alignment = CADb.CellAlignment.MiddleLeft;
            }

            DrawTable(cadTable);
            Thread.CurrentThread.CurrentUICulture = ci;
        }

        /// <summary>
        /// Creates a table from a DataTable with width-20 columns and 8-high rows, filling every
        /// cell with the value's ToString. The caption row is inserted before the title row, so
        /// with both flags the title is at row 0, the captions at row 1 and the data from row 2.
        /// </summary>
        static CADb.Table CreateCadTableFromData(DataTable dataTable, bool writeHeaders, bool writeTitle)
        {
            var curedb = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            var tableStyleId = CreateMyTableStyle();
            var cadTable = new CADb.Table();

            if (tableStyleId == CADb.ObjectId.Null)
                cadTable.TableStyle = curedb.Tablestyle;
            else
                cadTable.TableStyle = tableStyleId;

            // The table's original row and column end up after the inserted ones and are deleted
            // next, so cell [r, c] maps to DataTable row r, column c.
            cadTable.InsertRows(0, 8, dataTable.Rows.Count);

            cadTable.InsertColumns(0, 20, dataTable.Columns.Count);

            cadTable.DeleteColumns(cadTable.Columns.Count() - 1, 1);
            cadTable.DeleteRows(cadTable.Rows.Count() - 1, 1);

            for (var r = 0; r < dataTable.Rows.Count; r++)
            {
                for (var c = 0; c < dataTable.Columns.Count; c++)
                {
                    cadTable.Cells[r, c].TextString = dataTable.Rows[r].ItemArray[c].ToString();
                }
            }

            if (writeHeaders)
            {
                cadTable.InsertRows(0, 8, 1);

                for (var c = 0; c < dataTable.Columns.Count; c++)
                {
                    cadTable.Cells[0, c].TextString = dataTable.Columns[c].Caption;
                }
            }

            if (writeTitle)
            {
                // A 10-high row merged across all columns, holding the DataTable's TableName.
                cadTable.InsertRows(0, 10, 1);
                cadTable.MergeCells(CADb.CellRange.Create(cadTable, 0, 0, 0, cadTable.Columns.Count() - 1));
                cadTable.Cells[0, 0].TextString = dataTable.TableName;
            }

            return cadTable;
        }

        /// <summary>
        /// Asks the user for an insertion point while previewing the table at the cursor. If the
        /// pick succeeds, the table is appended to the current space in a transaction. Errors are
        /// shown in an alert dialog and not rethrown.
        /// </summary>
        static void DrawTable(CADb.Table cadTable)
        {
            var curDocument = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            var curedb = curDocument.Database;
            var acEd1 = curDocument.Editor;

            // Publishes the table to MyInputMonitor for the preview.
            tempCadTable = cadTable;

            try
            {
                // The returned id is not used here; the call only makes sure the style exists in
                // the drawing.
                CreateMyTableStyle();
                // Hooked before GetPoint, so the preview follows the cursor for as long as the
                // prompt waits.
                acEd1.PointMonitor += MyInputMonitor;

                var ppr = acEd1.GetPoint(System.Environment.NewLine +
                    IXDELOR.Properties.Res_Strings.ed_ChooseInsertPoint);

                // If the user cancels, the table is never added to the database; finally still
                // unhooks the monitor and releases the table.
                if (ppr.Status != CADe.PromptStatus.OK) return;

                // The document is locked and a transaction is opened before the database is
                // written.
                using (curDocument.LockDocument())
                {
                    using (
                        var trans = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.
                                         Database.TransactionManager.StartTransaction())
                    {
                        // The table is positioned at the picked point and laid out before it is
                        // appended to the current space.
                        cadTable.Position = ppr.Value;
                        cadTable.GenerateLayout();

                        ((CADb.BlockTableRecord)trans.GetObject(curedb.CurrentSpaceId, CADb.OpenMode.ForWrite)).AppendEntity(cadTable);

                        // Registers the new entity with the transaction. Commit makes the append
                        // permanent; leaving the using block without Commit would abort it.
                        trans.AddNewlyCreatedDBObject(cadTable, true);
                        trans.Commit();
                    }
                }

            }
            catch (System.Exception ex)
            {
                // Any exception, including ones from style creation or the transaction, ends up
                // here as a message box.
                Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog(ex.Message);
            }
            finally
            {
                // Unhooking the monitor and clearing tempCadTable happen on every path, including
                // a cancelled prompt and an exception.
                acEd1.PointMonitor -= MyInputMonitor;
                tempCadTable = null;
                // A table that was never added to the drawing is released here.
                if (cadTable.ObjectId.IsNull) cadTable.Dispose();
            }
        }

        /// <summary>
        /// Point-monitor handler: on each cursor move during the prompt, moves the shared table to
        /// the raw cursor point and draws it as transient geometry. It does nothing when there is
        /// no context or no table is being placed.
        /// </summary>
        public static void MyInputMonitor(object sender, CADe.PointMonitorEventArgs e)
        {
            var ctx = e.Context;
            if (ctx == null) return;

            if (tempCadTable == null) return;

            tempCadTable.Position = ctx.RawPoint;
            ctx.DrawContext.Geometry.Draw(tempCadTable);
        }

        /// <summary>
        /// Returns the id of the "IXDELOR_Specification" table style, creating it on first use, so
        /// later calls reuse the same style instead of adding another.
        /// </summary>
        private static CADb.ObjectId CreateMyTableStyle()
        {
            // Opens the table-style dictionary, then returns the existing entry or builds and
            // posts a new style.
            var curDocument = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            var curedb = curDocument.Database;
            CADb.ObjectId tableStyleId = CADb.ObjectId.Null;

            using (curDocument.LockDocument())
            {
                using (
                    var trans = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.
                                     Database.TransactionManager.StartTransaction())
                {
                    var dict = (CADb.DBDictionary)trans.GetObject(curedb.TableStyleDictionaryId, CADb.OpenMode.ForRead);
                    // The style is looked up by name, so a style of that name already in the
                    // drawing is reused as it stands.
                    if (dict.Contains("IXDELOR_Specification"))
                    {
                        tableStyleId = dict.GetAt("IXDELOR_Specification");
                    }
                    else
                    {
                        var tableStyleRecord = new CADb.TableStyle();

                        // Cell margins of 2 at top and bottom and 1 at left and right, set for the
                        // _DATA cell style only.
                        tableStyleRecord.SetMargin(CADb.CellMargins.Top, 2, "_DATA");
                        tableStyleRecord.SetMargin(CADb.CellMargins.Bottom, 2, "_DATA");
                        tableStyleRecord.SetMargin(CADb.CellMargins.Left, 1, "_DATA");
                        tableStyleRecord.SetMargin(CADb.CellMargins.Right, 1, "_DATA");

                        // The last argument is a bit mask of row types, using the platform's
                        // RowType values (data 1, title 2, header 4). So 2 + 4 covers title and
                        // header rows, 1 covers data rows, and 1 + 2 + 4 covers all three. Heavy
                        // lines go around title and header rows, with thin horizontal and heavy
                        // vertical lines in data rows.
                        tableStyleRecord.SetGridLineWeight(CADb.LineWeight.LineWeight050, (int)CADb.GridLineType.AllGridLines,
                           2 + 4);
                        tableStyleRecord.SetGridLineWeight(CADb.LineWeight.LineWeight015, (int)CADb.GridLineType.HorizontalBottom,
                            1);
                        tableStyleRecord.SetGridLineWeight(CADb.LineWeight.LineWeight050,
                            (int)CADb.GridLineType.VerticalGridLines, 1);
                        // Text height 2.5 and middle-center alignment apply to all row types.
                        // Individual cells are set to MiddleLeft later in the Draw methods.
                        tableStyleRecord.SetTextHeight(2.5, 1 + 2 + 4);

                        tableStyleRecord.SetAlignment(CADb.CellAlignment.MiddleCenter, 1 + 2 + 4);

                        // PostTableStyleToDatabase adds the style to the dictionary under the
                        // given name. The new object is then registered with the transaction so
                        // the commit keeps it.
                        tableStyleId = tableStyleRecord.PostTableStyleToDatabase(curedb, "IXDELOR_Specification");
                        trans.AddNewlyCreatedDBObject(tableStyleRecord, true);
                    }

                    // Committed on both paths; on the lookup path nothing has changed.
                    trans.Commit();
                }
            }
            return tableStyleId;
        }
        /// <summary>
        /// Returns the typeface name of the font used by the drawing's current text style.
        /// </summary>
        private static string GetCurrentFont()
        {
            var fontType = string.Empty;
            var curDocument = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            var curedb = curDocument.Database;
            using (var trans = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.
                                    Database.TransactionManager.StartTransaction())
            {
                // Opened read-only. The transaction is disposed without Commit because nothing is
                // modified.
                var ts = (CADb.TextStyleTableRecord)trans.GetObject(curedb.Textstyle, CADb.OpenMode.ForRead);
                fontType = ts.Font.TypeFace.ToString();
            }
            return fontType;
        }
    }
}
