/*
 * Registers the plugin's AutoCAD commands. Most of them switch the thread's UI culture to the
 * configured one, make sure a location is chosen (CheckPref) and the catalogue data is loaded
 * (LoadDataIfNeeded), work on the user's selection, and then restore the previous culture.
 * Selection commands take the pickfirst set or prompt with a DXF type filter, drop entities on
 * locked layers through FilterLockedObjects, and wrap the rest as BlockObject, Conductor or
 * Trench. They then either open a dialog or build a DataTable that ExportToAutoCAD draws as a
 * schedule. Static fields hold the palette set, its three controls, the crossing poles and the
 * saved culture, so this state is shared by all commands for the session.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using IXDELOR.Crossing;
using IXDELOR.Properties;
using System.Drawing;
using Autodesk.AutoCAD.GraphicsInterface;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Exception = System.Exception;
using Color = Autodesk.AutoCAD.Colors.Color;
using MessageBox = System.Windows.Forms.MessageBox;
using Polyline = Autodesk.AutoCAD.DatabaseServices.Polyline;
using DataTable = System.Data.DataTable;
using DataColumn = System.Data.DataColumn;
using DataRow = System.Data.DataRow;

namespace IXDELOR
{
    public partial class Commands
    {
        

        /// <summary>
        /// The palette set is created once by ESMT_SHOW_PALETTESET and after that is only shown or
        /// hidden. Its tabs are added in the order assemblies, cables, properties, so index 2 in
        /// Activate(2) is the properties tab.
        /// </summary>
        public static PaletteSet myPaletteSet;
        /// <summary>
        /// The three palette controls are created together with the palette set.
        /// ESMT_InsertEntityToDWG, ESMT_POLYLINE and ESMT_TRENCH read prepared objects from them
        /// and do nothing while they are null. LoadDataIfNeeded refills their trees after a forced
        /// update.
        /// </summary>
        public static Ctrl1_InsertBlockRef palette_InsBlock = null;
        public static Ctrl2_InsertPline palette_InsPline = null;
        public static Palette_properties palette_Prop_WPF = null;

        /// <summary>
        /// End poles of the crossing span. They are created once and reused by later ESMT_CROSSING
        /// runs, and MyInputMonitor reads their positions while the crossing point is picked.
        /// </summary>
        static UtilityPole uPole1;
        static UtilityPole uPole2;
        /// <summary>
        /// Single slot filled by SetUICulture and read by ReturnUICulture, so each SetUICulture
        /// call overwrites the value saved before.
        /// </summary>
        private static CultureInfo prevUICulture;
        /// <summary>
        /// Mechanical calculation window. A new one is made when none exists or the last one is no
        /// longer visible.
        /// </summary>
        private static MechWindow mechWin;

        /// <summary>
        /// Saves the thread's current UI culture and switches to the culture from preferences, so
        /// Res_Strings resources resolve in the chosen language. Every exit path of a command has
        /// to be paired with ReturnUICulture.
        /// </summary>
        private static void SetUICulture()
        {
            prevUICulture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = DAL.preferences.Culture;
        }

        /// <summary>
        /// Restores the culture saved by SetUICulture; it does nothing before SetUICulture has run
        /// once. The saved value is not cleared, so a second call restores the same culture again.
        /// </summary>
        private static void ReturnUICulture()
        {
            if (prevUICulture !=null)
            {
                Thread.CurrentThread.CurrentUICulture = prevUICulture;
            }
            
        }

        /// <summary>
        /// Fills DAL.myDataSet only when it is missing or forceUpdate is set; otherwise it returns
        /// at once. In local mode it loads an XML file, which may first be refreshed from the web.
        /// Otherwise it loads from a MySQL server and falls back to local mode if that fails.
        /// Progress goes to the active document's command line.
        /// </summary>
        public static void LoadDataIfNeeded(bool forceUpdate)
        {
            // Example: a later command in the same session calls this with false while the data
            // set is filled, so nothing is reloaded.
            if (forceUpdate || DAL.myDataSet == null)
            {
                var editor = Application.DocumentManager.MdiActiveDocument.Editor;

                // Every branch of the local path ends by loading the XML file. The branches differ
                // only in whether a download is tried first.
                if (DAL.localMode)
                {
                    try
                    {
                        editor.WriteMessage(Environment.NewLine + Res_Strings.ed_checkUpdates);
                        // forceUpdate skips the version check and always attempts a download.
                        if (forceUpdate || DAL.UpdateIsRequired())
                        {
                            editor.WriteMessage(Environment.NewLine + Res_Strings.ed_copying);
                            // The XML file on disk is loaded whether the download succeeds or not.
                            // On failure it is the file that was already there.
                            if (DAL.DownloadFileFromWeb())
                            {
                                editor.WriteMessage(Environment.NewLine + Res_Strings.ed_downloading);
                                DAL.LoadData(DAL.DatabaseServerType.XML);
                                editor.WriteMessage(Environment.NewLine + Res_Strings.ed_downloadOK + Environment.NewLine);
                            }
                            else
                            {
                                editor.WriteMessage(Environment.NewLine + Res_Strings.ed_updateFailed + Environment.NewLine + Res_Strings.ed_downloadingFromOldFile);
                                DAL.LoadData(DAL.DatabaseServerType.XML);
                                editor.WriteMessage(Environment.NewLine + Res_Strings.ed_downloadOK + Environment.NewLine);
                            }
                            // The palette trees are rebuilt only on a forced update, and only when
                            // both palette controls already exist.
                            if (forceUpdate && palette_InsBlock != null && palette_InsPline != null)
                            {
                                palette_InsBlock.CreateMainNode();
                                palette_InsBlock.CreateUserNode();
                                palette_InsPline.FillTreeView();
                            }
                        }
                        else
                        {
                            editor.WriteMessage(Environment.NewLine + Res_Strings.ed_UpdatesNotFound + Environment.NewLine + Res_Strings.ed_downloading);
                            DAL.LoadData(DAL.DatabaseServerType.XML);
                            editor.WriteMessage(Environment.NewLine + Res_Strings.ed_downloadOK + Environment.NewLine);
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any exception above, including one thrown by LoadData, leads to a
                        // restore from the backup followed by another XML load.
                        editor.WriteMessage(Environment.NewLine + Res_Strings.ed_ErrorOccurred + " " + ex.Message);
                        try
                        {
                            editor.WriteMessage(Environment.NewLine + Res_Strings.ed_restoringFromBackup);
                            DAL.restoreBackup();
                            editor.WriteMessage(Environment.NewLine + Res_Strings.ed_downloading);
                            DAL.LoadData(DAL.DatabaseServerType.XML);
                            editor.WriteMessage(Environment.NewLine + Res_Strings.ed_downloadOK + Environment.NewLine);
                        }
                        catch (Exception ex2)
                        {
                            // If the backup path also fails, the user is told the program will
                            // stop and the method returns, leaving the data set as it is.
                            Application.ShowAlertDialog(Res_Strings.ed_ErrorOccurred + Environment.NewLine + ex2.Message + Environment.NewLine + Res_Strings.ProgramWillBeStopped);
                            return;
                        }
                        
                    }

                }
                else
                {
                    // Server path. Any exception below switches the session to local mode.
                    try
                    {
                        
                        editor.WriteMessage(Environment.NewLine + "SmartLine: Подключаемся к серверу MySQL...");
                        DAL.LoadData(DAL.DatabaseServerType.MySQL);
                        editor.WriteMessage(Environment.NewLine + "SmartLine: Данные из базы успешно загружены" + Environment.NewLine);
                        DAL.localMode = false;
                        if (forceUpdate && palette_InsBlock != null && palette_InsPline != null)
                        {
                            palette_InsBlock.CreateMainNode();
                            palette_InsBlock.CreateUserNode();
                            palette_InsPline.FillTreeView();
                        }
                    }
                    catch (Exception ex)
                    {
                        string message = Environment.NewLine + "SmartLine: ВНИМАНИЕ! При подключении к сетевой базе данных возникла ошибка: "
                            + Environment.NewLine 
                            + ex.Message + Environment.NewLine
                            + "SmartLine: Будет использована локальная БД.";
                        Application.ShowAlertDialog(message);
                        editor.WriteMessage(Environment.NewLine + message);

                        // Fallback trace: local mode is turned on, the data set is cleared, and
                        // the method calls itself with false. Because DAL.myDataSet is now null,
                        // that call takes the local XML branch. Because localMode is now true, it
                        // cannot return here, so the recursion is one level deep. The palettes are
                        // not refilled on this path even when forceUpdate was true.
                        DAL.localMode = true;
                        DAL.myDataSet = null;
                        LoadDataIfNeeded(false);
                        return;
                    }
                }
            }           
        }

        /// <summary>
        /// Creates and shows the palette set on the first run and toggles its visibility on later
        /// runs. Data is loaded in both cases.
        /// </summary>
        [CommandMethod("ESMT_SHOW_PALETTESET", CommandFlags.Modal)]
        public static void esmt_show_paletteSet()
        {
            SetUICulture();
            if (!CheckPref())
            {
                ReturnUICulture();
                return;
            }
            if (myPaletteSet == null)
            {
                // The fixed GUID identifies this palette set to AutoCAD, which uses it to keep the
                // palette's placement between sessions.
                myPaletteSet = new PaletteSet(Res_Strings.palette_name, "ESMT_SHOW_PALETTESET", new Guid("D61D0875-A507-4b73-8B5F-9266BEACD597"));
                
                // Data is loaded before the palette controls below are constructed.
                LoadDataIfNeeded(false);

                palette_InsBlock = new Ctrl1_InsertBlockRef();
                palette_InsPline = new Ctrl2_InsertPline();
                palette_Prop_WPF = new Palette_properties();

                // The assemblies and properties controls are WPF elements and need an ElementHost
                // to sit in a palette. The cable control is added directly. The order of the Add
                // calls fixes the tab indexes used by Activate.
                ElementHost host = new ElementHost();
                host.AutoSize = true;
                host.Dock = System.Windows.Forms.DockStyle.Fill;
                host.Child = palette_InsBlock;
                myPaletteSet.Add(Res_Strings.palette_assemblies, host);
                myPaletteSet.Add(Res_Strings.palette_cables, palette_InsPline);

                ElementHost host1 = new ElementHost();
                host1.AutoSize = true;
                host1.Dock = System.Windows.Forms.DockStyle.Fill;
                host1.Child = palette_Prop_WPF;
                myPaletteSet.Add(Res_Strings.palette_properties, host1);

                myPaletteSet.Visible = true;
            }
            else
            {
                // Later runs only flip visibility, so the same command both shows and hides the
                // palettes.
                LoadDataIfNeeded(false);
                myPaletteSet.Visible = !myPaletteSet.Visible;
            }

            // The handler is removed before it is attached, so running the command again on the same
            // document keeps a single subscription.
            Application.DocumentManager.MdiActiveDocument.BeginDocumentClose -= new DocumentBeginCloseEventHandler(MdiActiveDocument_BeginDocumentClose);
            Application.DocumentManager.MdiActiveDocument.BeginDocumentClose += new DocumentBeginCloseEventHandler(MdiActiveDocument_BeginDocumentClose);
            ReturnUICulture();
        }

        /// <summary>
        /// Hides the palette set when the document starts closing. ESMT_SHOW_PALETTESET subscribes
        /// it.
        /// </summary>
        private static void MdiActiveDocument_BeginDocumentClose(object senderObj, DocumentBeginCloseEventArgs docBegClsEvtArgs)
        {
            if (myPaletteSet != null)
            {
                myPaletteSet.Visible = false;
            }
        }

        /// <summary>
        /// Builds a bill of materials for the selected block references and polylines and shows it
        /// in a modal dialog.
        /// </summary>
        [CommandMethod("ESMT_MAKE_SPECIFICATION", CommandFlags.UsePickSet)]
        public static void MakeSpecification()
        {
            SetUICulture();
            if (!CheckPref())
            {
                ReturnUICulture();
                return;
            }
            LoadDataIfNeeded(false);

            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;
            // A pickfirst selection is used as it is, without the type filter below, so it can
            // contain other entity types. Only an interactive selection is filtered.
            PromptSelectionResult selResult = editor.SelectImplied();
            if (selResult.Status != PromptStatus.OK)
            {
                // The <or ... or> operator pair makes the filter accept either INSERT (block
                // references) or LWPOLYLINE entities.
                TypedValue[] filterList = new TypedValue[]
                {
                    new TypedValue((int)DxfCode.Operator, "<or"),
                    new TypedValue((int)DxfCode.Start, "INSERT"),
                    new TypedValue((int)DxfCode.Start, "LWPOLYLINE"),
                    new TypedValue((int)DxfCode.Operator, "or>")
                };
                SelectionFilter filter = new SelectionFilter(filterList);
                selResult = editor.GetSelection(filter);
            }

            if (selResult.Status == PromptStatus.OK)
            {
                var allSelectedObjectsIds = selResult.Value.GetObjectIds().ToList();
                // Objects on locked layers are removed here. A null result means nothing was left.
                List<ObjectId> filteredObjects = FilterLockedObjects(allSelectedObjectsIds); 
                if (filteredObjects == null)
                {
                    editor.WriteMessage(Environment.NewLine + Res_Strings.ed_NoObjectsSelected);
                    ReturnUICulture();
                    return;
                }

                Application.ShowModalDialog(new Form2_Specification(new BillOfMaterials(filteredObjects, true)));
            }
            
            ReturnUICulture();
        }

        /// <summary>
        /// Wraps the selected block references as BlockObject instances and opens the group editor
        /// window on them.
        /// </summary>
        [CommandMethod("ESMT_MAKE_SUPPORT_SPECIFICATION", CommandFlags.UsePickSet)]
        public static void MAKE_SUPPORT_SPECIFICATION()
        {
            SetUICulture();
            if (!CheckPref())
            {
                ReturnUICulture();
                return;
            }
            LoadDataIfNeeded(false);
            List<BlockObject> typedList = new List<BlockObject>();

            var editor = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptSelectionResult selResult = editor.SelectImplied();
            
            if (selResult.Status != PromptStatus.OK)
            {
                TypedValue[] filterList = new TypedValue[]
                    {
                        new TypedValue((int)DxfCode.Start, "INSERT")
                    };
                SelectionFilter filter = new SelectionFilter(filterList);
                selResult = editor.GetSelection(filter);
            }

            if (selResult.Status != PromptStatus.OK)
            {
                ReturnUICulture();
                return;
            }

            //фильтруем выбранные объекты. Заблокированные - отсеиваем. Сообщение о блокировке не делаем
            using (Transaction acTrans = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
            {
                // The transaction only opens entities for reading and is disposed without a
                // commit.
                var allSelectedObjectsIds = selResult.Value.GetObjectIds().ToList();
                List<ObjectId> filteredObjects = FilterLockedObjects(allSelectedObjectsIds);

                if (filteredObjects == null)
                {
                    editor.WriteMessage(Environment.NewLine + Res_Strings.ed_NoObjectsSelected);
                    ReturnUICulture();
                    return;
                }

                foreach (ObjectId tmpObjId in filteredObjects)
                {
                    Entity tmpEntity = acTrans.GetObject(tmpObjId, OpenMode.ForRead, false, true) as Entity;
                    // This is an exact type comparison, so classes derived from BlockReference,
                    // such as MInsertBlock, are not collected.
                    if (tmpEntity.GetType() == typeof(BlockReference))
                    {
                        try
                        {
                            // A block whose BlockObject constructor throws is skipped silently.
                            BlockObject newBO = new BlockObject(tmpObjId);
                            typedList.Add(newBO);
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // Nothing is shown when no block could be wrapped.
            if (!typedList.Any())
            {
                ReturnUICulture();
                return;
            }
            
            Application.ShowModalWindow(new GroupEditorWindow(typedList));
            ReturnUICulture();
        }

        /// <summary>
        /// Draws a list of poles for those selected blocks whose object type is marked as a pole in
        /// the data set.
        /// </summary>
        [CommandMethod("ESMT_LIST_OF_POLES", CommandFlags.UsePickSet)]
        public static void ListOfPoles()
        {
            SetUICulture();
            if (!CheckPref())
            {
                ReturnUICulture();
                return;
            }
            LoadDataIfNeeded(false);
            List<BlockObject> typedList = new List<BlockObject>();

            var editor = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptSelectionResult selResult = editor.SelectImplied();
            
            if (selResult.Status != PromptStatus.OK)
            {
                TypedValue[] filterList = new TypedValue[]
                    {
                        new TypedValue((int)DxfCode.Start, "INSERT")
                    };
                SelectionFilter filter = new SelectionFilter(filterList);
                selResult = editor.GetSelection(filter);
            }

            if (selResult.Status == PromptStatus.OK)
            {
                //фильтруем выбранные объекты. Заблокированные - отсеиваем. Сообщение о блокировке не делаем
                using (Transaction acTrans = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
                {
                    var allSelectedObjectsIds = selResult.Value.GetObjectIds().ToList();
                    List<ObjectId> filteredObjects = FilterLockedObjects(allSelectedObjectsIds);

                    if (filteredObjects == null)
                    {
                        ReturnUICulture();
                        return;
                    }

                    foreach (ObjectId tmpObjId in filteredObjects)
                    {
                        Entity tmpEntity = acTrans.GetObject(tmpObjId, OpenMode.ForRead, false, true) as Entity;
                        if (tmpEntity.GetType() == typeof(BlockReference))
                        {
                            try
                            {
                                BlockObject newBO = new BlockObject(tmpObjId);
                                // Rows.Find looks the type up by the table's primary key. A type
                                // missing from types_of_dwgobjects returns null and the block is
                                // skipped, as is any block whose constructor or lookup throws.
                                DataRow row=DAL.myDataSet.Tables["types_of_dwgobjects"].Rows.Find(newBO.ObjectType.ID);
                                if (row!=null && row.Field<bool>("is_pole"))
                                {
                                    typedList.Add(newBO);
                                }
                                
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                //генерация шед. работ
                if (typedList.Any())
                {
                    // Nothing is drawn when no pole was found.
                    ExportToAutoCAD.DrawListOfPoles(CreateListOfPoles(typedList));
                }
            }
            ReturnUICulture();
        }
        
        /// <summary>
        /// Builds the pole list with one row per pole type and first-row name, followed by a total
        /// row after each type. Captions come from resources in the current UI culture. Example:
        /// three poles of one type, two with first row A and one with B, give a row A with quantity
        /// 2, a row B with quantity 1, and a sum row with 3.
        /// </summary>
        private static DataTable CreateListOfPoles(List<BlockObject> poles)
        {
            // создаем заголовки
            DataColumn[] colArray = new DataColumn[]{
                new DataColumn("name", Type.GetType("System.String")),
                new DataColumn("fullName", Type.GetType("System.String")),
                new DataColumn("spec", Type.GetType("System.String")),
                new DataColumn("numbers", Type.GetType("System.String")),
                new DataColumn("quantity", Type.GetType("System.String"))
                                      };
            colArray[0].Caption = Res_Strings.lop_poleType;
            colArray[1].Caption = Res_Strings.lop_name;
            colArray[2].Caption = Res_Strings.lop_parts;
            colArray[3].Caption = Res_Strings.lop_numbers;
            colArray[4].Caption = Res_Strings.sp_quantity + ", " + Res_Strings.units_pcs;

            // создаем таблицу для ШЕД
            DataTable myTable = new DataTable(Res_Strings.lop);

            //записываем заголовки
            foreach (DataColumn col in colArray)
            {
                myTable.Columns.Add(col);
            }

            //Групппируем по Типу
            foreach (var typeGroup in poles.GroupBy(n => n.ObjectType.ID))
            {
                //группируем по имени
                foreach (var nameGroup in typeGroup.OrderBy(n => n.Name).GroupBy(n => n.Name_firstRow))
                {
                    // Groups are keyed by Name_firstRow after ordering by Name. Poles whose full
                    // names differ but share a first row fall into one row, and that row's
                    // description and parts come from the group's first pole only.
                    string poleTypeText = nameGroup.Key;
                    string fullNameText = nameGroup.First().GetDescription();
                    string specText = string.Empty;
                    string numberText = string.Empty;
                    int quantity = nameGroup.Count();
                    // A part is listed only when it is marked for the BOM and its element group
                    // has use_in_lop set. A group missing from groups_of_elements skips the part.
                    // Each listed part adds one line of the form "element - quantity unit".
                    foreach (Part tmpPart in nameGroup.First().Parts)
                    {
                        if (tmpPart.UseInTheBOM == true)
                        {
                            //Проверка, нужно ли выводить эту группу элементов в ШЕД
                            DataRow parts_group_Row = DAL.myDataSet.Tables["groups_of_elements"].Rows.Find(tmpPart.Id_group);
                            if (parts_group_Row != null && parts_group_Row.Field<bool>("use_in_lop") == true)
                            {
                                specText +=
                                    string.Format("{0} - {1} {2}{3}",
                                        tmpPart.ID_element,
                                        tmpPart.Quantity,
                                        tmpPart.Unit,
                                        Environment.NewLine);
                            }

                        }
                    }
                    // Numbers are ordered with NaturalComparator and joined with ", ". TrimEnd
                    // then removes the trailing separator, so "3, 5, " becomes "3, 5".
                    foreach (var item in nameGroup.OrderBy(n => n.Number, new NaturalComparator()))
                    {
                        numberText = numberText + item.Number + ", ";
                        
                    }
                    numberText = numberText.TrimEnd(new char[] { ',', ' ' });

                    // Quantity is an int placed into a string column, and the DataTable converts
                    // it to text.
                    myTable.Rows.Add(poleTypeText, fullNameText, specText, numberText, quantity);
                }
                // The total row counts every pole of the type across all its name groups.
                myTable.Rows.Add("", "", "", Res_Strings.lop_sum + ":", typeGroup.Count());
                
                
            }
            return myTable;
        }

        /// <summary>
        /// Draws a cable journal for the selected polylines that are recognised as conductors.
        /// </summary>
        [CommandMethod("ESMT_LIST_OF_CABLES", CommandFlags.UsePickSet)]
        public static void ListOfCables()
        {
            SetUICulture();
            if (!CheckPref())
            {
                ReturnUICulture();
                return;
            }
            LoadDataIfNeeded(false);
            List<Conductor> typedList = new List<Conductor>();

            var editor = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptSelectionResult selResult = editor.SelectImplied();
            if (selResult.Status != PromptStatus.OK)
            {
                TypedValue[] filterList = new TypedValue[]
                    {
                        new TypedValue((int)DxfCode.Start, "LWPOLYLINE")
                    };
                SelectionFilter filter = new SelectionFilter(filterList);
                selResult = editor.GetSelection(filter);
            }
            if (selResult.Status != PromptStatus.OK)
            {
                ReturnUICulture();
                return;
            }
            
            var allSelectedObjectsIds = selResult.Value.GetObjectIds().ToList();
            List<ObjectId> filteredObjects = FilterLockedObjects(allSelectedObjectsIds);

            if (filteredObjects == null)
            {
                ReturnUICulture();
                return;
            }

            foreach (ObjectId tmpObjId in filteredObjects)
            {
                // Polylines of other kinds in the selection are ignored.
                if (DwgObject.GetObjectTypeFromCADEntity(tmpObjId) == DwgObject.GeneralObjectType.Conductor)
                {
                    Conductor newCond = new Conductor(tmpObjId);
                    typedList.Add(newCond);
                }
            }


            //генерация шед. работ
            if (typedList.Any())
            {
                ExportToAutoCAD.DrawListOfCables(CreateListOfCables(typedList));
            }
            ReturnUICulture();
        }

        /// <summary>
        /// Builds the cable journal. Conductors are grouped by localized type name and ordered by
        /// number within each group. Each conductor gives one row with its number, start, end, the
        /// name split in two, its length and three empty columns.
        /// </summary>
        private static DataTable CreateListOfCables(List<Conductor> plines)
        {
            // создаем заголовки
            DataColumn[] colArray = new DataColumn[]{
                new DataColumn("number", Type.GetType("System.String")),
                new DataColumn("col1", Type.GetType("System.String")),
                new DataColumn("col2", Type.GetType("System.String")),
                new DataColumn("name1", Type.GetType("System.String")),
                new DataColumn("name2", Type.GetType("System.String")),
                new DataColumn("length", Type.GetType("System.String")),
                new DataColumn("col6", Type.GetType("System.String")),
                new DataColumn("col7", Type.GetType("System.String")),
                new DataColumn("col8", Type.GetType("System.String"))
                                      };
            
            // создаем таблицу для ШЕД
            DataTable myTable = new DataTable("Кабельный журнал");

            //записываем заголовки
            foreach (DataColumn col in colArray)
            {
                myTable.Columns.Add(col);
            }

            //Групппируем по Типу
            foreach (var typeGroup in plines.GroupBy(n => n.ObjectType.LocalizedName))
            {
                //группируем по имени
                foreach (var item in typeGroup.OrderBy(n => n.Number, new NaturalComparator()))
                {
                    // This trims the Name stored on the Conductor object itself, not only the text
                    // written to the table.
                    item.Name = item.Name.Trim();
                    // The name is split at its first space, so "CABLE 3x95" gives "CABLE" and
                    // "3x95". A name without a space goes whole into the first column, and the
                    // second stays empty.
                    int spaceIndex = item.Name.IndexOf(' ');
                    string name1, name2;
                    // The preferences culture sets the decimal separator of the length.
                    string length = item.Length.ToString(DAL.preferences.Culture);
                    if (spaceIndex == -1)
                    {
                        name1 = item.Name;
                        name2 = string.Empty;
                    }
                    else
                    {
                        name1 = item.Name.Remove(spaceIndex);
                        name2 = item.Name.Substring(spaceIndex + 1);
                    }
                    // A multiplier other than 1 wraps the second part, so multiplier 2 with "3x95"
                    // gives "2x(3x95)". An empty second part gives "2x()".
                    if (item.Multiplier != 1)
                    {
                        name2 = string.Format("{0}x({1})", item.Multiplier.ToString(), name2);
                    }

                    myTable.Rows.Add(item.Number, item.Start, item.End, name1, name2, length, "", "", "");
                }
            }
            return myTable;
        }

        /// <summary>
        /// Draws a trench list for the selected trench polylines.
        /// </summary>
        [CommandMethod("ESMT_LIST_OF_TRENCHES", CommandFlags.UsePickSet)]
        public static void ListOfTrenches()
        {
            SetUICulture();
            if (!CheckPref())
            {
                ReturnUICulture();
                return;
            }
            LoadDataIfNeeded(false);
            // GetTrenches returns null on a cancel or when every object is on a locked layer, and
            // an empty list when no trench was selected. That is why both checks are needed.
            List<Trench> typedList = GetTrenches();
            
            //генерация шед. работ
            if (typedList != null && typedList.Any())
            {
                ExportToAutoCAD.DrawListOfTrenches(CreateListOfTrenches(typedList));
            }
            
            ReturnUICulture();
        }

        /// <summary>
        /// Builds the trench list with one numeric length column per trench kind, keyed by name
        /// plus tilt angle, for example "T1 (45°)". Each trench gets one row, numbered from 1 in
        /// number order, with its length in its own kind's column. The other kind columns in that
        /// row stay DBNull.
        /// </summary>
        private static DataTable CreateListOfTrenches(List<Trench> trenches)
        {
            DataTable myTable = new DataTable("Кабельные траншеи");

            myTable.Columns.Add(new DataColumn("position", Type.GetType("System.String")));
            myTable.Columns.Add(new DataColumn("number",  Type.GetType("System.String")));
            // добавляем колонки для длин траншей
            foreach (var item in trenches.OrderBy(n => n.Name, new NaturalComparator()).GroupBy(n => n.Name + " (" + n.TiltAngle.ToString() + "°)"))
            {
                // The kind columns are created in NaturalComparator order of the trench names,
                // which fixes their left-to-right order.
                myTable.Columns.Add(new DataColumn(item.Key, Type.GetType("System.Double")));
            }

            int position = 1;
            foreach (var item in trenches.OrderBy(n => n.Number, new NaturalComparator()))
            {
                DataRow row = myTable.NewRow();
                row.SetField<string>("position", position.ToString());
                row.SetField<string>("number", item.Number);
                string colName = item.Name + " (" + item.TiltAngle.ToString() + "°)";
                if (!myTable.Columns.Contains(colName))
                {
                    myTable.Columns.Add(item.Name, Type.GetType("System.Double"));
                }
                // The column name is built from the same name and angle as in the first loop, so
                // it matches a column created there.
                row.SetField<double>(colName, item.Length);
                myTable.Rows.Add(row);
                position++;
            }
            return myTable;
        }

        /// <summary>
        /// Builds the work-scope statement for the selected trenches.
        /// </summary>
        [CommandMethod("ESMT_TRENCHES_WORK_SCOPE", CommandFlags.UsePickSet)]
        public static void TrenchesWorkScope()
        {
            SetUICulture();
            if (!CheckPref())
            {
                ReturnUICulture();
                return;
            }
            LoadDataIfNeeded(false);
            List<Trench> typedList = GetTrenches();

            //генерация шед. работ
            if (typedList != null && typedList.Any())
            {
                ExportToAutoCAD.DrawWorkScopeTable(CreateWorkScopeTable(typedList));
            }

            ReturnUICulture();
        }

        /// <summary>
        /// Produces three earthwork rows, each summed over all trenches, then a materials section
        /// with one row per element. Each volume is a per-metre rate times the trench length, so a
        /// 10 m trench with Digging_1m 0.6 adds 6.0 to digging. Volumes are rounded to one decimal
        /// and printed in the preferences culture.
        /// </summary>
        private static DataTable CreateWorkScopeTable(List<Trench> trenches)
        {
            DataTable myTable = new DataTable("Ведомость объемов строительных и монтажных работ");

            myTable.Columns.Add(new DataColumn("position", Type.GetType("System.String")));
            myTable.Columns.Add(new DataColumn("workType", Type.GetType("System.String")));
            myTable.Columns.Add(new DataColumn("units", Type.GetType("System.String")));
            myTable.Columns.Add(new DataColumn("quantity", Type.GetType("System.String")));

            // Header row of the construction works section.
            myTable.Rows.Add("", Res_Strings.tr_constr_works, "", "");

            double digging = 0.0d; //разработка
            double backfillingGround = 0.0d; //обратная засыпка грунтом
            double backfillingSand = 0.0d; //обратная засыпка песком

            List<Part> partsList = new List<Part>();

            foreach (Trench tmpTrench in trenches)
            {
                digging += tmpTrench.Digging_1m * tmpTrench.Length;
                backfillingGround += tmpTrench.Backfilling_1m * tmpTrench.Length;
                backfillingSand += tmpTrench.AmountOfSand_1m * tmpTrench.Length;
                // Parts from all trenches go into one list, so that equal elements from different
                // trenches are summed below.
                foreach (var part in tmpTrench.GetAllPartsForWorkScopeTable())
                {
                    partsList.Add(part);
                }
            }

            //округляем кол-в до тысячных
            foreach (var item in partsList)
            {
                //в листе могут быть запасы 0.05 и 0.1
                item.Quantity = Math.Ceiling(Math.Round(item.Quantity, 7) * 1000.0d) / 1000.0d;
            }


            // The loop above rounded each part quantity up to thousandths. Rounding to 7 digits
            // first removes floating-point noise: 0.5000000001 stays 0.5, whereas a direct ceiling
            // of 500.0000001 would give 0.501. A real remainder still rounds up, so 0.1234 becomes
            // 0.124.
            myTable.Rows.Add("1", Res_Strings.tr_digging, Res_Strings.units_cubic_meter, Math.Round(digging, 1).ToString("F1", DAL.preferences.Culture));
            myTable.Rows.Add("2", Res_Strings.tr_backfilling_sand, Res_Strings.units_cubic_meter, Math.Round(backfillingSand, 1).ToString("F1", DAL.preferences.Culture));
            myTable.Rows.Add("3", Res_Strings.tr_backfilling_ground, Res_Strings.units_cubic_meter, Math.Round(backfillingGround, 1).ToString("F1", DAL.preferences.Culture));

            if (partsList.Any())
            {
                // An empty row separates the earthwork rows from the materials section.
                myTable.Rows.Add();
                myTable.Rows.Add("", Res_Strings.tr_materials, "", "");

                //записываем элементы
                int j = 1;
                // Parts are grouped by element id and their rounded quantities are summed. Rows
                // are numbered from 1 in element id order, and the description and unit come from
                // each group's first part.
                foreach (var element in partsList.OrderBy(n => n.ID_element).GroupBy(n => n.ID_element))
                {
                    double quant = 0.0d;
                    foreach (var part in element)
                    {
                        quant += part.Quantity;
                    }
                    Part firstPart = element.First();

                    string descr=string.Format("{0} - {1}",
                            firstPart.ID_element,
                            firstPart.LongName);

                    // The row number and the summed quantity go into string columns and are
                    // converted to text by the DataTable.
                    myTable.Rows.Add(j, descr, firstPart.Unit, quant);

                    j++;
                }
            }
            
            
            return myTable;
        }


        
        /// <summary>
        /// Selection step shared by the trench commands. It uses the pickfirst set or asks for
        /// LWPOLYLINE entities, removes objects on locked layers, and wraps the trench polylines as
        /// Trench objects.
        /// </summary>
        private static List<Trench> GetTrenches()
        {
            List<Trench> typedList = new List<Trench>();
            var editor = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptSelectionResult selResult = editor.SelectImplied();
            if (selResult.Status != PromptStatus.OK)
            {
                TypedValue[] filterList = new TypedValue[]
                    {
                        new TypedValue((int)DxfCode.Start, "LWPOLYLINE")
                    };
                SelectionFilter filter = new SelectionFilter(filterList);
                selResult = editor.GetSelection(filter);
            }
            if (selResult.Status != PromptStatus.OK)
            {
                // A cancelled selection returns null.
                return null;
            }

            var allSelectedObjectsIds = selResult.Value.GetObjectIds().ToList();
            List<ObjectId> filteredObjects = FilterLockedObjects(allSelectedObjectsIds);

            if (filteredObjects == null)
            {
                return null;
            }
            
            // Polylines that are not trenches are skipped, so the returned list can be empty.
            foreach (ObjectId tmpObjId in filteredObjects)
            {
                if (DwgObject.GetObjectTypeFromCADEntity(tmpObjId) == DwgObject.GeneralObjectType.Trench)
                {
                    Trench newTrench = new Trench(tmpObjId);
                    typedList.Add(newTrench);
                }
            }
            return typedList;
        }

        
        
        /// <summary>
        /// Asks for two pole positions and a crossing point on the span between them, then opens
        /// the crossing dialog with both poles.
        /// </summary>
        [CommandMethod("ESMT_CROSSING")]
        public static void CROSSING()
        {
            SetUICulture();
            if (!CheckPref())
            {
                ReturnUICulture();
                return;
            }
            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;

            PromptPointResult pPtRes = editor.GetPoint(Environment.NewLine + Res_Strings.ed_ChoosePoint1);
            if (pPtRes.Status != PromptStatus.OK)
            {
                ReturnUICulture();
                return;
            }
            // Each pole is created only once; later runs only change its position.
            if (uPole1 == null)
            {
                uPole1 = new UtilityPole();
            }
            uPole1.Position = pPtRes.Value;
            // The second prompt draws a dashed rubber band from the first pole.
            PromptPointOptions ppo = new PromptPointOptions(Environment.NewLine + Res_Strings.ed_ChoosePoint2);
            ppo.UseBasePoint = true;
            ppo.BasePoint = uPole1.Position;
            ppo.UseDashedLine = true;

            pPtRes = editor.GetPoint(ppo);
            if (pPtRes.Status != PromptStatus.OK)
            {
                ReturnUICulture();
                return;
            }

            if (uPole2 == null)
            {
                uPole2 = new UtilityPole();
            }
            uPole2.Position = pPtRes.Value;


            try
            {
                // The monitor previews the span while the third point is picked. The finally block
                // detaches it on success, cancel or error.
                editor.PointMonitor += new PointMonitorEventHandler(MyInputMonitor);
                pPtRes = editor.GetPoint(Environment.NewLine + Res_Strings.ed_ChooseCrossingPoint);
                if (pPtRes.Status != PromptStatus.OK)
                {
                    ReturnUICulture();
                    return;
                }
                Line line = new Line(uPole1.Position, uPole2.Position);
                // With extend set to false, the result stays on the segment. Poles at (0,0) and
                // (10,0) with a pick at (4,3) give (4,0); a pick at (15,2) gives (10,0). The
                // temporary Line is not database-resident, so it is disposed here.
                CrossObject.TopPoint = line.GetClosestPointTo(pPtRes.Value, false);
                line.Dispose();
            }
            catch (Exception ex)
            {
                // On an error the message is shown and the method leaves; the finally block still
                // detaches the monitor and restores the culture.
                Application.ShowAlertDialog(ex.Message);
                return;
            }
            finally
            {
                editor.PointMonitor -= new PointMonitorEventHandler(MyInputMonitor);
                ReturnUICulture();
            }

            // This runs only when the crossing point was picked: an error or a cancel returns
            // earlier. ReturnUICulture has already run in the finally block, so running it again
            // restores the same saved culture.
            Application.ShowModalDialog(new Form6_Crossing(uPole1, uPole2));
            ReturnUICulture();
        }

        /// <summary>
        /// Point-monitor handler for the third pick of ESMT_CROSSING. It draws the span between the
        /// poles in magenta and a small cross where the cursor projects onto that span. It needs
        /// both poles to have positions, which CROSSING sets before attaching it.
        /// </summary>
        public static void MyInputMonitor(object sender, PointMonitorEventArgs e)
        {
            // Without a context there is nothing to draw on.
            if (e.Context == null)
            {
                return;
            }
            try
            {
                Line _line = new Line(uPole1.Position, uPole2.Position);
                _line.Color = Color.FromColor(System.Drawing.Color.Magenta);

                e.Context.DrawContext.Geometry.Draw(_line);

                // GetNumPixelsInUnitSquare gives pixels per drawing unit at the first pole, so 10
                // divided by it is the drawing length of 10 pixels. At 5 pixels per unit, each arm
                // reaches 2 units from the centre, and the cross keeps the same screen size at any
                // zoom.
                Point2d pixelsPerUnits = e.Context.DrawContext.Viewport.GetNumPixelsInUnitSquare(uPole1.Position);
                double pixelSizeWidth = 10.0 / pixelsPerUnits.X;
                double pixelSizeHeight = 10.0 / pixelsPerUnits.Y;

                // The cursor point is projected without extending the segment, which matches how
                // CROSSING computes the final point.
                Point3d closestToRawPointOnline = _line.GetClosestPointTo(e.Context.RawPoint, false);

                Line vertLine = new Line(new Point3d(closestToRawPointOnline.X, closestToRawPointOnline.Y + pixelSizeHeight, closestToRawPointOnline.Z),
                    new Point3d(closestToRawPointOnline.X, closestToRawPointOnline.Y - pixelSizeHeight, closestToRawPointOnline.Z));
                Line horzLine = new Line(new Point3d(closestToRawPointOnline.X - pixelSizeWidth, closestToRawPointOnline.Y, closestToRawPointOnline.Z),
                    new Point3d(closestToRawPointOnline.X + pixelSizeWidth, closestToRawPointOnline.Y, closestToRawPointOnline.Z));
                
                e.Context.DrawContext.Geometry.Draw(vertLine);
                e.Context.DrawContext.Geometry.Draw(horzLine);
                // The preview lines never enter the database and are disposed after drawing.
                _line.Dispose();
                vertLine.Dispose();
                horzLine.Dispose();


            }
            catch (Autodesk.AutoCAD.Runtime.Exception eAcRx)
            {
                // Errors are written to the command line instead of being rethrown from the
                // handler.
                Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(Environment.NewLine + Res_Strings.ed_Error + eAcRx.Message);
            }
            catch (System.Exception eSys)
            {
                Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(Environment.NewLine + Res_Strings.ed_Error + eSys.Message);
            }
        }

        /// <summary>
        /// Opens the element catalogue in read-only mode.
        /// </summary>
        [CommandMethod("ESMT_PARTS")]
        public static void ShowParts()
        {
            SetUICulture();
            if (!CheckPref())
            {
                ReturnUICulture();
                return;
            }
            LoadDataIfNeeded(false);
            Application.ShowModalDialog(new Form1_Elements(Form1_Elements.filterMode.readOnly, null));
            ReturnUICulture();
        }

        /// <summary>
        /// Edits the user element table. The changes are accepted and saved only when the dialog
        /// closes with OK.
        /// </summary>
        [CommandMethod("ESMT_EDIT_USERDB")]
        public static void EditUserDB()
        {
            SetUICulture();
            if (!CheckPref())
            {
                ReturnUICulture();
                return;
            }
            LoadDataIfNeeded(false);
            Form7_UserElements ue = new Form7_UserElements();
            Application.ShowModalDialog(ue);
            if (ue.DialogResult == DialogResult.OK)
            {
                DAL.userDB.UserElements.AcceptChanges();
                DAL.userDB.Save();
            }
            else
            {
                // Any other result undoes the dialog's changes to UserElements since the last
                // AcceptChanges.
                DAL.userDB.UserElements.RejectChanges();
            }
            ReturnUICulture();
        }

        [CommandMethod("ESMT_SETT")]
        public static void SETTINGS()
        {
            SetUICulture();
            LoadDataIfNeeded(false);
            // Data is loaded before the preference check here.
            if (!CheckPref())
            {
                ReturnUICulture();
                return;
            }
            Application.ShowModalDialog(new SettingsForm());
            ReturnUICulture();
        }

        /// <summary>
        /// Shows the about box without a preference check or a data load.
        /// </summary>
        [CommandMethod("ESMT_ABOUT")]
        public static void ABOUT()
        {
            SetUICulture();
            Application.ShowModalDialog(new Form0_AboutBox());
            ReturnUICulture();
        }


        /// <summary>
        /// Opens the help page with the system's default handler. The culture is not switched
        /// because no resource string is used.
        /// </summary>
        [CommandMethod("ESMT_HELP")]
        public static void Help()
        {
            System.Diagnostics.Process.Start("http://help-portal.example/index.php/help");
        }

        /// <summary>
        /// Inserts the block reference prepared in the assemblies palette. Errors appear in a
        /// message box, and the culture is restored in finally.
        /// </summary>
        [CommandMethod("ESMT_InsertEntityToDWG")]
        public static void InsertEntityToDWG()
        {
            SetUICulture();
            // This depends on the palette having been created by ESMT_SHOW_PALETTESET first.
            if (palette_InsBlock?.uPole == null)
            {
                ReturnUICulture();
                return;
            }
            try
            {
                palette_InsBlock.uPole.InsertBlockReference();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Res_Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                ReturnUICulture();
            }
        }

        /// <summary>
        /// Runs the polyline jig for the conductor prepared in the cables palette.
        /// </summary>
        [CommandMethod("ESMT_POLYLINE")]
        public static void RunBulgePolyJig()
        {
            SetUICulture();
            if (palette_InsPline?.pLine == null)
            {
                ReturnUICulture();
                return;
            }

            DrawPolyJig(palette_InsPline.pLine);
            ReturnUICulture();
        }

        /// <summary>
        /// Runs the same jig for the prepared trench. The null check comes before SetUICulture, so
        /// the early return needs no restore.
        /// </summary>
        [CommandMethod("ESMT_TRENCH")]
        public static void DrawTrench()
        {
            if (palette_InsPline?.trench == null)
            {
                return;
            }
            SetUICulture();

            DrawPolyJig(palette_InsPline.trench);
            ReturnUICulture();
        }

        /// <summary>
        /// Runs BulgePolyJig in a loop until the user finishes, cancels or picks an existing
        /// polyline. The result goes to lineObject, which is handled as a Conductor or a Trench.
        /// Each OK adds a vertex and keeps dragging. Finishing removes the last vertex and calls
        /// Append with lineObject.
        /// </summary>
        private static void DrawPolyJig(object lineObject)
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            
            // The jig receives the current UCS so that its points follow the user's coordinate
            // system.
            BulgePolyJig polyJig = new BulgePolyJig(ed.CurrentUserCoordinateSystem);

            while (true)
            {
                // Each Drag call returns one point or keyword, and the switch decides whether the
                // loop continues.
                PromptResult dragResult = ed.Drag(polyJig);
                switch (dragResult.Status)
                {
                    case PromptStatus.Keyword:
                        {
                            //Отменяем Возврат (Redo), если он есть
                            if (polyJig.IsUndoing == true)
                            {
                                // The undo keyword removes the last vertex, and the loop continues
                                // dragging.
                                polyJig.RemoveLastVertex();
                            }
                            //Если нажата клавиша O - Конвертация в полилинию
                            else if (polyJig.IsSwitchedToSelectMode == true)
                            {
                                // In select mode, the user picks an existing lightweight polyline
                                // instead of drawing, and that polyline receives lineObject's
                                // data.
                                PromptEntityOptions options1 = new PromptEntityOptions(Environment.NewLine + Res_Strings.ed_SelectFlatPolyline);
                                options1.SetRejectMessage(Environment.NewLine + Res_Strings.ed_InvalidObjectType);
                                
                                // The true argument requests an exact class match, so only
                                // Polyline itself is accepted, not its subclasses.
                                options1.AddAllowedClass(typeof(Polyline), true);
                                PromptEntityResult result1 = ed.GetEntity(options1);

                                if (result1.Status == PromptStatus.OK)
                                {
                                    // These are plain type tests. An object of any other type is
                                    // not written, but the selection and palette steps below still
                                    // run.
                                    if (lineObject is Conductor)
                                    {
                                        Conductor cond = (Conductor)lineObject;
                                        cond.ObjId = result1.ObjectId;
                                        cond.SaveToDWG();
                                    }

                                    if (lineObject is Trench)
                                    {
                                        Trench trench = (Trench)lineObject;
                                        trench.ObjId = result1.ObjectId;
                                        trench.SaveToDWG();
                                    }

                                    ObjectId[] objIds = new ObjectId[] { result1.ObjectId };
                                    ed.SetImpliedSelection(objIds);

                                    // Index 2 is the properties tab. The palette set exists here,
                                    // because palette_InsPline, which both callers require, is
                                    // created together with it.
                                    myPaletteSet.Activate(2);
                                }
                                // The method ends after a selection attempt, whether or not an
                                // object was picked.
                                return;
                            }
                            else if (dragResult.StringResult == string.Empty)
                            {
                                // An empty keyword result finishes the same way as
                                // PromptStatus.None: the last vertex is removed, then the polyline
                                // is appended with lineObject's data.
                                polyJig.RemoveLastVertex();
                                polyJig.Append(lineObject);
                                return;
                            }
                            break;
                        }
                    // None ends input with the same finish as the empty keyword.
                    case PromptStatus.None:
                        {
                            polyJig.RemoveLastVertex();
                            polyJig.Append(lineObject);
                            return;
                        }
                    case PromptStatus.OK:
                        {
                            // OK keeps the current point and adds a new vertex for the next drag.
                            polyJig.AddDummyVertex();
                            break;
                        }
                    default:
                        {
                            // A cancel or error returns without calling Append.
                            return;
                        }
                }
            }
        }

        /// <summary>
        /// Returns true when a location is set in preferences. Otherwise it loads data, shows the
        /// location and language dialog, and on OK saves the chosen location and culture name. It
        /// returns false when the dialog is dismissed, and the calling commands then stop.
        /// </summary>
        private static bool CheckPref()
        {
            // A null location, "-", or blank text all count as unset.
            if (DAL.preferences.Location==null || DAL.preferences.Location == "-" || String.IsNullOrEmpty(DAL.preferences.Location.Trim()))
            {
                // Data is loaded before the dialog opens.
                LoadDataIfNeeded(false);
                SelectLocationAndLang frm = new SelectLocationAndLang();
                Application.ShowModalDialog(frm);
                if (frm.DialogResult == DialogResult.OK)
                {
                    DAL.preferences.Location = frm.LocationParam;
                    DAL.preferences.CultureName = frm.CultureNameParam;
                    DAL.preferences.Save();
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Places a multileader whose text describes the picked object.
        /// </summary>
        [CommandMethod("ESMT_MYMLEADER")]
        public static void CreateMultiLeader()
        {
            SetUICulture();
            if (!CheckPref())
            {
                ReturnUICulture();
                return;
            }
            LoadDataIfNeeded(false);

            Editor editor = Application.DocumentManager.MdiActiveDocument.Editor;

            // Предлагаем выбрать объект.
            PromptEntityOptions promptEntityOptions = new PromptEntityOptions(Environment.NewLine + Res_Strings.ed_SelectObject);
            PromptEntityResult promptEntityResult = editor.GetEntity(promptEntityOptions);
            ObjectId objId = promptEntityResult.ObjectId;
            Point3d objPoint = promptEntityResult.PickedPoint;
            string text = string.Empty;
            if (promptEntityResult.Status != PromptStatus.OK)
            {
                ReturnUICulture();
                return;
            }
            
            // The case sets both the arrow point and the text. For blocks, the arrow goes to the
            // insertion point and the text is the block's BOM.
            switch (DwgObject.GetObjectTypeFromCADEntity(objId))
            {
                case DwgObject.GeneralObjectType.BlockObject:
                    {
                        BlockObject _bo = new BlockObject(objId);
                        objPoint = _bo.Position;
                        text = _bo.BOM();
                        break;
                    }
                    
                case DwgObject.GeneralObjectType.Conductor:
                    {
                        
                        Conductor _cond = new Conductor(objId);
                        // The picked point is converted from UCS to WCS and snapped to the nearest
                        // point of the conductor, so the arrow lands on the line itself.
                        objPoint = _cond.GetClosestPointTo(promptEntityResult.PickedPoint.TransformBy(editor.CurrentUserCoordinateSystem));
                        string numberText = string.Empty;
                        // A number of "0" or a blank number is left out, and "12" becomes the
                        // prefix "12; ". The text then reads like "12; NAME\nL=35.5" plus the
                        // unit, using the preferences culture's decimal separator.
                        if (_cond.Number == "0" || string.IsNullOrEmpty(_cond.Number.Trim()))
                        {
                            numberText = string.Empty;
                        }
                        else
                        {
                            numberText = _cond.Number + "; ";
                        }

                        text = string.Format("{0}{1}\nL={2} {3}", 
                            numberText, 
                            _cond.Name, 
                            _cond.Length.ToString(DAL.preferences.Culture),
                            Res_Strings.units_meter);

                        break;
                    }
                case DwgObject.GeneralObjectType.Trench:
                {
                    Trench _trench = new Trench(objId);
                    objPoint = _trench.GetClosestPointTo(promptEntityResult.PickedPoint.TransformBy(editor.CurrentUserCoordinateSystem));
                    // The trench label is the number, a new line, and the name with its tilt
                    // angle, for example "5", then "T1 (45°)".
                    text = _trench.Number + Environment.NewLine + _trench.Name + " (" + _trench.TiltAngle.ToString() + "°)";
                    break;
                }
                default:
                    {
                        editor.WriteMessage(Environment.NewLine + Res_Strings.ed_NoDataForMleader);
                        break;
                    }
            }
            
            // This also runs after the default case, with the picked point and empty text.
            DrawMLeader(objPoint, text);
            ReturnUICulture();
        }

        /// <summary>
        /// Asks for the landing point and adds an MText multileader from point1WCS to it in the
        /// current space. The work runs under a document lock and a transaction, which is committed
        /// on success and aborted on any error.
        /// </summary>
        private static void DrawMLeader(Point3d point1WCS, string text) 
        { 
            Document activeDoc=Application.DocumentManager.MdiActiveDocument; 
            Editor ed=activeDoc.Editor; 
            Database db=activeDoc.Database; 
            // The WCS point is converted into UCS so it can serve as the prompt's base point and
            // share coordinates with the UCS point that GetPoint returns. The finished leader is
            // moved back to WCS further down.
            Point3d point1DCS = point1WCS.TransformBy(ed.CurrentUserCoordinateSystem.Inverse()); 
            PromptPointOptions ptOpts = new PromptPointOptions(Environment.NewLine + Res_Strings.ed_SpecifyLandingLocation); 
            ptOpts.UseBasePoint = true; 
            ptOpts.BasePoint=point1DCS; 
            PromptPointResult ptRes = ed.GetPoint(ptOpts); 
            if (ptRes.Status != PromptStatus.OK) 
            {
                return; 
            }
            Point3d point2DCS = ptRes.Value; 
            using (DocumentLock docLock=activeDoc.LockDocument()) 
            { 
                using (Transaction tr=activeDoc.Database.TransactionManager.StartTransaction()) 
                {
                    try
                    {
                        BlockTableRecord btr = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId,OpenMode.ForWrite); 
                        MLeader ml=new MLeader();
                        // SetDatabaseDefaults gives the new leader the drawing's current settings.
                        ml.SetDatabaseDefaults(); 
                        ml.ContentType = ContentType.MTextContent; 
                        // One leader with one leader line, running from the arrow point to the
                        // landing point.
                        int leaderIndex=ml.AddLeader(); 
                        int leaderLineIndex=ml.AddLeaderLine(leaderIndex); 
                        ml.AddFirstVertex(leaderLineIndex, point1DCS); 
                        ml.AddLastVertex(leaderLineIndex, point2DCS);
                        MText mt=new MText();
                        mt.TextStyleId =ml.TextStyleId;
                        mt.SetDatabaseDefaults(); 
                        mt.Contents=text;
                        // The dogleg points toward the landing side. An arrow at (0,0) with a
                        // landing at (-5,3) gives a dot product of -5 with the X axis, so dtX
                        // becomes -1 and the dogleg points left. A landing at (5,3) keeps it
                        // pointing right.
                        Double dtX = 1.0; 
                        if (((point2DCS - point1DCS).DotProduct(Vector3d.XAxis)) < 0) 
                        { 
                            dtX = (-1.0);
                        }
                        ml.SetDogleg(leaderIndex, Vector3d.XAxis.MultiplyBy(dtX)); 
                        ml.MText = mt; 
                        // Everything above was built in UCS; this transform moves the leader into
                        // WCS before it is added.
                        ml.TransformBy(ed.CurrentUserCoordinateSystem);

                        // AppendEntity adds the leader to the current space, and
                        // AddNewlyCreatedDBObject lets the transaction manage it.
                        btr.AppendEntity(ml); 
                        tr.AddNewlyCreatedDBObject(ml, true); 
                        tr.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Aborting discards the partly built leader, and the error is shown in a
                        // message box.
                        tr.Abort();
                        MessageBox.Show(ex.Message);
                    }
                } 
            } 
        }

        /// <summary>
        /// Opens the automatic placement dialog.
        /// </summary>
        [CommandMethod("ESMT_AUTOPLACEMENT", CommandFlags.Modal)]
        public static void AutoPlacement()
        {
            SetUICulture();
            if (!CheckPref())
            {
                ReturnUICulture();
                return;
            }
            LoadDataIfNeeded(false);
            Application.ShowModalDialog(new Form8_AutomaticPlacement() );
            ReturnUICulture();
        }

        /// <summary>
        /// Drops entities on locked layers from the selection and writes one message if anything
        /// was dropped. It returns null rather than an empty list when nothing is left, and that
        /// null is what callers test for.
        /// </summary>
        private static List<ObjectId> FilterLockedObjects(List<ObjectId> allObjects)
        {
            // GetLockedLayersList supplies layer names, which are compared with Entity.Layer by
            // exact string equality.
            List<string> layers = GetLockedLayersList();
            List<ObjectId> filteredObjects = new List<ObjectId>();

            var doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            bool somethingIsLocked=false;
            using (Transaction acTrans = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId tmpObjId in allObjects)
                {
                    // Entities are opened for reading only to get their layer, and the transaction
                    // is not committed.
                    Entity tmpEntity = acTrans.GetObject(tmpObjId, OpenMode.ForRead, false, true) as Entity;
                    
                    if (!layers.Contains(tmpEntity.Layer))
                    {
                        filteredObjects.Add(tmpEntity.Id);
                    }
                    else
                    {
                        somethingIsLocked = true;
                    }
                }
            }

            if (somethingIsLocked)
            {
                ed.WriteMessage(Environment.NewLine + Res_Strings.ed_SomethingIsLocked);
            }
            if (filteredObjects.Count == 0)
            {
                return null;
            }
            return filteredObjects;
        }


        /// <summary>
        /// Copies the object data of one template object onto selected objects of the same kind,
        /// keeping each target's own number where it can be read.
        /// </summary>
        [CommandMethod("ESMT_COPYXDATA", CommandFlags.UsePickSet)]
        public static void CopyXData()
        {
            SetUICulture();
            if (!CheckPref())
            {
                ReturnUICulture();
                return;
            }
            LoadDataIfNeeded(false);
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;

            bool moveOn=true;
            DwgObject.GeneralObjectType type=DwgObject.GeneralObjectType.Unknown;
            ObjectId sourceEntity=new ObjectId();

            PromptSelectionResult psrSource = ed.SelectImplied();
            // A pickfirst set of exactly one recognised object becomes the template without a
            // prompt; otherwise the loop below asks for one.
            if (psrSource.Status == PromptStatus.OK && psrSource.Value.Count == 1)
            {
                type = DwgObject.GetObjectTypeFromCADEntity(psrSource.Value.GetObjectIds()[0]);
                sourceEntity = psrSource.Value.GetObjectIds()[0];
                if (type != DwgObject.GeneralObjectType.Unknown)
                {
                    moveOn = false;
                }
                else
                {
                    ed.WriteMessage(Environment.NewLine + Res_Strings.ed_noXData);
                }
            }
            
            //Если объект выбран, то выводим сообщение, в котором указано, какой объект выбирать
            PromptEntityOptions peo = new PromptEntityOptions(Environment.NewLine + Res_Strings.ed_selectTemplate);
            peo.SetRejectMessage(Environment.NewLine + Res_Strings.ed_InvalidObjectType);

            // Only polylines and block references can be picked as the template, with an exact
            // class match.
            peo.AddAllowedClass(typeof(Polyline), true);
            peo.AddAllowedClass(typeof(BlockReference), true);

            // The prompt rejects template objects on locked layers.
            peo.AllowObjectOnLockedLayer = false;
            // The loop repeats until a recognised object is picked, and a cancel ends the command.
            while (moveOn)
            {
                PromptEntityResult per = ed.GetEntity(peo);
                if (per.Status != PromptStatus.OK)
                {
                    ed.WriteMessage(Environment.NewLine + Res_Strings.ed_userCancel);
                    ReturnUICulture();
                    return;
                }
                
                type = DwgObject.GetObjectTypeFromCADEntity(per.ObjectId);
                sourceEntity = per.ObjectId;
                if (type != DwgObject.GeneralObjectType.Unknown)
                {
                    moveOn = false;
                }
                else
                {
                    ed.WriteMessage(Environment.NewLine + Res_Strings.ed_noXData);
                }
            }

            // The pickfirst set is cleared before the targets are selected.
            ed.SetImpliedSelection(new ObjectId[0]);
            TypedValue[] tvs = new TypedValue[1];
            // The target filter follows the template's kind: polylines for trenches and
            // conductors, block references for blocks. Any other kind ends the command.
            if (type == DwgObject.GeneralObjectType.Trench || type == DwgObject.GeneralObjectType.Conductor)
            {
                tvs.SetValue(new TypedValue((int)DxfCode.Start, "LWPOLYLINE"), 0);
            }
            else if (type == DwgObject.GeneralObjectType.BlockObject)
            {
                tvs.SetValue(new TypedValue((int)DxfCode.Start, "INSERT"), 0);
            }
            else
            {
                ed.WriteMessage(Environment.NewLine + Res_Strings.ed_UnknownObjectType);
                ReturnUICulture();
                return;
            }
            
            SelectionFilter sfTarget = new SelectionFilter(tvs);
            PromptSelectionOptions pso = new PromptSelectionOptions();
            // Duplicates are refused, and objects on locked layers or outside the current space
            // are rejected by the prompt, so they never reach the loop.
            pso.AllowDuplicates = false;
            pso.RejectObjectsOnLockedLayers = true;
            pso.RejectObjectsFromNonCurrentSpace = true;
            pso.MessageForAdding = Res_Strings.ed_ChooseObjectsForEditing;
            PromptSelectionResult psrTarget = ed.GetSelection(pso, sfTarget);
            if (psrTarget.Status != PromptStatus.OK)
            {
                ed.WriteMessage(Environment.NewLine + Res_Strings.ed_userCancel);
                ReturnUICulture();
                return;
            }


            //цикл по всем объектам
            foreach (ObjectId targetEntity in psrTarget.Value.GetObjectIds())
            {
                // The target's own kind decides whether its number can be read before it is
                // overwritten.
                DwgObject.GeneralObjectType targetType = DwgObject.GetObjectTypeFromCADEntity(targetEntity);
                switch (type)
                {
                    case DwgObject.GeneralObjectType.BlockObject:
                        {
                            // The template is re-read for each target and rebound to the target's
                            // id, so SaveToDWG writes the template's data onto the target.
                            BlockObject sourceBO = new BlockObject(sourceEntity);
                            sourceBO.ObjId = targetEntity;
                            // A block target of the same kind keeps its number. An unrecognised
                            // block takes its number from an SL_NUM attribute when it has one;
                            // otherwise it receives the template's number.
                            if (targetType == type)
                            {
                                BlockObject targetBO = new BlockObject(targetEntity);
                                sourceBO.Number = targetBO.Number;
                            }
                            else if (targetType == DwgObject.GeneralObjectType.Unknown)
                            {
                                // A document lock and a transaction are opened only to read the
                                // target block's attributes.
                                using (doc.LockDocument())
                                {
                                    using (Transaction myTransaction = ed.Document.Database.TransactionManager.StartTransaction())
                                    {
                                        BlockReference br = (BlockReference)myTransaction.GetObject(targetEntity, OpenMode.ForRead);
                                        foreach (ObjectId attrId in br.AttributeCollection)
                                        {
                                            AttributeReference attRef = (AttributeReference)myTransaction.GetObject(attrId, OpenMode.ForRead);
                                            if (attRef.Tag == "SL_NUM")
                                            {
                                                sourceBO.Number = attRef.TextString.Trim();
                                            }
                                        }

                                    }
                                }
                            }
                            sourceBO.SaveToDWG();
                            break;
                        }
                    case DwgObject.GeneralObjectType.Conductor:
                        {
                            Conductor sourceCond = new Conductor(sourceEntity);
                            sourceCond.ObjId = targetEntity;
                            // Conductors and trenches have no attribute fallback, so a target not
                            // yet recognised receives the template's number.
                            if (targetType == type)
                            {
                                Conductor targetCond = new Conductor(targetEntity);
                                sourceCond.Number = targetCond.Number;
                            }
                            sourceCond.SaveToDWG();
                            break;
                        }
                    case DwgObject.GeneralObjectType.Trench:
                        {
                            Trench sourceTrench = new Trench(sourceEntity);
                            sourceTrench.ObjId = targetEntity;
                            if (targetType == type)
                            {
                                Trench targetTrench = new Trench(targetEntity);
                                sourceTrench.Number = targetTrench.Number;
                            }
                            sourceTrench.SaveToDWG();
                            break;
                        }
                }
                
                // The message placeholder is filled with ObjectId.ToString of the target.
                ed.WriteMessage(string.Format(Environment.NewLine + Res_Strings.ed_CopyOK, targetEntity.ToString()));

            }
            ReturnUICulture();
        }

        /// <summary>
        /// Opens the mechanical calculation window.
        /// </summary>
        [CommandMethod("ESMT_MECH_CALC", CommandFlags.Modal)]
        public static void MechCalc()
        {
            SetUICulture();
            if (!CheckPref())
            {
                ReturnUICulture();
                return;
            }
            LoadDataIfNeeded(false);
            // A missing or no longer visible window is replaced by a new one shown modally; a
            // visible one is only activated.
            if (mechWin == null || !mechWin.IsVisible)
            {
                mechWin = new MechWindow();
                mechWin.ShowInTaskbar = false;
                mechWin.ResizeMode = ResizeMode.NoResize;
                Application.ShowModalWindow(mechWin);
                
            }
            else
            {
                mechWin.Activate();
            }
            
            
            ReturnUICulture();

        }



   }
}
