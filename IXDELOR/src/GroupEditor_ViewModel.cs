/*
 * Shows a set of drawing blocks as one editable grid of parts and writes the edits back into the
 * blocks. The grid has one row per part and one column per block, and each cell holds that block's
 * quantity of the part. The constructor collects the distinct block types as on/off filters and
 * then builds the table. CreateTableOfdwgobjects can be called again later to rebuild the table
 * from the blocks. The commands add, replace or delete rows and recompute totals. Save walks each
 * row's DataRow state to update every shown block's parts, then accepts the changes, and
 * MyTryParse is the number parser that totals, merging and saving all share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.LayerManager;
using System.Windows.Forms;
using System.Data;

namespace IXDELOR
{
    public class GroupEditor_ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field that the commands read directly. Assigning through DataTbl also raises the
        /// notification, so a bound grid picks up a rebuilt table.
        /// </summary>
        DataTable dataTbl;
        public List<BlockObject> BlockObjects { get; set; }
        public DataTable DataTbl { get { return dataTbl; } set { dataTbl = value; OnPropertyChanged("DataTbl"); } }
        public ObservableCollection<TypeOfObject_ViewModel> Types { get; set; }
        DataRowView selectedRow;
        /// <summary>
        /// Setting this raises the notification, and OnPropertyChanged then also recalculates
        /// totals whenever the table holds pending edits.
        /// </summary>
        public DataRowView SelectedRow { get { return selectedRow; } set { selectedRow = value; OnPropertyChanged("SelectedRow"); } }
        /// <summary>
        /// Captured once at construction and used to format numbers written into cells, while
        /// MyTryParse reads the preferences culture on each call.
        /// </summary>
        System.Globalization.CultureInfo culture = DAL.preferences.Culture;

        public GroupEditor_ViewModel(List<BlockObject> blockObjects)
        {
            BlockObjects = blockObjects;
            Types = new ObservableCollection<TypeOfObject_ViewModel>();

            // Types are distinct by LocalizedName and all start switched on, so the first table
            // shows every block. For example, three blocks of two types give two entries.
            foreach (var blObj in blockObjects)
            {
                if (!Types.Where(n => n.LocalizedName == blObj.ObjectType.LocalizedName).Any())
                {
                    Types.Add(new TypeOfObject_ViewModel(blObj.ObjectType.LocalizedName, true));
                }
            }
            DataTbl = CreateTableOfdwgobjects();
        }

        RelayCommand deletePart;
        public RelayCommand DeletePart
        {
            get
            {
                return deletePart ??
                  (deletePart = new RelayCommand(obj =>
                  {
                      // The numbers row has an item_name of two spaces, which trims to empty, so
                      // it can never be deleted. A row loaded from the drawing is only marked
                      // Deleted and keeps its original item_name until AcceptChanges, which lets
                      // Save remove that part from the blocks. A row added since then is removed
                      // outright.
                      if (SelectedRow.Row.Field<string>("item_name").Trim() != string.Empty)
                          SelectedRow.Delete();
                  }));
            }
        }

        RelayCommand replacePart;
        public RelayCommand ReplacePart
        {
            get
            {
                return replacePart ??
                  (replacePart = new RelayCommand(obj =>
                  {
                      // The numbers row is not a part and cannot be replaced.
                      if (SelectedRow.Row.Field<string>("item_name").Trim() == string.Empty)
                          return;

                      // Collects the names of the live rows for the dialog. Deleted rows are
                      // skipped first because reading a field of a Deleted row throws.
                      var usedParts = new ObservableCollection<Part>();
                      foreach (System.Data.DataRow _row in dataTbl.Rows)
                      {
                          if (_row.RowState == DataRowState.Deleted) continue;
                          if (_row.RowState == DataRowState.Detached) continue;

                          var item = new Part(_row.Field<string>("item_name"), 1, true);
                          usedParts.Add(item);
                      }
                      Form1_Elements form1 = new Form1_Elements(Form1_Elements.filterMode.groupEditor_Replace, usedParts);
                      Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(form1);

                      // Plain replace: the selected row is relabelled as the chosen part and its
                      // quantities are kept. The row becomes Modified, so Save finds the old part
                      // by the original item_name and puts a part with the new name in its place.
                      if (form1.DialogResult == System.Windows.Forms.DialogResult.OK
                          && form1.replacingOK == false)
                      {
                          var item = new Part(form1.selectedItemName, 1, true);
                          var currentRow = SelectedRow.Row;

                          currentRow.SetField<string>("heading", item.TargetHeaderName);
                          currentRow.SetField<string>("longName", item.LongName);
                          currentRow.SetField<string>("item_name", item.ID_element);
                          currentRow.SetField<string>("unit", item.Unit);
                          currentRow.SetField<string>("weight", item.WeightToString);
                      }
                      else if (form1.DialogResult == System.Windows.Forms.DialogResult.OK
                          && form1.replacingOK == true)
                      {
                          //найти ID в elements и заменить им потраченное кол-во
                          DataRow row_new = dataTbl.AsEnumerable().Where(n => n.RowState != DataRowState.Deleted)
                                                        .Where(n => n.RowState != DataRowState.Detached)
                                                        .Where(n => n.Field<string>("item_name") == form1.selectedItemName).First();

                          // Merge case: the chosen part already has a live row, and First throws
                          // if none matches. Each block cell of the selected row is added into
                          // that row.
                          for (int i = 3; i < dataTbl.Columns.Count - 3; i++) //нулевая колонка - это обязательная heading, 1 - longName, 2 - item_name. последний три - не номера дом.объектов, а unit, weight и total
                          {
                              DataColumn clmn = dataTbl.Columns[i];
                              string val_new = row_new.Field<string>(clmn.ColumnName);
                              string val_old = SelectedRow.Row.Field<string>(clmn.ColumnName);
                              // Example: old "2" and target "1.5" give "3.5". A null target
                              // becomes "2", and a target that does not parse is overwritten with
                              // "2". An old value that does not parse leaves the target cell as it
                              // was.
                              if (val_old == null || !MyTryParse(val_old, out double val_old_double))
                                  continue;

                              if (val_new == null)
                              {
                                  row_new.SetField<string>(clmn.ColumnName, val_old);
                                  continue;
                              }

                              if (MyTryParse(val_new, out double val_new_double))//если не null, то попробовать преобразовать в число
                                  row_new.SetField<string>(clmn.ColumnName, (val_new_double + val_old_double).ToString());
                              else
                              {
                                  row_new.SetField<string>(clmn.ColumnName, val_old);
                              }
                          }
                          // Deleting the source row leaves its quantities only in the target row.
                          // Summarize then recomputes the totals of every live row.
                          SelectedRow.Delete();
                          Summarize();
                      }
                  }));
            }
        }

        RelayCommand addPart;
        public RelayCommand AddPart
        {
            get
            {
                return addPart ??
                  (addPart = new RelayCommand(obj =>
                  {
                      // Same list of used part names as in ReplacePart, so the dialog knows which
                      // parts the table already holds.
                      var usedParts = new ObservableCollection<Part>();
                      foreach (System.Data.DataRow _row in dataTbl.Rows)
                      {
                          if (_row.RowState == DataRowState.Deleted) continue;
                          if (_row.RowState == DataRowState.Detached) continue;

                          var item = new Part(_row.Field<string>("item_name"), 1, true);
                          usedParts.Add(item);
                      }
                      Form1_Elements form1 = new Form1_Elements(Form1_Elements.filterMode.groupEditor_Add, usedParts);
                      // Only an OK result adds a row. On any other result the table is left
                      // unchanged.
                      if (Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(form1) == System.Windows.Forms.DialogResult.OK)
                      {
                          var item = new Part(form1.selectedItemName, 1, true);
                          // The new row is in the Added state, so Save adds the part to every
                          // block whose cell holds a non-zero number.
                          var newRow = DataTbl.NewRow();
                          newRow.SetField<string>("heading", item.TargetHeaderName);
                          newRow.SetField<string>("longName", item.LongName);
                          newRow.SetField<string>("item_name", item.ID_element);
                          newRow.SetField<string>("unit", item.Unit);
                          newRow.SetField<string>("weight", item.WeightToString);

                          // With a quantity of zero or less, the object cells stay null.
                          // Written as a double, like the table's other cells: "2.50" becomes
                          // "2.5" and 10 stays "10".
                          decimal val = form1.quantity;
                          if (val > 0)
                          {
                              foreach (DataColumn clmn in DataTbl.Columns)
                              {
                                  // Skips the fixed columns, so only the block columns get the
                                  // quantity. Example: with four block columns and a quantity of
                                  // 3, each cell gets "3" and Summarize sets the total to 12.
                                  if (clmn.ColumnName == "heading" | clmn.ColumnName == "longName" | clmn.ColumnName == "item_name"
                                      | clmn.ColumnName == "unit" | clmn.ColumnName == "weight" | clmn.ColumnName == "total") continue;
                                  newRow.SetField<string>(clmn.ColumnName, ((double)val).ToString(culture));
                              }
                          }

                          DataTbl.Rows.Add(newRow);
                          Summarize();
                      }
                  }));
            }
        }

        RelayCommand exportToDWG;
        public RelayCommand ExportToDWG
        {
            get
            {
                return exportToDWG ??
                  (exportToDWG = new RelayCommand(obj =>
                  {
                      // Passes the table as it stands, including unsaved edits and rows marked
                      // Deleted.
                      ExportToAutoCAD.DrawSupportsSpecification(dataTbl);
                  }));
            }
        }

        RelayCommand save;
        public RelayCommand Save
        {
            get
            {
                return save ??
                  (save = new RelayCommand(obj =>
                  {
                      // Every edited cell is checked before any block is saved, so a bad cell
                      // leaves all blocks as they were and the corrected edits are applied once.
                      foreach (DataRow row in dataTbl.Rows)
                      {
                          // Only Added or Modified rows with a part name are checked, so the cells
                          // of the numbers row may hold any text. The state test comes first, so
                          // no field of a Deleted row is read.
                          if ((row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                              && !string.IsNullOrWhiteSpace(row.Field<string>("item_name"))
                              && dataTbl.Columns.Cast<System.Data.DataColumn>().Any(c => c.ColumnName.StartsWith("pref") && !MyTryParse(row.Field<string>(c), out _)))
                          {
                              System.Windows.MessageBox.Show(IXDELOR.Properties.Res_Strings.mess_InvalidDataInput, IXDELOR.Properties.Res_Strings.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                              return;
                          }
                      }

                      foreach (System.Data.DataColumn col in dataTbl.Columns)
                      {
                          if (col.ColumnName == "heading" ||
                              col.ColumnName == "longName" ||
                              col.ColumnName == "item_name" ||
                              col.ColumnName == "unit" ||
                              col.ColumnName == "weight" ||
                              col.ColumnName == "total")
                              continue;

                          // Block columns are named "pref" plus the block's ObjId. Removing the
                          // first four characters gives the id to match, and First needs that
                          // block to still be in BlockObjects.
                          BlockObject item = BlockObjects.Where(n => n.ObjId.ToString() == col.ColumnName.Remove(0, 4)).First();

                          foreach (DataRow row in dataTbl.Rows)
                          {
                              // The state is tested before item_name is read, because reading the
                              // current value of a Deleted row throws. A live row with a blank
                              // item_name is the numbers row, so editing its cell changes the
                              // block's Number.
                              if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached
                                  && string.IsNullOrWhiteSpace(row.Field<string>("item_name")))
                              {
                                  item.Number = row.Field<string>(col.ColumnName);
                                  continue;
                              }

                              switch (row.RowState)
                              {
                                  case DataRowState.Deleted:
                                      {
                                          // Only the Original version of a Deleted row can be
                                          // read. Only the first part with that id is removed from
                                          // the block.
                                          string id = row.Field<string>("item_name", DataRowVersion.Original);

                                          if (!item.Parts.Where(n => n.ID_element == id).Any())
                                              continue;

                                          var p_old = item.Parts.Where(n => n.ID_element == id).First();
                                          item.Parts.Remove(p_old);

                                          continue;
                                      }
                                  case DataRowState.Modified:
                                      {
                                          string val_new = row.Field<string>(col.ColumnName);
                                          // The id comes from the Original version, so a row
                                          // relabelled by ReplacePart still finds the old part,
                                          // while the new Part takes the current item_name.
                                          string id = row.Field<string>("item_name", DataRowVersion.Original);

                                          if (!MyTryParse(val_new, out double val_new_double))
                                          {
                                              System.Windows.MessageBox.Show(IXDELOR.Properties.Res_Strings.mess_InvalidDataInput, IXDELOR.Properties.Res_Strings.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                                              // Stops the whole save on the first bad cell. The
                                              // check above has already refused any such cell
                                              // before a block was saved.
                                              return;
                                          }

                                          // A blank cell parses as 0, so both "" and "0" remove
                                          // the part from this block.
                                          if (string.IsNullOrWhiteSpace(val_new) || val_new_double == 0)
                                          {
                                              if (!item.Parts.Where(n => n.ID_element == id).Any())
                                                  continue;

                                              var p_previous = item.Parts.Where(n => n.ID_element == id).First();
                                              item.Parts.Remove(p_previous);
                                              continue;
                                          }

                                          if (item.Parts.Where(n => n.ID_element == id).Any())
                                          {
                                              var p_previous = item.Parts.Where(n => n.ID_element == id).First();
                                              // The replacement keeps the previous part's
                                              // UseInTheBOM flag and Comment, and changes only the
                                              // name and quantity.
                                              var p_new = new Part(row.Field<string>("item_name"), val_new_double, p_previous.UseInTheBOM, p_previous.Comment);

                                              item.Parts.Remove(p_previous);
                                              item.Parts.Add(p_new);
                                              continue;
                                          }
                                          else //если в блоке не было такого
                                          {
                                              // The block had no part with this id, so the part is
                                              // added as shown in the bill of materials, with an
                                              // empty comment.
                                              item.Parts.Add(new Part(row.Field<string>("item_name"), val_new_double, true, string.Empty));
                                          }
                                          continue;
                                      }
                                  case DataRowState.Added:
                                      {
                                          string val_new = row.Field<string>(col.ColumnName);
                                          if (!MyTryParse(val_new, out double val_new_double))
                                          {
                                              System.Windows.MessageBox.Show(IXDELOR.Properties.Res_Strings.mess_InvalidDataInput, IXDELOR.Properties.Res_Strings.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                                              return;
                                          }
                                          // Cells left blank or zero add nothing, so a part added
                                          // with a quantity of zero reaches no block.
                                          if (!string.IsNullOrWhiteSpace(val_new) && val_new_double != 0)
                                          {
                                              item.Parts.Add(new Part(row.Field<string>("item_name"), val_new_double, true, string.Empty));
                                          }

                                          continue;
                                      }
                                  // Unchanged rows leave the block's parts as they are.
                                  default:
                                      continue;
                              }
                          }

                          
                          // Each block is written to the drawing once, after every row has been
                          // applied to its column.
                          item.SaveToDWG();
                      }

                      // AcceptChanges drops the Deleted rows and makes every other row Unchanged
                      // with its current values as the originals. Without it, a second Save would
                      // apply the same deletions and replacements again.
                      dataTbl.AcceptChanges();
                      System.Windows.MessageBox.Show(IXDELOR.Properties.Res_Strings.changesSaved, IXDELOR.Properties.Res_Strings.Information, MessageBoxButton.OK, MessageBoxImage.Information);
                  }));
            }
        }

        /// <summary>
        /// Builds the grid from BlockObjects. The final column order is heading, longName,
        /// item_name, the block columns, unit, total, weight. The loops from 3 to Count-3 in
        /// ReplacePart and Summarize rely on this order.
        /// </summary>
        public DataTable CreateTableOfdwgobjects() // Необходимо для построения таблицы спецификации.
        {
            var myTable = new DataTable("MyTable");

            var column_0 = new DataColumn("heading", Type.GetType("System.String"));
            var column_1 = new DataColumn("longName", Type.GetType("System.String"));
            var column_2 = new DataColumn("item_name", Type.GetType("System.String"));
            var column_3 = new DataColumn("unit", Type.GetType("System.String"));
            var column_4 = new DataColumn("weight", Type.GetType("System.String"));

            column_1.Caption = "";
            column_2.Caption = "";
            column_3.Caption = Properties.Res_Strings.sp_unit;
            column_4.Caption = Properties.Res_Strings.sp_weight;

            myTable.Columns.Add(column_0);
            myTable.Columns.Add(column_1);
            myTable.Columns.Add(column_2);
            myTable.Columns.Add(column_3);
            myTable.Columns.Add(column_4);

            // Row 0 holds each block's Number in that block's column. Its item_name of two spaces
            // is what the commands and Save use to recognise it.
            DataRow row = myTable.NewRow();
            row.SetField<string>(column_0.ColumnName, "numbers");
            row.SetField<string>(column_1.ColumnName, "  " + Properties.Res_Strings.upsp_poleNumber);
            row.SetField<string>(column_2.ColumnName, "  ");
            myTable.Rows.Add(row);

            // The key is heading plus item_name, so a part that appears in several blocks shares
            // one row, with one cell per block.
            myTable.PrimaryKey = new DataColumn[] { myTable.Columns[column_0.ColumnName], myTable.Columns[column_2.ColumnName] };

            // Blocks sorted naturally by Number give the column order. Blocks whose type is
            // switched off get no column, so Save leaves them untouched.
            foreach (var dwgObject in BlockObjects.OrderBy(n => n.Number, new NaturalComparator()))
            {
                if (Types.Where(n => n.LocalizedName == dwgObject.ObjectType.LocalizedName)
                    .Any())
                    if (!Types.First(n => n.LocalizedName == dwgObject.ObjectType.LocalizedName).IsOn)
                        continue;

                var col = new System.Data.DataColumn("pref" + dwgObject.ObjId.ToString(), Type.GetType("System.String"));
                col.Caption = dwgObject.Name;
                myTable.Columns.Add(col);
                myTable.Rows[0].SetField<string>(col.ColumnName, dwgObject.Number);

                // LINQ OrderBy is stable, so the second OrderBy sorts by TargetHeaderOrder and
                // keeps the ID_element order among ties.
                foreach (Part part in dwgObject.Parts.OrderBy(n => n.ID_element).OrderBy(n => n.TargetHeaderOrder))
                {
                    // Parts excluded from the bill of materials get no row and no cell.
                    if (!part.UseInTheBOM)
                        continue;

                    object[] primaryKey = new object[] { part.TargetHeaderName, part.ID_element };

                    if (myTable.Rows.Contains(primaryKey))
                    {
                        var row_exist = myTable.Rows.Find(primaryKey);
                        double val = Convert.ToDouble(row_exist.Field<string>(col.ColumnName), culture) + part.Quantity; //точное значение
                        row_exist.SetField<string>(col.ColumnName, val.ToString(culture));
                    }
                    else
                    {
                        var row_new = myTable.NewRow();
                        row_new.SetField<string>(column_0.ColumnName, part.TargetHeaderName);
                        row_new.SetField<string>(column_1.ColumnName, part.LongName);
                        row_new.SetField<string>(column_2.ColumnName, part.ID_element);
                        row_new.SetField<string>(column_3.ColumnName, part.Unit);
                        row_new.SetField<string>(column_4.ColumnName, part.WeightToString);
                        row_new.SetField<string>(col.ColumnName, part.QuantityToString);
                        myTable.Rows.Add(row_new);
                    }
                }
            }

            var column_last = new DataColumn("total", Type.GetType("System.String"));
            column_last.Caption = IXDELOR.Properties.Res_Strings.upsp_sum;
            myTable.Columns.Add(column_last);

            // Starts at 1 to skip the numbers row. At this point unit and weight are still columns
            // 3 and 4, so j from 5 covers the block columns and the still empty total column,
            // which is skipped as DBNull.
            for (int i = 1; i < myTable.Rows.Count; i++)
            {
                double total = 0;
                var row_sum = myTable.Rows[i];
                for (int j = 5; j < myTable.Columns.Count; j++)
                {
                    DataColumn col = myTable.Columns[j];
                    if (myTable.Rows[i].ItemArray[col.Ordinal] is DBNull)
                        continue;
                    string val = row_sum.Field<string>(col.ColumnName);
                    if (MyTryParse(val, out double parsedValue))
                        total += parsedValue;
                }
                // Example: 2.0001 becomes 2000.1 after multiplying, the ceiling gives 2001, and
                // the result is 2.001, so any excess beyond three decimals rounds up.
                row_sum.SetField<string>(column_last.ColumnName, (Math.Ceiling(Math.Round(total, 7) * 1000) / 1000).ToString(culture)); //этот трюк с округлением до 3х знаков нужен
                                                                                          //чтобы избавиться от ошибки округления чисел типа double, имеющих бесконечное кол-во знаков после запятой).
            }

            // Moves unit to just before total and then weight to the very end, which leaves the
            // order unit, total, weight.
            column_3.SetOrdinal(myTable.Columns.Count - 2);   //сдвинуть эти столбцы в самый конец
            column_4.SetOrdinal(myTable.Columns.Count - 1);

            // Marks every row Unchanged, so only the user's later edits show up in GetChanges and
            // in Save's row states.
            myTable.AcceptChanges();

            return myTable;
        }

        /// <summary>
        /// Recomputes the total of every live row from the block columns of the final layout.
        /// Deleted rows are skipped before any field is read, since reading a field of a Deleted
        /// row throws.
        /// </summary>
        void Summarize()
        {
            for (int i = 1; i < dataTbl.Rows.Count; i++)
            {
                double total = 0;
                var row = dataTbl.Rows[i];
                if (row.RowState == DataRowState.Deleted) continue;
                if (row.RowState == DataRowState.Detached) continue;
                for (int j = 3; j < dataTbl.Columns.Count - 3; j++) //нулевая, первая и вторая колонка - это обязательные heading, longName, item_name
                {
                    DataColumn col = dataTbl.Columns[j];
                    if (dataTbl.Rows[i].ItemArray[col.Ordinal] is DBNull)
                        continue;
                    string val = row.Field<string>(col.ColumnName);
                    if (MyTryParse(val, out double parsedValue))
                        total += parsedValue;
                }
                // Rounds up to three decimals in the same way as CreateTableOfdwgobjects.
                row.SetField<string>("total", (Math.Ceiling(Math.Round(total, 7) * 1000) / 1000).ToString(culture)); 
            }
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The event fires only when there are subscribers. A SelectedRow change with pending edits
        /// also recalculates totals, so cells edited in one row are summed once the user moves to
        /// another row.
        /// </summary>
        internal void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
                if (prop == "SelectedRow")
                    if (dataTbl.GetChanges() != null)
                        Summarize();
            };
        }

        #endregion

        /// <summary>
        /// A null or blank text counts as 0 and succeeds. With a "," culture, "2.5" becomes "2,5"
        /// and parses as 2.5, and "1.000" parses as 1. AllowDecimalPoint alone allows no sign,
        /// thousands separator or surrounding spaces, so "-1" and " 2" fail.
        /// </summary>
        private bool MyTryParse(string txt, out double number) //защита от пустых строк и от точки в качестве разделителя, когда требуется запятая
        {
            if (string.IsNullOrWhiteSpace(txt))
            {
                number = 0;
                return true;
            }

            string separator = DAL.preferences.Culture.NumberFormat.NumberDecimalSeparator;
            string separator_invalid = string.Empty;

            if (separator == ".")
                separator_invalid = ",";
            else if (separator == ",")
                separator_invalid = ".";

            if (double.TryParse(txt.Replace(separator_invalid, separator), System.Globalization.NumberStyles.AllowDecimalPoint, DAL.preferences.Culture, out number))
            {
                return true;
            }
            return false;
        }
    }
}
