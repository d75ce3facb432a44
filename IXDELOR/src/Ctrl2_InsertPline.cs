/*
 * Shows a tree of conductors and trenches read from DAL.myDataSet, which must already be loaded,
 * and turns a left click on one into an AutoCAD command. Loading builds the image list, then
 * FillTreeView runs: populateTree walks elements and groups_of_elements recursively from a fixed
 * root group, and the trenches table fills a flat second folder. A click stores a new Conductor or
 * Trench in the public pLine or trench field, then queues ESMT_POLYLINE or ESMT_TRENCH in the
 * active document.
 */
using System.Windows.Forms;
using System;
using System.Data;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System.Linq;
using IXDELOR;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace IXDELOR
{
    public partial class Ctrl2_InsertPline : UserControl
    {
        /// <summary>
        /// Replaced on each left click on a conductor node; a trench click leaves it unchanged, so
        /// it may still hold an earlier choice.
        /// </summary>
        public Conductor pLine;
        public Trench trench;

        /// <summary>
        /// Image indexes follow the Add order in the load handler: 0 folder, 1 folder_open, 2
        /// zigzag, 3 folder_gray; the ImageIndex values set on nodes rely on that order.
        /// </summary>
        private ImageList myImageList;

        public Ctrl2_InsertPline()
        {
                      
            // The UI culture is switched to the preferred one only while InitializeComponent runs,
            // so designer resources load in that language, and the thread's own culture is put
            // back afterwards.
            System.Globalization.CultureInfo saveCI = System.Threading.Thread.CurrentThread.CurrentUICulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = DAL.preferences.Culture;
            InitializeComponent();
            if (saveCI != null) System.Threading.Thread.CurrentThread.CurrentUICulture = saveCI;
        }

        private void Ctrl2_InsertPline_Load(object sender, EventArgs e)
        {
            myImageList = new ImageList();
            myImageList.Images.Add(Res_Images.folder);
            myImageList.Images.Add( Res_Images.folder_open);
            myImageList.Images.Add (Res_Images.zigzag);
            myImageList.Images.Add (Res_Images.folder_gray);
            this.treeView1.ImageList = myImageList;

            FillTreeView();
        }

        public void FillTreeView()
        {
            // FillTreeView is public and can run again, so existing nodes are cleared first to
            // avoid duplicates.
            this.treeView1.Nodes.Clear();
            
            //кабели и провода
                TreeNode parentFolder = new TreeNode();        
                parentFolder.Text = Properties.Res_Strings.cablesWires;
                parentFolder.Name = "folder";
                parentFolder.ImageIndex = parentFolder.SelectedImageIndex= 0;
                this.treeView1.Nodes.Add(parentFolder);

                // Recursion starts from group ID 47, and every element and subgroup reachable from
                // it lands under this folder.
                populateTree(47, parentFolder);
                parentFolder.Expand();
            
            //траншеи
                parentFolder = new TreeNode();
                parentFolder.Text = Properties.Res_Strings.trenches;
                parentFolder.Name = "folder";
                parentFolder.ImageIndex = parentFolder.SelectedImageIndex = 3;
                this.treeView1.Nodes.Add(parentFolder);

                // Trenches are listed flat, ordered by id through NaturalComparator; the node Name
                // "trench" is what the click handler tests, and the id text is what it passes to
                // Trench.
                foreach (DataRow row in DAL.myDataSet.Tables["trenches"].Rows
                    .OfType<DataRow>().OrderBy(n=>n.Field<string>("id"), new NaturalComparator()))
                {
                    string trenchName = row.Field<string>("id");
                    TreeNode trenchNode = new TreeNode();
                    trenchNode.Text = trenchName;
                    trenchNode.Name = "trench";                    
                    trenchNode.ImageIndex = trenchNode.SelectedImageIndex = 2;
                    parentFolder.Nodes.Add(trenchNode);
                }
                parentFolder.Expand();

            
        }
        /// <summary>
        /// Elements of the group are added before its subgroups, so inside any folder items come
        /// first and folders follow; each subgroup is then filled by a recursive call.
        /// </summary>
        private void populateTree(int parentGroupID, TreeNode parentNode) //recursion
        {
            foreach (DataRow row in DAL.myDataSet.Tables["elements"].AsEnumerable()
                .Where(el => el.Field<int>("id_group") == parentGroupID )
                .OrderBy(el => el.Field<string>("id_element"), new NaturalComparator())    )
            {
                string elementID = row.Field<string>("id_element");

                // Elements with no row in the conductors table are reported on the AutoCAD command
                // line and left out of the tree.
                if (!DAL.myDataSet.Tables["conductors"].Rows.Contains(elementID))
                {                   
                    Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(
                        String.Format("{0}SmartLine: Изделие '{1}' не добавлено на палитру с проводами и кабелями", Environment.NewLine, elementID));
                    continue;
                }


                TreeNode treeNode = new TreeNode();
                treeNode.Text = elementID;
                treeNode.Name = "conductor";
                // The element id is kept in Tag, from which the click handler builds the
                // Conductor.
                treeNode.Tag = elementID;
                treeNode.ImageIndex = treeNode.SelectedImageIndex = 2;            
                
                parentNode.Nodes.Add(treeNode);            
            }

            foreach (DataRow row in DAL.myDataSet.Tables["groups_of_elements"].AsEnumerable()
                .Where(el => el.Field<int>("id_parent_group") == parentGroupID)
                .OrderBy(el => el.Field<string>("group_name"))    )
            {
                // The label is the localized group name, while the ordering above uses the default
                // group_name column, so in another language folders can appear out of alphabetical
                // order.
                string groupName = DAL.GetLocalizedText(row, "group_name");
                int groupID = row.Field<int>("id_group");

                TreeNode treeNode = new TreeNode();
                treeNode.Text = groupName;
                treeNode.Name = "folder";
                treeNode.ImageIndex = treeNode.SelectedImageIndex = 0;
                                
                parentNode.Nodes.Add(treeNode);
                populateTree(groupID, treeNode); //recursion
            }
            return;
        }

        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The node is selected first, so even a right click highlights it.
            this.treeView1.SelectedNode = e.Node;
            // With no drawing open there is nothing to draw in.
            if (Application.DocumentManager.MdiActiveDocument == null) return;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;  //Получаем редактор.
         
            //conductor
                if(e.Button == System.Windows.Forms.MouseButtons.Left &&
                    e.Node.Name == "conductor")
                {
                    pLine = new Conductor(e.Node.Tag.ToString());
                    // The first string is queued ahead of the command name; the trailing space in
                    // the command string ends its input, as Enter would.
                    ed.Document.SendStringToExecute("\x03\x03", false, false, false); 
                    ed.Document.SendStringToExecute("ESMT_POLYLINE ", false, false, false); 
                    return;
                }

            //trench
                if(e.Button == System.Windows.Forms.MouseButtons.Left &&
                    e.Node.Name == "trench")
                {
                    // Trenches use the node Text, which holds the trench id, rather than Tag.
                    trench = new Trench(e.Node.Text);
                    ed.Document.SendStringToExecute("\x03\x03", false, false, false); 
                    ed.Document.SendStringToExecute("ESMT_TRENCH ", false, false, false); 
                    return;
                }
        }

        private void treeView1_MouseEnter(object sender, EventArgs e)
        {
            // Focusing on hover lets the tree take wheel and key input without a click first.
            treeView1.Focus();
        }

      
    }
}
