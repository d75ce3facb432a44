using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IXDELOR.Properties;

namespace IXDELOR
{
    /// <summary>
    /// The catalogue's elements by group and the user's elements. readOnly only browses; the other
    /// modes return the chosen element's id in selectedItemName.
    /// </summary>
    internal partial class Form1_Elements : Form
    {
        public enum filterMode { readOnly, select_check, select_conductorsOnly, groupEditor_Replace, groupEditor_Add }

        public string selectedItemName;
        /// <summary>
        /// groupEditor_Replace: the chosen element is already in the list, so the caller merges the rows.
        /// </summary>
        public bool replacingOK;
        public decimal quantity;

        filterMode mode;
        ObservableCollection<Part> parts;
        CultureInfo prevCulture;

        public Form1_Elements(filterMode mode, ObservableCollection<Part> parts)
        {
            prevCulture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = DAL.preferences.Culture;
            InitializeComponent();
            this.mode = mode;
            this.parts = parts;
            okButton.Visible = mode != filterMode.readOnly;
            lbl_quantity.Visible = nud_quantity.Visible = mode == filterMode.groupEditor_Add;
        }

        private void Form1_Elements_Load(object sender, EventArgs e)
        {
            TreeNode publicNode = treeView1.Nodes.Add(Res_Strings.publicListofParts);
            AddGroups(0, publicNode.Nodes);
            publicNode.Expand();

            // User elements have no conductors row, so a wire cannot be chosen from them.
            if (mode != filterMode.select_conductorsOnly)
                treeView1.Nodes.Add(Res_Strings.myParts).Tag = DAL.userDB.UserElements.AsEnumerable();
        }

        /// <summary>
        /// Adds the subgroups of a group (0: the top groups) with theirs; a group with no element to
        /// show (in conductors-only mode, no conductor) is left out. Each node's Tag holds its elements.
        /// </summary>
        private bool AddGroups(int parentGroupID, TreeNodeCollection nodes)
        {
            bool any = false;
            foreach (DataRow row in DAL.myDataSet.Tables["groups_of_elements"].AsEnumerable()
                .Where(n => n.Field<int>("id_parent_group") == parentGroupID)
                .OrderBy(n => n.Field<string>("group_name")))
            {
                int id = row.Field<int>("id_group");
                var elements = DAL.myDataSet.Tables["elements"].AsEnumerable()
                    .Where(n => n.Field<int>("id_group") == id)
                    .Where(n => mode != filterMode.select_conductorsOnly
                        || DAL.myDataSet.Tables["conductors"].Rows.Contains(n.Field<string>("id_element")))
                    .ToList();
                var node = new TreeNode(DAL.GetLocalizedText(row, "group_name")) { Tag = elements };
                if (AddGroups(id, node.Nodes) | elements.Any())
                {
                    nodes.Add(node);
                    any = true;
                }
            }
            return any;
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            dataGridView1.Rows.Clear();
            if (e.Node.Tag == null) return;
            foreach (DataRow row in ((IEnumerable<DataRow>)e.Node.Tag).OrderBy(n => n.Field<string>("id_element"), new NaturalComparator()))
            {
                // A catalogue element shows the code for the current location.
                string code = row.Table.TableName == "elements" ? Part.GetCode(row) : row.Field<string>("code");
                dataGridView1.Rows.Add(row.Field<string>("id_element"), DAL.GetLocalizedText(row, "longName"), code);
            }
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && okButton.Visible) okButton.PerformClick();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (dataGridView1.CurrentRow == null) return;
            selectedItemName = (string)dataGridView1.CurrentRow.Cells[0].Value;
            bool present = parts != null && parts.Any(n => n.ID_element == selectedItemName);
            if (present && (mode == filterMode.select_check || mode == filterMode.groupEditor_Add))
            {
                MessageBox.Show(Res_Strings.mess_PartDduplicating, Res_Strings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (present && mode == filterMode.groupEditor_Replace
                && MessageBox.Show(Res_Strings.mess_PartDduplicatingMerge, Res_Strings.Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                return;
            replacingOK = present;
            quantity = nud_quantity.Value;
            DialogResult = DialogResult.OK;
        }

        private void Form1_Elements_FormClosed(object sender, FormClosedEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = prevCulture;
        }
    }
}
