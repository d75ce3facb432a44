/*
 * Builds a WPF tree picker inside AutoCAD that lists drawing objects from the shared data set and
 * from the user's favorites store, then hands on the one the user clicks. On load, CreateMainNode
 * walks the standard_projects table recursively through AddNode, and CreateUserNode groups
 * DAL.userDB blocks by object type. Each tree item's Name string marks its kind and its Tag
 * carries an object id or block name; the click, context-menu and delete handlers all read these.
 * A click stores the chosen block in uPole. Depending on which constructor built the control, it
 * then either closes the host form with OK or cancels the running command and queues an insert
 * command. Hovering an object row starts a timer that fills and places a popup with the object's
 * full name and links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Navigation;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using System.IO;
using System.Data;


namespace IXDELOR
{
    /// <summary>
    /// Interaction logic for Ctrl1_InsertBlockRef.xaml
    /// </summary>
    public partial class Ctrl1_InsertBlockRef : UserControl
    {
        /// <summary>
        /// Block picked by the most recent click on a database or favorites object row; it is
        /// public so it can be read from outside the control.
        /// </summary>
        public BlockObject uPole;
        /// <summary>
        /// The two root items are kept so that CreateMainNode and CreateUserNode can remove the old
        /// root before rebuilding; they sit at tree positions 0 and 1.
        /// </summary>
        TreeViewItem dbNode, userNode;
        System.Globalization.CultureInfo myCulture = DAL.preferences.Culture;
        /// <summary>
        /// True only when the control is built with a parent form. In that mode the tree shows only
        /// pole-type objects without per-type subfolders, and a click closes the form instead of
        /// inserting into the drawing.
        /// </summary>
        private bool _showFilteredData;
        System.Windows.Forms.Form _parentForm;
        /// <summary>
        /// Icon table indexed by CreateStackPanel: 0 for object rows, 4 and 5 for the local and
        /// server database roots, 6 for favorites, 7 for user type folders, and 8 to 11 for link
        /// icons. Project rows pick their folder icon by their image_index column, and out-of-range
        /// values fall back to 3.
        /// </summary>
        string[] imagePaths = new[] {"pack://application:,,,/IXDELOR;component/Resources/Images/utilityPole.png",
                                     "pack://application:,,,/IXDELOR;component/Resources/Images/folder_red.png",
                                     "pack://application:,,,/IXDELOR;component/Resources/Images/folder_blue.png",
                                     "pack://application:,,,/IXDELOR;component/Resources/Images/folder.png",
                                     "pack://application:,,,/IXDELOR;component/Resources/Images/cloud_sync_16.png",
                                     "pack://application:,,,/IXDELOR;component/Resources/Images/network.png",
                                     "pack://application:,,,/IXDELOR;component/Resources/Images/star.png",
                                     "pack://application:,,,/IXDELOR;component/Resources/Images/folder_gray.png",
                                     "pack://application:,,,/IXDELOR;component/Resources/Images/dwg.png",
                                     "pack://application:,,,/IXDELOR;component/Resources/Images/link.png",
                                     "pack://application:,,,/IXDELOR;component/Resources/Images/pdf.png",
                                     "pack://application:,,,/IXDELOR;component/Resources/Images/zip.png"};
        /// <summary>
        /// Set on right-button press so that the Delete menu item acts on the row the context menu
        /// was opened for.
        /// </summary>
        TreeViewItem selectedTreeViewItem;
        /// <summary>
        /// Replaced with a new timer on every mouse enter; the leave handlers stop whichever timer
        /// is current.
        /// </summary>
        DispatcherTimer _popupTimer;
        
        public Ctrl1_InsertBlockRef()
        {
            // The UI culture is switched to the preferences culture only while InitializeComponent
            // runs, so localized XAML resources load in that language, and is then restored for
            // the host thread.
            System.Globalization.CultureInfo oldCI = System.Threading.Thread.CurrentThread.CurrentUICulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = DAL.preferences.Culture;
            InitializeComponent();
            _showFilteredData = false;
            if (oldCI != null)
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = oldCI;
            }
        }

        public Ctrl1_InsertBlockRef(System.Windows.Forms.Form parentForm)
        {
            System.Globalization.CultureInfo oldCI = System.Threading.Thread.CurrentThread.CurrentUICulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = DAL.preferences.Culture;
            InitializeComponent();
            // Filtered mode: the tree lists only pole objects, and a click ends the parent form's
            // dialog with OK.
            _showFilteredData = true;
            _parentForm = parentForm;
            if (oldCI != null)
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = oldCI;
            }
        }
        
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        { 
            // The main node must be built first, because CreateUserNode inserts at index 1, which
            // needs an item already at index 0.
            CreateMainNode();           
            CreateUserNode();
        }


        public void CreateMainNode()
        {
            // Removing the previous root lets this be called again, for example after a delete,
            // without stacking duplicate roots.
            if (dbNode != null)
            {
                treeView1.Items.Remove(dbNode);
            }
            dbNode = new TreeViewItem();
            dbNode.Name = "mainnode";
            if (DAL.localMode)
            {
                // Local mode labels the root with the localDBname format filled with the XML
                // source's date. Server mode shows the server host parsed from the connection
                // string.
                dbNode.Header = CreateStackPanel(4, string.Format(IXDELOR.Properties.Res_Strings.localDBname, DAL.Date_of_xmlDataSource), true);
            }
            else
            {
                MySql.Data.MySqlClient.MySqlConnectionStringBuilder sb = new MySql.Data.MySqlClient.MySqlConnectionStringBuilder(IXDELOR.Properties.Settings.Default.ixdelorConnectionString);
                dbNode.Header = CreateStackPanel(5, sb.Server, true);
            }
            treeView1.Items.Insert(0, dbNode);

            // Top-level projects have parent_id 0. The second OrderBy re-sorts the whole sequence,
            // and because LINQ's OrderBy is stable, rows end up ordered by image_index with ties
            // kept in number order. For example, (A2, 1), (A1, 2), (A3, 1) becomes A2, A3, A1.
            var roots = DAL.myDataSet.Tables["standard_projects"].AsEnumerable()
                        .Where(n => n.Field<int>("parent_id") == 0)
                        .OrderBy(n => n.Field<string>("number"))
                        .OrderBy(n => n.Field<int>("image_index"));
            foreach (var root in roots)
            {
                AddNode(root, dbNode);
            }
            dbNode.IsExpanded = true;
        }


        public void CreateUserNode()
        {
            if (userNode != null)
            {
                treeView1.Items.Remove(userNode);
            }
            userNode = new TreeViewItem();
            userNode.Name = "usernode";
            userNode.Header = CreateStackPanel(6, IXDELOR.Properties.Res_Strings.Favorites, false);
            userNode.ToolTip = DAL.preferences.UserDBFile;
            treeView1.Items.Insert(1, userNode);

            // Types are walked in their "order" column. A type folder appears only when the
            // favorites hold at least one block of that type, and blocks whose type id matches no
            // type row never appear.
            foreach (var type_row in DAL.myDataSet.Tables["types_of_dwgobjects"].AsEnumerable().OrderBy(n => n.Field<Int32>("order")))
            {
                var q = DAL.userDB.Blocks.Where(n => n.ObjectType.ID == type_row.Field<string>("id_type"));
                if (q.Count() > 0)
                {
                    TreeViewItem typeFolderNode = new TreeViewItem();
                    typeFolderNode.Name = "usertypefolder";
                    typeFolderNode.Header = CreateStackPanel(7, type_row.Field<string>("group_name"), false);
                    userNode.Items.Add(typeFolderNode);
                    foreach (var item in q.Select(n => n).OrderBy(n => n.Name, new NaturalComparator()))
                    {
                        TreeViewItem dwgNode = new TreeViewItem();
                        dwgNode.Name = "userdwgobject";
                        // The Tag holds the block name, which the click and delete handlers use to
                        // find the favorite again with List.Find; with duplicate names, the first
                        // match wins.
                        dwgNode.Tag = item.Name;
                        dwgNode.Header = CreateStackPanel(0, item.Name, true);
                        typeFolderNode.Items.Add(dwgNode);
                    }
                }
            }
            userNode.IsExpanded = true;
        }      


        /// <summary>
        /// Builds one project folder, recurses into the rows whose parent_id equals this row's id,
        /// and then adds the project's objects. Recursion stops at rows without children.
        /// </summary>
        private void AddNode(DataRow row, TreeViewItem parentNode)
        {
            int imageIndex;
            // Falls back to icon 3 when the stored index is past the table. For example,
            // image_index 12 with 12 paths gives 3.
            if (row.Field<int>("image_index") < imagePaths.Count()) { imageIndex = row.Field<int>("image_index"); }
            else { imageIndex = 3; }
            TreeViewItem folderNode = new TreeViewItem();
            folderNode.Name = "folder";
            // The header reads "number - name", for example "1.2 - Lighting", and is also copied
            // into the tooltip.
            string headerString = row.Field<string>("number") + " - " + row.Field<string>("name");

            folderNode.Header = CreateStackPanel(imageIndex, headerString, true);
            if (parentNode == null)
            {
                treeView1.Items.Add(folderNode);
            }
            else
            {
                parentNode.Items.Add(folderNode);
            }


            //Добавление подзаголовков
            foreach (var subFolder in DAL.myDataSet.Tables["standard_projects"].AsEnumerable().Where(n => n.Field<int>("parent_id") == row.Field<int>("id")).OrderBy(n => n.Field<string>("number")).OrderBy(n => n.Field<int>("image_index")))
            {
                AddNode(subFolder, folderNode);
            }

            //Добавление устройств
            if (row.Field<bool>("create_subfolders") && !_showFilteredData)
            {
                foreach (var type_row in DAL.myDataSet.Tables["types_of_dwgobjects"].AsEnumerable().OrderBy(n => n.Field<Int32>("order")))
                {
                    var q = DAL.myDataSet.Tables["dwgobjects"].AsEnumerable().Where(n => n.Field<int>("id_standard_project") == row.Field<int>("id")).Where(n => n.Field<string>("id_type") == type_row.Field<string>("id_type"));
                    if(q.Count()>0)
                    {
                        //Типовая папка вида "Световые приборы"
                        TreeViewItem typeFolderNode = new TreeViewItem();
                        // Type folders get no Name-based action beyond disabling Delete, and their
                        // header text is not copied to a tooltip.
                        typeFolderNode.Header = CreateStackPanel(imageIndex, type_row.Field<string>("group_name"), false);
                        typeFolderNode.Name = "typefolder";
                        folderNode.Items.Add(typeFolderNode);                      

                        foreach (var dwgobject in q)
                        {                          
                            typeFolderNode.Items.Add(this.CreateDwgNode(dwgobject.Field<string>("id")));
                        }
                    }
                }

            }
            else
            {
               
                // Если фильтруем для размещения на схеме, то не добавляем подпапки. Если на использовании базы, то размещаем прямо так all objects.
                EnumerableRowCollection<DataRow> dwgobjects;
                EnumerableRowCollection<DataRow> tableRows = DAL.myDataSet.Tables["dwgobjects"].AsEnumerable();
                if (_showFilteredData)
                {
                    // Filtered mode keeps only objects whose type row, looked up by primary key on
                    // id_type, has is_pole set.
                    dwgobjects = tableRows.Where(n => n.Field<int>("id_standard_project") == row.Field<int>("id")).Where(n => DAL.myDataSet.Tables["types_of_dwgobjects"].Rows.Find(n.Field<string>("id_type")).Field<bool>("is_pole"));
                }
                else
                {
                    dwgobjects = tableRows.Where(n => n.Field<int>("id_standard_project") == row.Field<int>("id"));
                }
                if (dwgobjects.Count() > 0)
                {
                    foreach (var dwgobject in dwgobjects)
                    {
                        folderNode.Items.Add(CreateDwgNode(dwgobject.Field<string>("id")));
                    }
                }
            }
        }


        /// <summary>
        /// The object row shows its id. The Tag keeps that id so the click handler can build a
        /// BlockObject from it and the hover popup can look up its dwgobjects row.
        /// </summary>
        private TreeViewItem CreateDwgNode(string id)
        {
            TreeViewItem node = new TreeViewItem();
            StackPanel panel = CreateStackPanel(0, id, false);
            node.Header = panel;
            node.Name = "dwgobject";
            node.Tag = id;
            // No tooltip is set on object rows; the timed hover popup shows their details instead.
            node.ToolTip = null;
            // The hover handlers go on the header panel, so the popup is anchored to and
            // highlights the panel, not the whole item.
            panel.MouseEnter += panel_MouseEnter;
            panel.MouseLeave += panel_MouseLeave;
            
            return node;
        }


        /// <summary>
        /// Builds a 16×16 icon plus a text label. The index must fall inside imagePaths. When
        /// textToTooltip is true, the label text is copied to its own tooltip.
        /// </summary>
        private StackPanel CreateStackPanel(int index, string txt, bool textToTooltip)
        {
            StackPanel panel = new StackPanel() { Orientation = Orientation.Horizontal };

            Image img = new Image();
            img.Source = new BitmapImage(new Uri(imagePaths[index]));
            img.Width = 16;
            img.Height = 16;
            panel.Children.Add(img);

            TextBlock tb = new TextBlock();
            tb.Text = txt;
            if (textToTooltip ) { tb.ToolTip = txt; }            
            tb.Margin = new Thickness(5, 0, 0, 0);
            tb.VerticalAlignment = VerticalAlignment.Center;
            panel.Children.Add(tb);
            return panel;
        }


        /// <summary>
        /// Climbs from the clicked element to its TreeViewItem. Clicks that hit no item, such as on
        /// the scrollbar, are ignored.
        /// </summary>
        private void treeView1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // get the item on which the click was done
            var treeViewItem = VisualUpwardSearch(e.OriginalSource as DependencyObject);
            if (treeViewItem == null) return;

            Editor ed = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            try
            {              
                
                // this click was not made on an individual item, but for example on the scroll bar    
                if (treeViewItem != null)
                {
                    if (treeViewItem.Name == "dwgobject")
                    {
                        // Database objects are built from the id in the Tag. In filtered mode,
                        // closing the form with OK returns control to the form's owner with uPole
                        // set.
                        uPole = new BlockObject(treeViewItem.Tag.ToString());
                        if (_showFilteredData)
                        {
                            _parentForm.DialogResult = System.Windows.Forms.DialogResult.OK;
                            _parentForm.Close();
                        }
                        else
                        {
                            // Cancel characters go first so that any running command stops before
                            // the insert command is queued. The trailing space ends the command
                            // name as Enter would.
                            uPole.CutName();
                            ed.Document.SendStringToExecute(((char)3).ToString() + ((char)3).ToString(), false, false, false);
                            ed.Document.SendStringToExecute("ESMT_InsertEntityToDWG ", false, false, false);
                        }
                    }
                    else if (treeViewItem.Name == "userdwgobject")
                    {
                        string id = treeViewItem.Tag.ToString();
                        // The favorite is found by name and cloned, and its Number is cleared. If
                        // no block has that name, Find returns null, Clone throws, and the catch
                        // below reports it.
                        uPole = DAL.userDB.Blocks.Find(x => x.Name == id).Clone();
                        uPole.Number = "";

                        if (_showFilteredData)
                        {
                            _parentForm.DialogResult = System.Windows.Forms.DialogResult.OK;
                            _parentForm.Close();
                        }
                        else
                        {
                            uPole.CutName();
                            ed.Document.SendStringToExecute(((char)3).ToString() + ((char)3).ToString(), false, false, false);
                            ed.Document.SendStringToExecute("ESMT_InsertEntityToDWG ", false, false, false);
                        }
                    }
                }
            }
            catch(System.Exception ex)
            {
                // Any failure is shown to the user, and pending commands are cancelled so the
                // editor is not left mid-command.
                System.Windows.MessageBox.Show(ex.Message);
                ed.Document.SendStringToExecute(((char)3).ToString() + ((char)3).ToString(), false, false, false);
            }
        }

        private void Scroll_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Scrolls by a third of the wheel delta using integer division. One notch of 120 moves
            // the view 40 units up or down.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta / 3);
        }

        private void treeView1_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            TreeViewItem treeViewItem = VisualUpwardSearch(e.OriginalSource as DependencyObject);

            // this click was not made on an individual item, but for example on the scroll bar    
            if (treeViewItem == null) return;

            // Delete is enabled only for favorites rows, and for database object rows when not in
            // local mode; every other kind, including unknown names, stays disabled.
            DeleteMenuItem.IsEnabled = false;
            switch (treeViewItem.Name)
            {
                case "mainnode":
                    DeleteMenuItem.IsEnabled = false;
                    break;
                case "folder":
                    DeleteMenuItem.IsEnabled = false;
                    break;
                case "typefolder":
                    DeleteMenuItem.IsEnabled = false;
                    break;
                case "dwgobject":
                    if (DAL.localMode)
                    {
                        DeleteMenuItem.IsEnabled = false;
                    }
                    else
                    {
                        DeleteMenuItem.IsEnabled = true;
                    }
                    break;
                    case "usernode":
                    DeleteMenuItem.IsEnabled = false;
                    break;
                case "usertypefolder":
                    DeleteMenuItem.IsEnabled = false;
                    break;
                case "userdwgobject":
                    DeleteMenuItem.IsEnabled = true;
                    break;
                default:
                    DeleteMenuItem.IsEnabled = false;
                    break;
            }
            //останавливаем команду, если она запущена
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            // Opening the menu also cancels any running command, so a delete cannot happen while
            // an insert is in progress.
            ed.Document.SendStringToExecute(((char)3).ToString() + ((char)3).ToString(), false, false, false);
        }


        /// <summary>
        /// Walks visual parents until it reaches a TreeViewItem, and returns null when it reaches
        /// the top without finding one.
        /// </summary>
        static TreeViewItem VisualUpwardSearch(DependencyObject source)
        {
            while (source != null && !(source is TreeViewItem))
                source = VisualTreeHelper.GetParent(source);

            return source as TreeViewItem;
        }


        /// <summary>
        /// Marking the request handled stops the scroll viewer from jumping sideways to bring deep,
        /// focused items into view.
        /// </summary>
        private void TreeViewItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Try to disable horizontal scroll when tree deep
            e.Handled = true;
        }

        /// <summary>
        /// A right press does not select a TreeView item by itself, so the item is focused here and
        /// remembered for DeleteMenuItem_Click.
        /// </summary>
        private void treeView1_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var treeViewItem = VisualUpwardSearch(e.OriginalSource as DependencyObject);

            // this click was not made on an individual item, but for example on the scroll bar    
            if (treeViewItem == null) return;
            treeViewItem.Focus();
            this.selectedTreeViewItem = treeViewItem;
        }

        /// <summary>
        /// Favorites rows are removed from userDB by name, saved, and the favorites subtree is
        /// rebuilt. Database rows are removed through DAL.RemoveDwgobject and the whole main tree
        /// is rebuilt, with DAL errors shown in a message box. Both paths first ask for
        /// confirmation.
        /// </summary>
        private void DeleteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (selectedTreeViewItem == null) return;
            string itemName = selectedTreeViewItem.Tag.ToString();
            string itemType = selectedTreeViewItem.Name;
            if (itemType == "userdwgobject")
            {
                if (System.Windows.MessageBox.Show("Удалить " + itemName + "?",
                        "Удаление",
                        System.Windows.MessageBoxButton.OKCancel,
                        System.Windows.MessageBoxImage.Exclamation) == System.Windows.MessageBoxResult.OK)
                {
                    BlockObject block = DAL.userDB.Blocks.Find(x => x.Name == itemName);
                    if (block != null)
                    {
                        DAL.userDB.Blocks.Remove(block);
                    }
                    // Save and rebuild run even when no block matched the name.
                    DAL.userDB.Save();
                    CreateUserNode();
                    
                }
            }
            else if (itemType == "dwgobject")
            {
                if (System.Windows.MessageBox.Show("Удалить " + itemName + "?",
                        "Удаление",
                        System.Windows.MessageBoxButton.OKCancel,
                        System.Windows.MessageBoxImage.Exclamation) == System.Windows.MessageBoxResult.OK)
                {
                    try
                    {
                        DAL.RemoveDwgobject(itemName);
                        CreateMainNode();
                    }
                    catch (System.Exception ex)
                    {
                        System.Windows.MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        private void panel_MouseEnter(object sender, MouseEventArgs e)
        {
            // Each enter creates a fresh timer with a 400 ms delay. The tick stops the timer
            // first, so the popup is filled only once per hover.
            _popupTimer = new DispatcherTimer(DispatcherPriority.Normal);
            _popupTimer.Interval = TimeSpan.FromMilliseconds(400);
            _popupTimer.Tick += (obj, ea) =>
                {
                    _popupTimer.Stop();

                    StackPanel sp = (StackPanel)sender;

                    // Uses the original enter event's source to find the row. The panel is tinted
                    // AliceBlue only when the row is not already selected, so the selection colour
                    // stays visible.
                    TreeViewItem treeViewItem = VisualUpwardSearch(e.OriginalSource as DependencyObject);
                    if (treeViewItem != null)
                    {
                        if (!treeViewItem.IsSelected)
                        {
                            sp.Background = Brushes.AliceBlue;
                        }
                    }

                    if (myPopup != null)
                    {
                        myPopup.IsOpen = false;
                    }
                    // Closing and reopening with the new target makes the popup move to the
                    // hovered panel.
                    myPopup.PlacementTarget = sp;
                    myPopup.IsOpen = true;


                    // Keeps only the first child of popPanel and drops the link rows added by an
                    // earlier hover.
                    popPanel.Children.RemoveRange(1, popPanel.Children.Count - 1);

                    // The row is found by the Tag id through the dwgobjects primary key. A null or
                    // empty fullName shows the noDescription text instead.
                    string fullName = DAL.myDataSet.Tables["dwgobjects"].Rows.Find(treeViewItem.Tag.ToString()).Field<string>("fullName");
                    if (fullName == string.Empty || fullName == null)
                    {
                        popTxt.Text = IXDELOR.Properties.Res_Strings.noDescription;
                    }
                    else
                    {
                        popTxt.Text = fullName;
                    }
                    // Adds one link row for each dwgobjects_links row that belongs to this object.
                    foreach (var l in DAL.myDataSet.Tables["dwgobjects_links"].AsEnumerable().Where(n => n.Field<string>("id_dwgobject") == treeViewItem.Tag.ToString()))
                    {
                        popPanel.Children.Add(newPopFilePanel(l.Field<string>("link_url"), l.Field<string>("link_text")));
                    }

                    // Horizontal placement. treeItemRight is the item's right edge in tree
                    // coordinates, and spaceToTreeEdge is how far that edge sits inside the
                    // tree's visible width. For example, a tree 300 wide with an item ending at
                    // 350 gives spaceToTreeEdge = -50, which pulls the popup back 50 units to the
                    // tree's edge.
                    double screenWidth = SystemParameters.FullPrimaryScreenWidth;
                    double treeItemRight = sp.TranslatePoint(new Point(sp.ActualWidth, 0), treeView1).X;
                    double spaceToTreeEdge = treeView1.ActualWidth - treeItemRight;
                    double treeItemPopupBorderLeft;
                    if (spaceToTreeEdge < 0)
                    {
                        treeItemPopupBorderLeft = treeItemRight + spaceToTreeEdge;
                    }
                    else
                    {
                        treeItemPopupBorderLeft = treeItemRight;
                    }

                    // popup box with the full text
                    if (sp.PointToScreen(new Point(treeItemPopupBorderLeft + popBorder.ActualWidth, 0)).X - screenWidth > 0 || spaceToTreeEdge > 0)
                    {
                        myPopup.HorizontalOffset = 0;
                    }
                    else
                    {
                        myPopup.HorizontalOffset = spaceToTreeEdge;
                    }
                };
            _popupTimer.Start();
        }


        /// <summary>
        /// The popup closes only if the pointer did not move onto it, so the user can reach its
        /// links. In that case the highlight is also cleared.
        /// </summary>
        private void panel_MouseLeave(object sender, MouseEventArgs e)
        {
            _popupTimer.Stop();
            if (!myPopup.IsMouseOver && myPopup != null)
            {
                myPopup.IsOpen = false;
                StackPanel sp = (StackPanel)sender;
                sp.Background = null;
            }
        }


        /// <summary>
        /// Leaving the popup closes it and clears the tint on the panel it was anchored to.
        /// </summary>
        private void myPopup_MouseLeave(object sender, MouseEventArgs e)
        {
            _popupTimer.Stop();
            if (myPopup != null)
            {
                myPopup.IsOpen = false;
                StackPanel sp = (StackPanel)myPopup.PlacementTarget;
                sp.Background = null;
            }
        }


        StackPanel newPopFilePanel(string link_url, string link_text)
        {
            // A missing caption becomes a generic label. The icon is chosen from the caption's
            // extension, not from the URL's; a caption that is no valid path gets the plain link icon.
            if (link_text == null || link_text == string.Empty) link_text = "Ссылка";
            if (link_url == null) link_url = string.Empty;

            StackPanel sPanel = new StackPanel();
            sPanel.Orientation = Orientation.Horizontal;
            Image img = new Image() { Width = 16, Height = 16, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(2) };
            // Only captions free of invalid path characters are parsed for an extension, which is
            // lower-cased. For example, "Plan.PDF" gives ".pdf" and the pdf icon, and "Scheme"
            // gives an empty extension and the link icon.
            string extention = link_text.IndexOfAny(Path.GetInvalidPathChars()) < 0 ? Path.GetExtension(link_text).ToLower() : string.Empty;
            switch (extention)
            {
                case ".dwg":
                    img.Source = new BitmapImage(new Uri(imagePaths[8]));
                    break;
                case ".pdf":
                    img.Source = new BitmapImage(new Uri(imagePaths[10]));
                    break;
                case ".zip":
                    img.Source = new BitmapImage(new Uri(imagePaths[11]));
                    break;
                default:
                    img.Source = new BitmapImage(new Uri(imagePaths[9]));
                    break;
            }
            sPanel.Children.Add(img);

            TextBlock tb = new TextBlock();
            tb.VerticalAlignment = VerticalAlignment.Center;
            tb.Margin = new Thickness(2);
            sPanel.Children.Add(tb);

            Run run = new Run(link_text);
            // A link without a URL is greyed out so it reads as inactive.
            if (link_url == null || link_url == string.Empty) { run.Foreground = Brushes.LightGray; }

            Hyperlink hyperlink = new Hyperlink(run);
            try
            {
                // Only a string that parses as a Uri gets the navigation handler. An empty or
                // malformed URL throws UriFormatException, leaves the hyperlink without a target,
                // and is reported on the AutoCAD command line.
                hyperlink.NavigateUri = new Uri(link_url);
                hyperlink.RequestNavigate += new RequestNavigateEventHandler(link_RequestNavigate);
            }
            catch (System.UriFormatException)
            {
                hyperlink.NavigateUri = null;
                //Выводим линку на ошибку
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(string.Format(Environment.NewLine + "SmartLine: Broken link \t{0}\t{1}", link_text, link_url));
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
            tb.Inlines.Add(hyperlink);
            return sPanel;
        }


        void link_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Hands the link's URI to the shell, which opens it with the system's default handler
            // for that address or file.
            System.Diagnostics.Process.Start(((Hyperlink)sender).NavigateUri.ToString());
        }


    }
}
